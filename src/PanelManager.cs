/*
 * Runs a 5 by 5 merge board: panelIds holds one encoded id per cell, indexed y * 5 + x with row 0
 * at the bottom, and Layout rebuilds every visual from it. A tap builds a PanelGroup from the
 * tapped index. A group of two or more is merged by the Combine coroutine, and a lone panel can be
 * erased with an egg through the CheckErase dialog and the Erase coroutine. Both coroutines set
 * isAnimating to block taps and mark the affected cells in isMoves so connector pieces stay
 * hidden. They then drop each column's contents down, fill gaps through GetNewPanelId, save, and
 * finish with CheckGameover.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelManager : SingletonMonoBehaviour<PanelManager> {

	public GameObject panelOneBase;
	public GameObject panelWideBase;
	public GameObject panelTallBase;
	public GameObject panelBigBase;
	public GameObject panelCornerBase;
	public GameObject combinePanelBase;

	public GameObject MessageDialogPrefab;
	public GameObject MessageToastPrefab;
	public GameObject CutinCharaPrefab;
	public GameObject GameoverPrefab;

	/// <summary>
	/// True from the start of a Combine or Erase until its last step; OnPushPanelButton ignores
	/// taps while it is set.
	/// </summary>
	bool isAnimating = false;
	/// <summary>
	/// Ids below 128 pack colour * 32 + num - 1 (colour 0 to 3); larger ids are level * 10000 +
	/// num; -1 marks a cell emptied during a move.
	/// </summary>
	public int[] panelIds = new int[5 * 5];
	/// <summary>
	/// Cells taking part in the current animation; connectors touching them are hidden by the
	/// IsNotMove checks, and all flags are cleared once the fall finishes.
	/// </summary>
	bool[] isMoves = new bool[5 * 5];

	void Start () {
		// launchCount is still 0 only on the first launch, so the instructions dialog shows once,
		// before the counter is bumped.
		if (PlayerPrefs.GetInt("launchCount", 0) == 0) {
			AndroidMessage.Create("遊び方１", "つながったパネルをタップしてくっつけてるとチップがレベルアップ！コインのレベルが10になると金貨に！さらに金貨をくっつけるとお宝になるぜ！くっつけた金貨が多いほどいい高価なお宝ゲット！くっつけられないジャマなパネルはタップするとEGGボムでぶっとばせるぜ！");
		}
		PlayerPrefs.SetInt("launchCount", PlayerPrefs.GetInt("launchCount", 0) + 1);

		for (int index = 0; index < 5 * 5; ++index) {
			GameObject panelObject = panelOneBase.transform.GetChild(index).gameObject;
			foreach (SpriteRenderer spriteRenderer in panelObject.GetComponentsInChildren<SpriteRenderer>()) {
				if (spriteRenderer.sortingLayerName != "Chara") {
					continue;
				}
				// Adds (25 - index) * 1000 to Chara-layer sprites, so index 0 (bottom left) gets
				// 25000 and index 24 gets 1000; lower rows draw over the rows above them.
				spriteRenderer.sortingOrder += ((5 * 5) - index) * 1000;
			}
		}

		// A saved board restores eggs, turn and all 25 ids; otherwise a new game starts with 2
		// eggs and turn 0, set before GetNewPanelId runs because the turn picks the colour range.
		if (SingletonMonoBehaviour<GameData>.Instance.saveData.panelIds != null) {
			SingletonMonoBehaviour<EraserManager>.Instance.Eraser = SingletonMonoBehaviour<GameData>.Instance.saveData.eraser;
			SingletonMonoBehaviour<TurnManager>.Instance.Turn = SingletonMonoBehaviour<GameData>.Instance.saveData.turn;
			for (int i = 0; i < 5 * 5; ++i) {
				panelIds[i] = SingletonMonoBehaviour<GameData>.Instance.saveData.panelIds[i];
			}
		}
		else {
			SingletonMonoBehaviour<EraserManager>.Instance.Eraser = 2;
			SingletonMonoBehaviour<TurnManager>.Instance.Turn = 0;
			for (int i = 0; i < 5 * 5; ++i) {
				panelIds[i] = GetNewPanelId();
			}
		}

		Layout();
		SingletonMonoBehaviour<ScoreManager>.Instance.Score = GetScore();
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Rebuilds every visual from panelIds and isMoves, and also puts each PanelOne back at its
	/// grid slot; it can be called any number of times.
	/// </summary>
	public void Layout () {
		LayoutOne();
		LayoutWide();
		LayoutTall();
		LayoutBig();
		LayoutCorner();
	}

	void LayoutOne () {
		for (int index = 0; index < 5 * 5; ++index) {
			PanelOne panelOne = GetPanelOne(index);
			int id = panelIds[index];
			int color = GetColor(id);
			int level = GetLevel(id);

			// 120-unit grid centred on the origin: column 0 sits at x -240, column 4 at x 240, and
			// row y at -240 + 120 * y.
			panelOne.transform.localPosition = new Vector3(-240 + 120  * (index % 5), -240 + 120 * (index / 5));
			panelOne.visible = true;
			panelOne.Layout(color, level, IsFullCombinePanel(index));
		}
	}

	/// <summary>
	/// Twenty horizontal connectors, each centred between cell x and x + 1, shown only when the
	/// left cell is level 10 or below, both cells share a colour and neither is moving.
	/// </summary>
	void LayoutWide () {
		for (int y = 0; y < 5; ++y) {
			for (int x = 0; x < 4; ++x) {
				PanelWide panelWide = GetPanelWide(x, y);

				panelWide.transform.localPosition = new Vector3(-180 + 120 * x, -240 + 120 * y);

				if (GetLevel(GetPanelId(x, y)) <= 10 && IsSameType(GetPanelId(x, y), GetPanelId(x + 1, y)) && IsNotMove(y * 5 + x, y * 5 + x + 1)) {
					panelWide.visible = true;
					panelWide.Layout(GetColor(GetPanelId(x, y)));
				}
				else {
					panelWide.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Twenty vertical connectors between rows y and y + 1; unlike the wide and big pieces, the
	/// child index here is y * 5 + x.
	/// </summary>
	void LayoutTall () {
		for (int y = 0; y < 4; ++y) {
			for (int x = 0; x < 5; ++x) {
				PanelTall panelTall = GetPanelTall(x, y);

				panelTall.transform.localPosition = new Vector3(-240 + 120 * x, -180 + 120 * y);

				if (GetLevel(GetPanelId(x, y)) <= 10 && IsSameType(GetPanelId(x, y), GetPanelId(x, y + 1)) && IsNotMove(y * 5 + x, y * 5 + x + 5)) {
					panelTall.visible = true;
					panelTall.Layout(GetColor(GetPanelId(x, y)));
				}
				else {
					panelTall.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Sixteen fills centred on each 2 by 2 block, shown when the bottom-left cell is level 10 or
	/// below, all four cells share its colour and none is moving.
	/// </summary>
	void LayoutBig () {
		for (int y = 0; y < 4; ++y) {
			for (int x = 0; x < 4; ++x) {
				PanelBig panelBig = GetPanelBig(x, y);

				panelBig.transform.localPosition = new Vector3(-180 + 120 * x, -180 + 120 * y);

				if (GetLevel(GetPanelId(x, y)) <= 10) {
					if (IsSameType(GetPanelId(x, y), GetPanelId(x + 1, y)) &&
					    IsSameType(GetPanelId(x, y), GetPanelId(x, y + 1)) &&
					    IsSameType(GetPanelId(x, y), GetPanelId(x + 1, y + 1)) &&
					    IsNotMove(y * 5 + x, y * 5 + x + 1) && 
					    IsNotMove(y * 5 + x + 5, y * 5 + x + 5 + 1)) {

						panelBig.visible = true;
						panelBig.Layout(GetColor(GetPanelId(x, y)));
					}
					else {
						panelBig.visible = false;
					}
				}
				else {
					panelBig.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// For each 2 by 2 block pos0 is bottom left, pos1 bottom right, pos3 top left and pos2 top
	/// right. The first cell that IsCorner accepts as the odd one out, tried in that order, picks
	/// the shape, provided the other three are not moving; with no match the piece is hidden.
	/// </summary>
	void LayoutCorner () {

		for (int y = 0; y < 4; ++y) {
			for (int x = 0; x < 4; ++x) {
				PanelCorner panelCorner = GetPanelCorner(x, y);

				panelCorner.transform.localPosition = new Vector3(-180 + 120 * x, -180 + 120 * y);

				int pos0 = y * 5 + x;
				int pos1 = y * 5 + x + 1;
				int pos3 = y * 5 + x + 5;
				int pos2 = y * 5 + x + 1 + 5;

				int id0 = panelIds[pos0];
				int id1 = panelIds[pos1];
				int id3 = panelIds[pos3];
				int id2 = panelIds[pos2];

				panelCorner.visible = true;

				if (IsCorner(id0, id1, id3, id2, IsNotMove(pos0)) && IsNotMove(pos1, pos3, pos2)) {
					panelCorner.Layout(PanelCorner.CornerId.LeftBottom, GetColor(id1));
				}
				else if (IsCorner(id1, id0, id3, id2, IsNotMove(pos1)) && IsNotMove(pos0, pos3, pos2)) {
					panelCorner.Layout(PanelCorner.CornerId.RightBottom, GetColor(id0));
				}
				else if (IsCorner(id3, id1, id0, id2, IsNotMove(pos3)) && IsNotMove(pos1, pos0, pos2)) {
					panelCorner.Layout(PanelCorner.CornerId.LeftTop, GetColor(id1));
				}
				else if (IsCorner(id2, id1, id3, id0, IsNotMove(pos2)) && IsNotMove(pos1, pos3, pos0)) {
					panelCorner.Layout(PanelCorner.CornerId.RightTop, GetColor(id1));
				}
				else {
					panelCorner.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Finds the tapped panel's child index (0 if none matches), then merges a group of two or
	/// more, or offers an egg erase for a single panel while eggs remain.
	/// </summary>
	public void OnPushPanelButton (PanelOne panelOne) {
		if (isAnimating) {
			return;
		}

		int index = 0;

		for (int i = 0; i < 5 * 5; ++i) {
			if (panelOne == panelOneBase.transform.GetChild(i).GetComponent<PanelOne>()) {
				index = i;
				break;
			}
		}

		PanelGroup panelGroup = new PanelGroup(panelIds, index);

		if (panelGroup.PanelCount <= 1) {
			if (SingletonMonoBehaviour<EraserManager>.Instance.Eraser > 0) {
				// Started by name, which passes the single PanelGroup argument to the coroutine.
				StartCoroutine("CheckErase", panelGroup);
			}
		}
		else {
			StartCoroutine("Combine", panelGroup);
		}
	}

	IEnumerator Combine (PanelGroup panelGroup) {
		if (panelGroup.PanelCount <= 1) {
			yield break;
		}

		// Counted first, so the 100-turn check near the end sees the new value.
		SingletonMonoBehaviour<TurnManager>.Instance.Turn += 1;

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			isMoves[panelIndex] = true;
		}

		isAnimating = true;

		float combineDuration = 0.2f;

		StartCombine();

		PanelOne targetPanelOne = GetPanelOne(panelGroup.targetIndex);

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			PanelOne panelOne = GetPanelOne(panelIndex);

			if (panelOne == targetPanelOne) {
				continue;
			}

			panelOne.transform.positionTo(combineDuration, targetPanelOne.transform.position);
		}

		// The group's cells are now marked as moving, so this hides every connector touching the
		// group while it collapses.
		Layout();

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			PanelOne panelOne = GetPanelOne(panelIndex);
			panelOne.StartCombine();
		}

		targetPanelOne.GetComponent<AudioSource>().Play();

		yield return new WaitForSeconds(combineDuration);

		// Example: panels with num 3, 4 and 5 sum to 12, giving colour * 32 + 11, which is level
		// 12 / 4 + 2 = 5.
		int nextPanelId = CalcCombinedPanelId(panelGroup);
		float charaCombineDuration = 0.3f;

		int nextLevel = GetLevel(nextPanelId);

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			if (panelGroup.GetPanelIndex(index) == panelGroup.targetIndex) {
				continue;
			}
			GetPanelOne(panelGroup.GetPanelIndex(index)).gameObject.SetActive(false);
		}

		int maxLevel = 0;
		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			maxLevel = Mathf.Max(maxLevel, GetLevel(panelIds[panelGroup.GetPanelIndex(index)]));
		}

		// Raises the target's look one level per 0.3 s, starting from the highest level in the
		// group; from 3 to a result of 5 it shows Lv4, then Lv5.
		for (int nextLevelIndex = maxLevel; nextLevelIndex < nextLevel; ++nextLevelIndex) {
			targetPanelOne.chara.GetComponent<Animator>().SetTrigger("Combine");
			targetPanelOne.Layout(GetColor(panelIds[panelGroup.targetIndex]), nextLevelIndex + 1, false);
			targetPanelOne.chara.CharaId = nextLevelIndex;
			yield return new WaitForSeconds(charaCombineDuration);
		}

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			if (panelGroup.GetPanelIndex(index) == panelGroup.targetIndex) {
				continue;
			}
			// Reactivated because these cells are about to receive new ids and fall into place.
			GetPanelOne(panelGroup.GetPanelIndex(index)).gameObject.SetActive(true);
		}

		panelIds[panelGroup.targetIndex] = nextPanelId;
		SingletonMonoBehaviour<GameData>.Instance.AddChara(GetLevel(nextPanelId) - 1);

		// At this point isMoves holds only the group's cells, so this empties every merged cell
		// except the target.
		for (int i = 0; i < 5 * 5; ++i) {
			if (isMoves[i] && i != panelGroup.targetIndex) {
				panelIds[i] = -1;
			}
		}

		int[] fallHeights = new int[5 * 5];
		for (int i = 0; i < 5 * 5; ++i) {
			fallHeights[i] = 0;
		}

		// Gravity, column by column from the bottom: each empty cell takes the nearest id above it
		// and records the distance, or gets a new id with height 5 - y. Example: y 1 and 2 empty,
		// y 3 and 4 filled gives heights 2 and 2, then new ids at y 3 and 4 with heights 2 and 1.
		for (int x = 0; x < 5; ++x) {
			for (int y = 0; y < 5; ++y) {
				int index = y * 5 + x;

				if (panelIds[index] != -1) {
					continue;
				}

				// Every cell that receives a fallen or new id counts as moving until the fall
				// ends.
				isMoves[index] = true;

				for (int fallY = y + 1; fallY < 5; ++fallY) {
					if (panelIds[fallY * 5 + x] != -1) {
						fallHeights[index] = fallY - y;
						panelIds[index] = panelIds[fallY * 5 + x];
						panelIds[fallY * 5 + x] = -1;
						break;
					}
				}

				if (panelIds[index] == -1) {
					panelIds[index] = GetNewPanelId();
					fallHeights[index] = 5 - y;
				}
			}
		}

		// Must run before the fall animation, because it puts each PanelOne back at its grid slot,
		// which the tween then reads as its end point.
		Layout();

		SingletonMonoBehaviour<ScoreManager>.Instance.Score = GetScore();
		SingletonMonoBehaviour<GameData>.Instance.Save();

		float fallDuration = 0.1f;
		int allMaxHeight = 0;

		for (int x = 0; x < 5; ++x) {
			int maxHeight = 0;

			// Running maximum up the column, so no panel falls from lower than the one below it;
			// in the example above, y 4 also becomes 2.
			for (int y = 0; y < 5; ++y) {
				maxHeight = Mathf.Max(maxHeight, fallHeights[y * 5 + x]);
				fallHeights[y * 5 + x] = maxHeight;
			}

			allMaxHeight = Mathf.Max(allMaxHeight, maxHeight);
		}

		for (int i = 0; i < 5 * 5; ++i) {

			if (fallHeights[i] == 0) {
				continue;
			}

			PanelOne panelOne = GetPanelOne(i);
			Vector3 toPos = panelOne.transform.position;
			Vector3 fromPos = panelOne.transform.position;
			fromPos.y += fallHeights[i] * 120;

			// Each panel jumps up 120 units per step of height, then slides back over height * 0.1
			// s.
			panelOne.transform.position = fromPos;
			panelOne.transform.positionTo(fallHeights[i] * fallDuration, toPos);
		}

		yield return new WaitForSeconds(allMaxHeight * fallDuration);

		EndCombine();

		for (int i = 0; i < 5 * 5; ++i) {
			isMoves[i] = false;
		}

		Layout();

		// Turn was incremented at the start, so the bonus egg lands on turns 100, 200 and so on.
		if (SingletonMonoBehaviour<TurnManager>.Instance.Turn % 100 == 0) {
			GameObject toastObject = Instantiate(MessageToastPrefab);
			MessageToast toast = toastObject.GetComponent<MessageToast>();
			toast.MessageLabel.text = "100 turn course.\n1 egg get.";
			SingletonMonoBehaviour<EraserManager>.Instance.Eraser += 1;
		}

		int rewardEraser = SingletonMonoBehaviour<EraserManager>.Instance.GetRewardEraser(nextLevel);
		if (rewardEraser > 0) {
			SingletonMonoBehaviour<EraserManager>.Instance.Eraser += rewardEraser;
			MessageToast.Show(string.Format("{0} egg get.", rewardEraser), 3.0f, 0.3f, 0.3f);
		}

		isAnimating = false;
		CheckGameover();
	}

	/// <summary>
	/// Ends the game only when no eggs remain and no cell belongs to a group of two or more; it
	/// then records the score and spawns the game-over prefab.
	/// </summary>
	void CheckGameover () {
		if (SingletonMonoBehaviour<EraserManager>.Instance.Eraser > 0) {
			return;
		}

		for (int i = 0; i < 5 * 5; ++i) {
			PanelGroup panelGroup = new PanelGroup(panelIds, i);
			if (panelGroup.PanelCount >= 2) {
				return;
			}
		}

		SingletonMonoBehaviour<GameData>.Instance.AddCurrentScore();

		Instantiate(GameoverPrefab);
	}

	/// <summary>
	/// Shows a yes/no dialog above a copy of the tapped panel drawn on the Dialog layer; only a yes
	/// starts Erase, so no egg is spent before confirmation.
	/// </summary>
	IEnumerator CheckErase (PanelGroup panelGroup) {
		SingletonMonoBehaviour<EraserManager>.Instance.GetComponent<AudioSource>().Play();

		GameObject erasePanelObject = Instantiate(Resources.Load<GameObject>("Prefabs/ErasePanel"));
		ErasePanel erasePanel = erasePanelObject.GetComponent<ErasePanel>();
		erasePanel.panelOne.Layout(GetColor(panelIds[panelGroup.targetIndex]), GetLevel(panelIds[panelGroup.targetIndex]), false);
		erasePanel.panelOne.ChangeSortingLayer("Dialog");

		GameObject dialogObject = Instantiate(MessageDialogPrefab);
		MessageDialog dialog = dialogObject.GetComponent<MessageDialog>();
		dialog.TitleLabel.text = "EGG";
		dialog.MessageLabel.text = "このパネルをぶっとばすぜ！？（EGG消費1）";
		dialog.YesLabel.text = "はい";
		dialog.NoLabel.text = "いいえ";
		dialog.OnResult = res => {
			erasePanel.gameObject.SetActive(false);
			DestroyImmediate(erasePanel);

			if (res) {
				StartCoroutine("Erase", panelGroup);
			}
		};

		erasePanel.transform.parent = dialog.transform;
		erasePanel.panelOne.transform.position = GetPanelOne(panelGroup.targetIndex).transform.position;

		// Indices below 10 are the bottom rows 0 and 1; for them the dialog box goes to y 100, and
		// for every other row to y -220.
		if (panelGroup.targetIndex < 10) {
			dialog.BackgroundImage.transform.localPosition = new Vector3(0, 100);
		}
		else {
			dialog.BackgroundImage.transform.localPosition = new Vector3(0, -220);
		}

		yield break;
	}

	/// <summary>
	/// Spends one egg, waits for the EraserManager effect on the target, empties its cell, then
	/// runs the same fall, save and game-over steps as Combine.
	/// </summary>
	IEnumerator Erase (PanelGroup panelGroup) {
		SingletonMonoBehaviour<EraserManager>.Instance.Eraser -= 1;

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			isMoves[panelIndex] = true;
		}

		isAnimating = true;

		PanelOne targetPanelOne = GetPanelOne(panelGroup.targetIndex);

		yield return StartCoroutine(SingletonMonoBehaviour<EraserManager>.Instance.UseEraser(targetPanelOne.transform, targetPanelOne.chara));

		float combineDuration = 0.2f;

		StartCombine();

		Layout();

		panelIds[panelGroup.targetIndex] = -1;

		int[] fallHeights = new int[5 * 5];
		for (int i = 0; i < 5 * 5; ++i) {
			fallHeights[i] = 0;
		}

		for (int x = 0; x < 5; ++x) {
			for (int y = 0; y < 5; ++y) {
				int index = y * 5 + x;

				if (panelIds[index] != -1) {
					continue;
				}

				isMoves[index] = true;

				for (int fallY = y + 1; fallY < 5; ++fallY) {
					if (panelIds[fallY * 5 + x] != -1) {
						fallHeights[index] = fallY - y;
						panelIds[index] = panelIds[fallY * 5 + x];
						panelIds[fallY * 5 + x] = -1;
						break;
					}
				}

				if (panelIds[index] == -1) {
					panelIds[index] = GetNewPanelId();
					fallHeights[index] = 5 - y;
				}
			}
		}

		Layout();

		SingletonMonoBehaviour<ScoreManager>.Instance.Score = GetScore();
		SingletonMonoBehaviour<GameData>.Instance.Save();

		float fallDuration = 0.1f;
		int allMaxHeight = 0;

		for (int x = 0; x < 5; ++x) {
			int maxHeight = 0;

			for (int y = 0; y < 5; ++y) {
				maxHeight = Mathf.Max(maxHeight, fallHeights[y * 5 + x]);
				fallHeights[y * 5 + x] = maxHeight;
			}

			allMaxHeight = Mathf.Max(allMaxHeight, maxHeight);
		}

		for (int i = 0; i < 5 * 5; ++i) {

			if (fallHeights[i] == 0) {
				continue;
			}

			PanelOne panelOne = GetPanelOne(i);
			Vector3 toPos = panelOne.transform.position;
			Vector3 fromPos = panelOne.transform.position;
			fromPos.y += fallHeights[i] * 120;

			panelOne.transform.position = fromPos;
			panelOne.transform.positionTo(fallHeights[i] * fallDuration, toPos);
		}

		yield return new WaitForSeconds(allMaxHeight * fallDuration);

		EndCombine();

		for (int i = 0; i < 5 * 5; ++i) {
			isMoves[i] = false;
		}

		Layout();

		isAnimating = false;
		CheckGameover();
	}

	void StartCombine () {
	}

	void EndCombine () {
		Layout();
	}

	/// <summary>
	/// The colour range widens with the turn: 0 to 1 before turn 5, 0 to 2 before turn 50, then 0
	/// to 3. num follows the board's highest level: a maximum of 9 gives max(2, 3) / 2 = 1, so num
	/// 1; a maximum of 12 gives 3, so num 2 or 3.
	/// </summary>
	public int GetNewPanelId () {
		int color = 0;

		if (SingletonMonoBehaviour<TurnManager>.Instance.Turn < 5) {
			color = Random.Range(0, 2);
		}
		else if (SingletonMonoBehaviour<TurnManager>.Instance.Turn < 50) {
			color = Random.Range(0, 3);
		}
		else {
			color = Random.Range(0, 4);
		}

		int maxLevel = 0;
		for (int i = 0; i < 5 * 5; ++i) {
			maxLevel = Mathf.Max(maxLevel, GetLevel(panelIds[i]));
		}
		int spawnLevel = Mathf.Max(2, maxLevel - 6) / 2;
		spawnLevel = Random.Range(Mathf.Max(1, spawnLevel - 1), spawnLevel + 1);
		Debug.Log(string.Format("num {0}", spawnLevel));

		int nextPanelId = CalcPanelId(color, spawnLevel);

		SingletonMonoBehaviour<GameData>.Instance.AddChara(GetLevel(nextPanelId) - 1);

		return nextPanelId;
	}

	/// <summary>
	/// Below level 10 the id is colour * 32 + num - 1. A num of 32 or more with no level given
	/// becomes level 10, and any level of 10 or more encodes as level * 10000 + num; for example,
	/// num 40 at level 10 gives 100040.
	/// </summary>
	public int CalcPanelId (int color, int num, int level = 0) {
		if (num >= 32 && level == 0) {
			level = 10;
		}

		if (level >= 10) {
			return level * 10000 + num;
		}

		return color * 32 + num - 1;
	}

	public int GetPanelId (int x, int y) {
		return panelIds[y * 5 + x];
	}

	/// <summary>
	/// Ids below 128 give colour 0 to 3; level-10 ids are colour 4 and higher levels colour 5.
	/// </summary>
	public static int GetColor (int id) {
		if (id < 128) {
			return id / 32;
		}
		else {
			if (GetLevel(id) == 10) {
				return 4;
			}
			else {
				return 5;
			}
		}
	}

	/// <summary>
	/// num 1 is level 1 and num 2 to 3 is level 2; after that the level is num / 4 + 2, so num 4 is
	/// level 3 and num 31 is level 9.
	/// </summary>
	public static int GetLevel (int id) {
		if (id < 128) {
			int num = id % 32 + 1;

			if (num < 2) {
				return 1;
			}

			if (num < 4) {
				return 2;
			}

			return num / 4 + 2;
		}
		else {
			return id / 10000;
		}
	}

	public static int GetNum (int id) {
		if (id < 128) {
			return id % 32 + 1;
		}
		else {
			return id % 10000;
		}
	}

	/// <summary>
	/// Sums num over the group and keeps the target's colour. Merging level-10 panels (colour 4)
	/// gives level 9 + group size, capped at 32, as colour 5, so two of them give level 11.
	/// </summary>
	public int CalcCombinedPanelId (PanelGroup panelGroup) {
		int num = 0;
		int level = 0;

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			num += GetNum(panelIds[panelIndex]);
		}

		int color = GetColor(panelIds[panelGroup.targetIndex]);

		if (color == 4) {
			level = Mathf.Min(32, 9 + panelGroup.PanelCount);
			color = 5;
		}

		Debug.Log(string.Format("color : {0}, num : {1}, level : {2}", color, num, level));

		return CalcPanelId(color, num, level);
	}

	public int GetScore () {
		int score = 0;

		for (int i = 0; i < 5 * 5; ++i) {
			score += GetScore(panelIds[i]);
		}

		return score;

	}

	/// <summary>
	/// The table value for the level times num; level 10 with num 40 scores 320 * 40 = 12800. The
	/// cap in CalcCombinedPanelId keeps levels within the 33-entry table.
	/// </summary>
	public static int GetScore (int panelId) {
		int num = GetNum(panelId);
		int level = GetLevel(panelId);

		int[] scores = { 0, 1, 5, 10, 20, 40, 80, 120, 160, 240, 320, 1000, 1200, 1440, 1728, 2074, 2488, 2986, 3583, 4300, 5160, 6192, 7430, 8916, 10699, 12839, 15407, 18488, 22186, 26623, 31948, 38338, 46005 };

		return scores[level] * num;
	}

	public static bool IsSameType (int id1, int id2) {
		return GetColor(id1) == GetColor(id2);
	}

	public bool IsNotMove (int index1) {
		return !isMoves[index1];
	}

	public bool IsNotMove (int index1, int index2) {
		return !isMoves[index1] && !isMoves[index2];
	}

	public bool IsNotMove (int index1, int index2, int index3) {
		return !isMoves[index1] && !isMoves[index2] && !isMoves[index3];
	}

	/// <summary>
	/// True when id1, id2 and id3 share a colour, id1 is level 10 or below, and idCorner either
	/// differs in colour from id1 or is moving.
	/// </summary>
	public static bool IsCorner (int idCorner, int id1, int id2, int id3, bool idCornerIsNotMove) {
		if (GetLevel(id1) <= 10) {
			if (!IsSameType(idCorner, id1) || !idCornerIsNotMove) {
				if (IsSameType(id1, id2) && IsSameType(id2, id3)) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// True when the group's summed num is 32 or more, because CalcPanelId then switches to the
	/// level-10 encoding; panels already at level 10 or above return false.
	/// </summary>
	public bool IsFullCombinePanel (int targetIndex) {
		if (GetLevel(panelIds[targetIndex]) >= 10) {
			return false;
		}

		PanelGroup panelGroup = new PanelGroup(panelIds, targetIndex);

		int num = 0;

		for (int index = 0; index < panelGroup.PanelCount; ++index) {
			int panelIndex = panelGroup.GetPanelIndex(index);
			num += GetNum(panelIds[panelIndex]);
		}

		if (GetLevel(CalcPanelId(0, num, 0)) == 10) {
			return true;
		}

		return false;
	}

	PanelOne GetPanelOne (int index) {
		return panelOneBase.transform.GetChild(index).GetComponent<PanelOne>();
	}

	PanelOne GetPanelOne (int x, int y) {
		return GetPanelOne(y * 5 + x);
	}

	PanelWide GetPanelWide (int index) {
		return panelWideBase.transform.GetChild(index).GetComponent<PanelWide>();
	}

	PanelWide GetPanelWide (int x, int y) {
		// Wide and big pieces have four per row, hence y * 4 + x.
		return GetPanelWide(y * 4 + x);
	}

	PanelTall GetPanelTall (int index) {
		return panelTallBase.transform.GetChild(index).GetComponent<PanelTall>();
	}

	PanelTall GetPanelTall (int x, int y) {
		return GetPanelTall(y * 5 + x);
	}

	PanelBig GetPanelBig (int index) {
		return panelBigBase.transform.GetChild(index).GetComponent<PanelBig>();
	}

	PanelBig GetPanelBig (int x, int y) {
		return GetPanelBig(y * 4 + x);
	}

	PanelCorner GetPanelCorner (int index) {
		return panelCornerBase.transform.GetChild(index).GetComponent<PanelCorner>();
	}

	PanelCorner GetPanelCorner (int x, int y) {
		return GetPanelCorner(y * 4 + x);
	}
}
