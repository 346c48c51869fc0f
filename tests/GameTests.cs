/*
 * Plays whole games through World, Game.Command, direct button presses and Engine steps, then
 * checks the board ids, labels, counters, save data and the calls recorded in StandIns.Calls. Each
 * test begins with World.New, which points the game at a new save folder and starts it again.
 * World.Lay then overwrites all 25 panel ids and the egg count and lays the board out again, so a
 * test controls exactly which neighbours match. Board indices run across rows of five, so index i
 * is column i % 5 and row i / 5.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void NewGameShowsHowToOnceAndASavedGameComesBack ()
	{
		World.New ();
		// A first start lays out level-1 tiles in all 25 cells, with two eggs and turn zero.
		Assert.All (Enumerable.Range (0, 25), i => Assert.StartsWith ("Lv1", World.Cell (i).levelLabel.text));
		Assert.Equal (2, World.Eggs);
		Assert.Equal ("0", World.Find<TurnManager> ().turnLabel.text);
		Assert.Equal (World.Panels.GetScore ().ToString ("#,###0"), World.Find<ScoreManager> ().scoreLabel.text);
		// Both the how-to message and the native app-id call appear in the recorded calls on a
		// first start.
		Assert.True (World.Called ("message"));
		Assert.True (World.Called ("native jp.co.spaghetti.unity.UnityAdapter.setAppBankTallariaAppId example-app-id"));

		// Cells 0 and 1 are made green beside the checkerboard's own green cells 2 and 5, so
		// tapping cell 1 has a group to merge.
		World.Lay (World.Checkerboard ().Select ((id, i) => i < 2 ? World.Green : id).ToArray ());
		Game.Command ("tap 1");
		int[] board = World.Panels.panelIds.ToArray ();

		// Reloading with a different random seed still brings back the same board, which shows the
		// board comes from the save file and is not drawn again.
		World.Reload (seed: 7);
		Assert.Equal (board, World.Panels.panelIds);
		Assert.Equal (1, World.Turn);
		Assert.Equal (2, World.Eggs);
		// The how-to message is not shown again once a game has been saved.
		Assert.False (World.Called ("message"));
	}

	[Fact]
	public void MergeSumsTheGroupIntoTheTappedCellThenFallsRefillsAndSaves ()
	{
		World.New ();
		int[] ids = World.Checkerboard ();
		// Plain ids are colour * 32 + (num - 1), so Red + 1 is a red tile with num 2.
		ids [0] = World.Red + 1;   // num 2
		ids [1] = World.Red + 2;   // num 3
		World.Lay (ids);
		int collected = World.Save.charaNums [2];

		// Red 2 and red 3 sum to 5 in the tapped cell, giving level 3.
		Game.Command ("tap 1");

		Assert.Equal (World.Red + 4, World.Panels.panelIds [1]);   // num 5, level 3
		Assert.Equal ("Lv3", World.Cell (1).levelLabel.text);
		// Cell 0 empties, so column 0 moves up one row: cells 5, 10, 15 and 20 shift into 0, 5, 10
		// and 15, and cell 20 gets a new tile.
		Assert.Equal (new[] { ids [5], ids [10], ids [15], ids [20] }, new[] { 0, 5, 10, 15 }.Select (i => World.Panels.panelIds [i]));
		Assert.Equal (1, World.Turn);
		Assert.Equal (World.Panels.GetScore ().ToString ("#,###0"), World.Find<ScoreManager> ().scoreLabel.text);
		// charaNums is indexed by level - 1, so the new level-3 tile counts at index 2.
		Assert.Equal (collected + 1, World.Save.charaNums [2]);
		// The save is XML under persistentDataPath and holds the board and turn as they stand
		// after the merge.
		using (var file = File.OpenRead (Application.persistentDataPath + "/savedata")) {
			var saved = (SaveData)new System.Xml.Serialization.XmlSerializer (typeof(SaveData)).Deserialize (file);
			Assert.Equal (World.Panels.panelIds, saved.panelIds);
			Assert.Equal (1, saved.turn);
		}
	}

	[Fact]
	public void TapsAreIgnoredWhileTilesMove ()
	{
		World.New ();
		int[] ids = World.Checkerboard ();
		ids [0] = ids [1] = World.Red;
		ids [23] = ids [24] = World.Yellow;
		World.Lay (ids);

		// Cell 0 starts a merge with cell 1, and one frame later, while tiles still move, cell 24
		// is pressed.
		World.Cell (0).OnPushButton ();
		Engine.Step ();
		World.Cell (24).OnPushButton ();
		Engine.RunUntilIdle ();

		// Only the first press counted: one turn passed and the yellow pair at 23 and 24 is
		// untouched.
		Assert.Equal (1, World.Turn);
		Assert.Equal (World.Yellow, World.Panels.panelIds [24]);
	}

	[Fact]
	public void CoinsMergeIntoATreasureAndHighLevelsAndEvery100thTurnGiveEggs ()
	{
		World.New ();
		int[] ids = World.Checkerboard ();
		for (int i = 0; i < 5; i++) {
			ids [i] = 100032;   // a level-10 coin
		}
		World.Lay (ids);
		// Turn 99 makes this tap the 100th turn, which is worth one egg.
		SingletonMonoBehaviour<TurnManager>.Instance.Turn = 99;

		string screen = Game.Command ("tap 2");

		// Merging five level-10 coins gives level 9 + 5 = 14 and num 5 * 32 = 160, so id 140160.
		Assert.Equal (140000 + 5 * 32, World.Panels.panelIds [2]);   // level 9 + 5, colour 5
		Assert.Equal (5, PanelManager.GetColor (World.Panels.panelIds [2]));
		Assert.Equal ("treasure", World.Cell (2).panelOneSprite.sprite.name);
		// Two starting eggs, plus one for turn 100 and one for the high level.
		Assert.Equal (2 + 1 + 1, World.Eggs);
		Assert.Contains ("[toast] 100 turn course. 1 egg get.", screen);
		Assert.Contains ("[toast] 1 egg get.", screen);
		// Both toasts were shown, and neither is left on screen when the command returns.
		Assert.Null (World.Find<MessageToast> ());
	}

	[Fact]
	public void JoinsShowWhereSameColourNeighboursMeet ()
	{
		World.New ();
		int[] ids = World.Checkerboard ();
		// Only the listed cells share a colour with a neighbour, so the joins that show are
		// exactly those of these groups.
		ids [0] = ids [1] = ids [5] = ids [6] = World.Red;   // a 2 x 2 block
		ids [3] = ids [4] = ids [8] = World.Green;           // an L, top-right cell missing
		ids [2] = ids [9] = World.Blue;
		ids [7] = ids [10] = World.Yellow;
		World.Lay (ids);

		var bases = new[] { World.Panels.panelWideBase, World.Panels.panelTallBase, World.Panels.panelBigBase, World.Panels.panelCornerBase };
		// For each join base, this collects the indices of the children whose first sprite is
		// fully opaque, meaning shown.
		var shown = bases.Select (b => Enumerable.Range (0, b.transform.childCount).Where (i => b.transform.GetChild (i).GetComponentsInChildren<SpriteRenderer> () [0].color.a == 1f).ToArray ()).ToArray ();

		Assert.Equal (new[] { 0, 3, 4 }, shown [0]);   // wide: (0,0), (3,0), (0,1)
		Assert.Equal (new[] { 0, 1, 3 }, shown [1]);   // tall: (0,0), (1,0), (3,0)
		// One big join for the 2 x 2 red block and one corner join for the green L.
		Assert.Equal (new[] { 0 }, shown [2]);
		Assert.Equal (new[] { 3 }, shown [3]);
		// The corner piece at index 3 is moved to (0, -7.5) inside its child to fit the L shape.
		Assert.Equal (new Vector3 (0, -7.5f).ToString (), World.Panels.panelCornerBase.transform.GetChild (3).GetChild (0).localPosition.ToString ());
	}

	[Fact]
	public void EggAsksFirstThenErasesTheLoneTileAndRefillsItsColumn ()
	{
		World.New ();
		int[] ids = World.Checkerboard ();
		World.Lay (ids);

		// Cell 12 has no same-colour neighbour on a checkerboard, so tapping it offers an egg.
		string screen = Game.Command ("tap 12");
		Assert.Contains ("[dialog] EGG", screen);
		Assert.Equal ("Lv1", World.Find<ErasePanel> ().panelOne.levelLabel.text);
		Game.Command ("no");
		// Answering no leaves the board, the egg count and the dialog as before.
		Assert.Equal (ids, World.Panels.panelIds);
		Assert.Equal (2, World.Eggs);
		Assert.Null (World.Find<MessageDialog> ());

		Game.Command ("tap 12");
		World.Find<MessageDialog> ().OnPushYesButton ();
		bool cutin = false, damage = false;
		// Frames are stepped one at a time, at most 400, to catch the cut-in and the damage face
		// while they are briefly on screen.
		for (int frame = 0; frame < 400 && Engine.Busy; frame++) {
			Engine.Step ();
			cutin |= GameObject.Find ("EggCutin(Clone)") != null;
			damage |= World.Cell (12).chara.Face == Chara.FaceType.Damage;
		}
		Assert.True (cutin && damage);
		Assert.Equal (1, World.Eggs);
		// Cell 12 is column 2, so cells 17 and 22 move up one row into 12 and 17.
		Assert.Equal (new[] { ids [17], ids [22] }, new[] { World.Panels.panelIds [12], World.Panels.panelIds [17] });
		Assert.Equal (1, World.Save.eraser);

		// With no eggs left, a lone tile is tapped without any dialog.
		World.Lay (ids, eggs: 0);
		Assert.DoesNotContain ("[dialog]", Game.Command ("tap 12"));
	}

	[Fact]
	public void GameOverSavesTheRecordShowsItsRowAsksForAReviewAndAnAd ()
	{
		World.New ();
		for (int score = 1; score <= 5; score++) {
			// Cell 0 changes each round, so five records with different scores are stored before
			// the final game.
			World.Lay (World.Treasures (0, 10000 * score));
			SingletonMonoBehaviour<GameData>.Instance.AddCurrentScore ();
		}
		// A red pair at 4 and 9 among treasures, with no eggs: after merging, the tile that moves
		// in sits among treasures, so no move is left.
		World.Lay (World.Treasures (4, World.Red, 9, World.Red), eggs: 0);

		World.Cell (4).OnPushButton ();
		var mixer = Resources.Load<UnityEngine.Audio.AudioMixer> ("Sounds/Sound");
		float volume = 0;
		// Steps until the game-over screen exists and at least one second of game time has passed.
		while (World.Find<GameoverManager> () == null || Time.time < 1f) {
			Engine.Step ();
		}
		mixer.GetFloat ("BGMVolume", out volume);
		// The music is turned down while the game-over screen opens, before any interstitial ad.
		Assert.True (volume < 0);
		Assert.False (World.Called ("ad showIntersAd"));
		string screen = Game.Command ("wait 2");

		RecordData[] records = World.Save.recordDatas;
		Assert.Equal (6, records.Length);
		// The six records are kept in order of falling score.
		Assert.Equal (records.OrderByDescending (r => r.score).Select (r => r.id), records.Select (r => r.id));
		RecordRow row = World.Find<GameoverManager> ().recordRow;
		Assert.Contains (string.Format ("Score:{0:#,###0}", World.Panels.GetScore ()), row.RecordLabel.text);
		Assert.False (row.GetComponent<UnityEngine.UI.Button> ().interactable);
		Assert.True (World.Called ("ad showIntersAd"));
		mixer.GetFloat ("BGMVolume", out volume);
		Assert.Equal (0, volume);

		// The counter already points to the next request, so minus one is the id of the review
		// request just sent.
		int review = World.NextId ("reviewComplationNum") - 1;
		Assert.True (World.Called ("native jp.co.spaghetti.unity.UnityAdapter.showReviewAlert " + review + " Game Review"));
		// The reply must carry that same id to bring up the thank-you toast.
		Assert.Contains ("[toast] レビューありがとう！", Game.Command ("native didReview {\"complationId\":" + review + ",\"isSuccess\":true}"));

		Game.Command ("restart");
		Assert.Null (World.Find<GameoverManager> ());
		Assert.Equal (0, World.Turn);
		Assert.Equal (2, World.Eggs);
		// Restarting from game over keeps all six records.
		Assert.Equal (6, World.Save.recordDatas.Length);
	}

	[Fact]
	public void RestartAsksFirstThenStartsANewGameKeepingRecords ()
	{
		World.New ();
		SingletonMonoBehaviour<GameData>.Instance.AddCurrentScore ();
		int[] ids = World.Checkerboard ();
		World.Lay (ids, eggs: 5);
		// Kept to show that confirming the restart replaces the PanelManager with a new instance.
		PanelManager before = World.Panels;

		Assert.Contains ("[dialog] ゲームリスタート", Game.Command ("restart"));
		Game.Command ("no");
		Assert.Equal (ids, World.Panels.panelIds);

		Game.Command ("restart");
		Game.Command ("yes");
		Assert.NotSame (before, World.Panels);
		Assert.NotEqual (ids, World.Panels.panelIds);
		// The restart gives turn 0 and two eggs, even though five eggs were laid.
		Assert.Equal (new[] { 0, 2 }, new[] { World.Turn, World.Eggs });
		// Only the record added at the start remains, so the restart added none of its own.
		Assert.Single (World.Save.recordDatas);
		Assert.True (World.Called ("ad showIntersAd"));

		// In the Static scene the restart button goes straight to GameScene without asking.
		Application.LoadLevel ("Static");
		Engine.RunUntilIdle ();
		new GameObject ("RestartButton").AddComponent<RestartButton> ().OnPushRestartButton ();
		Assert.Null (World.Find<MessageDialog> ());
		Engine.RunUntilIdle ();
		Assert.Equal ("GameScene", Application.loadedLevelName);
		Assert.NotNull (World.Find<PanelManager> ());
	}
}
