/*
 * Shows a saved 5×5 board as an overlay: setting RecordIndex copies that record's 25 panel ids,
 * then Layout places the single cells and draws wide, tall, big and corner pieces wherever
 * neighbouring cells share a color. Panel ids pack color, number and level, which the static
 * helpers GetColor, GetLevel and GetNum unpack. The overlay also drives the scene object named
 * TitleRecordRow, sliding it in when a record opens and back out when it closes.
 */
using UnityEngine;

public class Record : MonoBehaviour {
	public GameObject panelOneBase;
	public GameObject panelWideBase;
	public GameObject panelTallBase;
	public GameObject panelBigBase;
	public GameObject panelCornerBase;

	/// <summary>
	/// Row-major board with index y*5+x and y growing upward on screen; it is filled only by the
	/// RecordIndex setter.
	/// </summary>
	public int[] panelIds;

	// Use this for initialization
	public void Start () {
		transform.localScale = new Vector3 (0.2f, 0.2f);
		// The overlay grows from a fifth of its size to full size when it appears.
		transform.scaleTo (0.5f, new Vector3 (1f, 1f));
	}

	public void OnPushCloseButton() {
		transform.localScale = new Vector3 (1f, 1f);
		transform.scaleTo (0.5f, new Vector3 (0.2f, 0.2f));
		GameObject.Find("TitleRecordRow").transform.localPositionTo (0.2f, new Vector3 (320, 1180));
		// The 0.5-second Destroy delay matches the 0.5 passed to scaleTo, so the shrink can play
		// before the object goes.
		Destroy (gameObject, 0.5f);
	}

	public int RecordIndex {
		set {
			panelIds = new int[25];
			for (int i = 0; i < 25; i++) {
				// value indexes recordDatas directly, and each saved record must hold at least 25
				// ids.
				panelIds [i] = SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas [value].panelIds [i];
			}
			Layout();
			// Layout runs first, then the title row is pointed at the same record so it shows that
			// record's score and rank.
			GameObject.Find("TitleRecordRow").GetComponent<RecordRow>().Row = value;
			GameObject.Find("TitleRecordRow").transform.localPositionTo (0.2f, new Vector3 (320, 1030));
		}
	}

	public void Layout() {
		LayoutOne ();
		LayoutWide ();
		LayoutTall ();
		LayoutBig ();
		LayoutCorner ();
	}

	private void LayoutOne() {
		for (int i = 0; i < 25; i++) {
			PanelOne panelOne = GetPanelOne (i);
			int panelId = panelIds [i];
			int color = GetColor (panelId);
			int level = GetLevel (panelId);
			// Cells are 120 units apart and centred on the origin: i=7 is column 2, row 1, which
			// places it at (0, -120).
			panelOne.transform.localPosition = new Vector3 (-240 + 120 * (i % 5), -240 + 120 * (i / 5));
			panelOne.visible = true;
			panelOne.Layout (color, level, false);
		}
	}

	private void LayoutWide() {
		for (int y = 0; y < 5; y++) {
			for (int x = 0; x < 4; x++) {
				PanelWide panelWide = GetPanelWide (x, y);
				panelWide.transform.localPosition = new Vector3 (-180 + 120 * x, -240 + 120 * y);
				// A wide piece at (x,y) joins cell x with cell x+1 in row y, so x stops at 3; only
				// a first cell of level 10 or lower can start one.
				if ((GetLevel (GetPanelId (x, y)) <= 10) && IsSameType (GetPanelId (x, y), GetPanelId (x + 1, y))
					&& IsNotMove (y * 5 + x, y * 5 + x + 1)) {
					panelWide.visible = true;
					panelWide.Layout (GetColor (GetPanelId (x, y)));
				} else {
					panelWide.visible = false;
				}
			}
		}
	}

