/*
 * Flood-fills a 5x5 board held row-major in panelIds, starting at targetIndex. It collects every
 * panel reachable through left, right, up and down neighbours that share the target's type and
 * have level at most 10.
 */
using UnityEngine;

public class PanelGroup {
	int[] groupPanelIndexes;

	int[] panelIds;
	public int targetIndex;

	public PanelGroup(int[] panelIds, int targetIndex) {
		this.panelIds = panelIds;
		this.targetIndex = targetIndex;

		// -1 marks free slots. After the fill, the array is cut at the first -1, so three panels
		// found give length 3.
		groupPanelIndexes = new int[25];
		for (int i = 0; i < 25; ++i) {
			groupPanelIndexes[i] = -1;
		}

		AddPanel(targetIndex % 5, targetIndex / 5);

		for (int i = 0; i < 25; ++i) {
			if (groupPanelIndexes[i] == -1) {
				System.Array.Resize<int>(ref groupPanelIndexes, i);
				break;
			}
		}
	}

	public int PanelCount {
		get {
			return groupPanelIndexes.Length;
		}
	}

	public int GetPanelIndex(int index) {
		return groupPanelIndexes[index];
	}

	void AddPanel(int x, int y) {
		// Row-major index; for example, x = 2 and y = 1 give 7.
		int index = y * 5 + x;

		// If the target itself exceeds level 10, nothing is added and the group is empty.
		if (PanelManager.GetLevel(panelIds[index]) > 10) {
			return;
		}

		if (!PanelManager.IsSameType(panelIds[targetIndex], panelIds[index])) {
			return;
		}

		if (System.Array.IndexOf(groupPanelIndexes, index) != -1) {
			return;
		}

		groupPanelIndexes[System.Array.IndexOf(groupPanelIndexes, -1)] = index;

		if (x != 0) {
			AddPanel(x - 1, y);
		}

		if (x != 4) {
			AddPanel(x + 1, y);
		}
		if (y != 0) {
			AddPanel(x, y - 1);
		}

		if (y != 4) {
			AddPanel(x, y + 1);
		}
	}
}