	private void LayoutTall() {
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 5; x++) {
				PanelTall panelTall = GetPanelTall (x, y);
				panelTall.transform.localPosition = new Vector3 (-240 + 120 * x, -180 + 120 * y);
				// A tall piece joins cell (x,y) with the cell above it, at index +5, so y stops at
				// 3.
				if ((GetLevel (GetPanelId (x, y)) <= 10) && IsSameType (GetPanelId (x, y), GetPanelId (x, y +1))
					&& IsNotMove (y * 5 + x, y * 5 + x + 5)) {
					panelTall.visible = true;
					panelTall.Layout (GetColor (GetPanelId (x, y)));
				} else {
					panelTall.visible = false;
				}
			}
		}
	}

	private void LayoutBig() {
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 4; x++) {
				PanelBig panelBig = GetPanelBig (x, y);
				panelBig.transform.localPosition = new Vector3 (-180 + 120 * x, -180 + 120 * y);
				// A big piece needs all four cells of the 2×2 block starting at (x,y) to share the
				// first cell's color.
				if ((GetLevel (GetPanelId (x, y)) <= 10) && IsSameType (GetPanelId (x, y), GetPanelId (x + 1, y))
					&& IsSameType (GetPanelId (x, y), GetPanelId (x, y +1)) && IsSameType (GetPanelId (x, y), GetPanelId (x + 1, y + 1))
					&& IsNotMove (y * 5 + x, y * 5 + x + 1) && IsNotMove (y * 5 + x + 5, y * 5 + x + 5 + 1)) {
					panelBig.visible = true;
					panelBig.Layout (GetColor (GetPanelId (x, y)));
				} else {
					panelBig.visible = false;
				}
			}
		}
	}

	private void LayoutCorner() {
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 4; x++) {
				PanelCorner panelCorner = GetPanelCorner (x, y);
				panelCorner.transform.localPosition = new Vector3 (-180 + 120 * x, -180 + 120 * y);
				// i0 and i1 are the lower pair of the 2×2 block, and i2 and i3 are the pair above
				// them.
				int i0 = y * 5 + x;
				int i1 = y * 5 + x + 1;
				int i2 = y * 5 + x + 5;
				int i3 = y * 5 + x + 1 + 5;
				int j0 = panelIds [i0];
				int j1 = panelIds [i1];
				int j2 = panelIds [i2];
				int j3 = panelIds [i3];
				panelCorner.visible = true;
				// Branches are tried in the order i0, i1, i2, i3; each asks whether the other
				// three cells share a color, and the first match picks the corner shape. In the
				// RightBottom branch j1 is the tested cell, so the color is taken from j0 instead.
				if (IsCorner (j0, j1, j2, j3, IsNotMove (i0)) && IsNotMove (i1, i2, i3))  {
					panelCorner.Layout (PanelCorner.CornerId.LeftBottom, GetColor (j1));
				} else if (IsCorner (j1, j0, j2, j3, IsNotMove (i1)) && IsNotMove (i0, i2, i3)) {
					panelCorner.Layout (PanelCorner.CornerId.RightBottom, GetColor (j0));
				} else if (IsCorner (j2, j1, j0, j3, IsNotMove (i2)) && IsNotMove (i1, i0, i3)) {
					panelCorner.Layout (PanelCorner.CornerId.LeftTop, GetColor (j1));
				} else if (IsCorner (j3, j1, j2, j0, IsNotMove (i3)) && IsNotMove (i1, i2, i0)) {
					panelCorner.Layout (PanelCorner.CornerId.RightTop, GetColor (j1));
				} else {
					panelCorner.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Ordinary panels pack as color*32 + num - 1, so color 2 with num 5 gives 68. A num of 32 or
	/// more with no level, or any level of 10 or more, switches to level*10000 + num, so num 40
	/// gives 100040.
	/// </summary>
	public int CalcPanelId(int color, int num, int level = 0) {
		if (num >= 32 && level == 0) {
			level = 10;
		}
		if (level >= 10) {
			return level * 10000 + num;
		} else {
			return color * 32 + num - 1;
		}
	}

	public int GetPanelId(int x, int y) {
		return panelIds [y * 5 + x];
	}
	
	public static int GetColor(int id) {
		// Below 128 the color is the 32-wide block the id falls in; larger ids get color 4 at
		// level 10 and color 5 otherwise.
		if (id < 128) {
			return id / 32;
		} else {
			return GetLevel (id) == 10 ? 4 : 5;
		}
	}

	public static int GetLevel(int id) {
		if (id < 128) {
			// n is the 1-based number: 1 gives level 1, 2 and 3 give level 2, and from 4 up the
			// level is n/4+2, so n=32 gives 10.
			int n = id % 32 + 1;
			if (n < 2) {
				return 1;
			} else if (n < 4) {
				return 2;
			} else {
				return n / 4 + 2;
			}
		} else {
			return id / 10000;
		}
	}

	public static int GetNum(int id) {
		if (id < 128) {
			return id % 32 + 1;
		} else {
			return id % 10000;
		}
	}

	public static bool IsSameType(int id1, int id2) {
		return GetColor (id1) == GetColor (id2);
	}

	public bool IsNotMove(int index1) {
		return true;
	}

	public bool IsNotMove(int index1, int index2) {
		return true;
	}

	public bool IsNotMove(int index1, int index2, int index3) {
		return true;
	}
	
	/// <summary>
	/// True when id1, id2 and id3 all share a color and id1's level is at most 10, provided the
	/// corner cell either differs in color or has a false flag.
	/// </summary>
	public static bool IsCorner(int idCorner, int id1, int id2, int id3, bool idCornerIsNotMove) {
		if (GetLevel (id1) <= 10 && (!IsSameType (idCorner, id1) || !idCornerIsNotMove) 
			&& IsSameType (id1, id2) && IsSameType (id2, id3)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Each base's children must be ordered row-major: 25 single, 20 wide, 20 tall, 16 big and 16
	/// corner pieces.
	/// </summary>
	private PanelOne GetPanelOne(int index) {
		return panelOneBase.transform.GetChild (index).GetComponent<PanelOne>();
	}

	private PanelOne GetPanelOne(int x, int y) {
		return GetPanelOne (y * 5 + x);
	}

	private PanelWide GetPanelWide(int index) {
		return panelWideBase.transform.GetChild (index).GetComponent<PanelWide>();
	}
	
	private PanelWide GetPanelWide(int x, int y) {
		// Wide pieces form 4 columns, hence y*4+x, while tall pieces keep 5 columns and
		// GetPanelTall uses y*5+x.
		return GetPanelWide (y * 4 + x);
	}

	private PanelTall GetPanelTall(int index) {
		return panelTallBase.transform.GetChild (index).GetComponent<PanelTall>();
	}
	
	private PanelTall GetPanelTall(int x, int y) {
		return GetPanelTall (y * 5 + x);
	}

	private PanelBig GetPanelBig(int index) {
		return panelBigBase.transform.GetChild (index).GetComponent<PanelBig>();
	}
	
	private PanelBig GetPanelBig(int x, int y) {
		return GetPanelBig (y * 4 + x);
	}

	private PanelCorner GetPanelCorner(int index) {
		return panelCornerBase.transform.GetChild (index).GetComponent<PanelCorner>();
	}
	
	private PanelCorner GetPanelCorner(int x, int y) {
		return GetPanelCorner (y * 4 + x);
	}
}
