/*
 * Checks the tile rules directly on PanelManager and PanelGroup with boards built by World.Lay or
 * plain id arrays: how an id packs colour, num and level, how groups of same-colour neighbours are
 * found, and how merges, scores and new tiles are worked out. A few tests then run real taps or
 * record saves to check when the game ends and how records are sorted.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void IdsPackColourNumAndLevel ()
	{
		World.New ();
		PanelManager panels = World.Panels;
		// Plain ids are colour * 32 + (num - 1): 2 * 32 + 4 = 68, and num 5 gives level 3.
		Assert.Equal (68, panels.CalcPanelId (2, 5));
		Assert.Equal (new[] { 2, 5, 3 }, new[] { PanelManager.GetColor (68), PanelManager.GetNum (68), PanelManager.GetLevel (68) });
		// Level grows by one each time num doubles: 1 gives 1, 2 and 3 give 2, 4 to 7 give 3, 31
		// gives 9.
		Assert.Equal (new[] { 1, 2, 2, 3, 3, 9 }, new[] { 1, 2, 3, 4, 7, 31 }.Select (num => PanelManager.GetLevel (panels.CalcPanelId (1, num))));
		// A num of 32 reaches level 10 and makes a coin id of 100032, with colour 4 whatever
		// colour was passed.
		Assert.Equal (100032, panels.CalcPanelId (3, 32));
		Assert.Equal (new[] { 4, 32, 10 }, new[] { PanelManager.GetColor (100032), PanelManager.GetNum (100032), PanelManager.GetLevel (100032) });
		Assert.Equal (new[] { 5, 64, 11 }, new[] { PanelManager.GetColor (110064), PanelManager.GetNum (110064), PanelManager.GetLevel (110064) });
		// The score of a plain tile is 10 per num, and a level-11 treasure scores 1000 per num.
		Assert.Equal (10 * 5, PanelManager.GetScore (68));
		Assert.Equal (1000 * 64, PanelManager.GetScore (110064));

		World.Lay (World.Treasures (0, 68, 1, 70, 2, World.Blue));
		// 22 treasures at 1000 * 2 each, plus 50 and 70 from the two red-family tiles, plus 1 for
		// the blue tile.
		Assert.Equal (22 * 1000 * 2 + 10 * 5 + 10 * 7 + 1, panels.GetScore ());
		// Cells 0 and 1 share colour 2, so their nums 5 and 7 sum to a colour-2 tile of num 12.
		Assert.Equal (panels.CalcPanelId (2, 12), panels.CalcCombinedPanelId (new PanelGroup (panels.panelIds, 1)));
		World.Lay (World.Treasures (0, 100032, 1, 100040, 5, 100033));
		// Three joined coins sum their nums to 32 + 40 + 33 = 105 and take level 9 + 3 = 12.
		Assert.Equal (12 * 10000 + 105, panels.CalcCombinedPanelId (new PanelGroup (panels.panelIds, 0)));
		int[] coins = Enumerable.Repeat (100032, 25).ToArray ();
		World.Lay (coins);
		// A group of all 25 coins comes out at level 32, not 9 + 25 = 34.
		Assert.Equal (32, PanelManager.GetLevel (panels.CalcCombinedPanelId (new PanelGroup (panels.panelIds, 12))));
	}

	[Fact]
	public void GroupsFollowSameColourNeighboursUpToLevelTen ()
	{
		int[] ids = World.Treasures (24, World.Red, 23, World.Red + 3, 19, World.Red, 18, World.Blue, 14, World.Red, 0, 100032, 1, 100032, 5, 100040, 20, World.Red);
		// Cell 24's group reaches 19 and 14 through same-colour neighbours whatever their nums,
		// and skips blue 18.
		Assert.Equal (new[] { 14, 19, 23, 24 }, Members (new PanelGroup (ids, 24)));
		Assert.Equal (new[] { 0, 1, 5 }, Members (new PanelGroup (ids, 1)));
		Assert.Equal (new[] { 20 }, Members (new PanelGroup (ids, 20)));
		// A group started on a treasure is empty.
		Assert.Empty (Members (new PanelGroup (ids, 10)));
		ids [6] = 110002;   // a treasure never joins, even beside coins
		ids [2] = 100032;
		// The added coin at 2 joins, while the treasure at 6 stays out even though it touches
		// coins 1 and 5.
		Assert.Equal (new[] { 0, 1, 2, 5 }, Members (new PanelGroup (ids, 0)));
	}

	static int[] Members (PanelGroup group)
	{
		// Sorted so a group can be compared with a list of cells whatever order it was found in.
		return Enumerable.Range (0, group.PanelCount).Select (group.GetPanelIndex).OrderBy (i => i).ToArray ();
	}

	[Fact]
	public void NewTilesGainColoursWithTurnsAndLevelsWithTheBestTile ()
	{
		World.New ();
		// Pairs of turn and expected colour count: new tiles use 2 colours before turn 5, 3 from
		// turn 5, and 4 from turn 50.
		foreach (var turnColours in new[] { new[] { 4, 2 }, new[] { 5, 3 }, new[] { 49, 3 }, new[] { 50, 4 } }) {
			SingletonMonoBehaviour<TurnManager>.Instance.Turn = turnColours [0];
			Assert.Equal (turnColours [1], Enumerable.Range (0, 200).Select (i => PanelManager.GetColor (World.Panels.GetNewPanelId ())).Distinct ().Count ());
		}
		World.Lay (World.Treasures ());
		World.Panels.panelIds [3] = 120005;
		// With a level-12 tile on the board, 200 new tiles show only nums 2 and 3.
		Assert.Equal (new[] { 2, 3 }, Enumerable.Range (0, 200).Select (i => PanelManager.GetNum (World.Panels.GetNewPanelId ())).Distinct ().OrderBy (n => n));
	}

	[Fact]
	public void CornersAndFullMergesAreRecognised ()
	{
		Assert.True (PanelManager.IsCorner (World.Red, World.Blue, World.Blue, World.Blue, true));
		Assert.True (PanelManager.IsCorner (World.Blue, World.Blue, World.Blue, World.Blue, false));
		Assert.False (PanelManager.IsCorner (World.Blue, World.Blue, World.Blue, World.Blue, true));
		Assert.False (PanelManager.IsCorner (World.Red, World.Blue, World.Green, World.Blue, true));
		// Treasures never make a corner, even where three match.
		Assert.False (PanelManager.IsCorner (World.Red, 110002, 110002, 110002, true));

		World.New ();
		World.Lay (World.Treasures (0, World.Red + 15, 1, World.Red + 15, 2, World.Red + 1, 10, World.Blue + 29, 15, World.Blue, 20, 100032));
		// Red 16 + 16 + 2 = 34 reaches 32, so the group counts as a full merge.
		Assert.True (World.Panels.IsFullCombinePanel (0));
		Assert.False (World.Panels.IsFullCombinePanel (10));
		World.Panels.panelIds [15] = World.Blue + 1;
		// Blue 30 + 1 = 31 falls short; with num 2 in cell 15 it becomes 30 + 2 = 32 and counts.
		Assert.True (World.Panels.IsFullCombinePanel (10));
		Assert.False (World.Panels.IsFullCombinePanel (20));
		World.Panels.Layout ();
		// Layout gives the tiles of a full group a happy face.
		Assert.Equal (Chara.FaceType.Happy, World.Cell (0).chara.Face);
	}

	[Fact]
	public void TheGameGoesOnWhileAnEggOrAGroupIsLeft ()
	{
		World.New ();
		World.Lay (World.Treasures (4, World.Red, 9, World.Red), eggs: 1);
		// No group is left after this merge, but one egg keeps the game going and no record is
		// saved.
		Game.Command ("tap 4");
		Assert.Null (World.Find<GameoverManager> ());
		Assert.Null (World.Save.recordDatas);

		World.Lay (World.Treasures (4, World.Red, 9, World.Red, 20, World.Blue, 21, World.Blue), eggs: 0);
		Game.Command ("tap 4");
		Assert.Null (World.Find<GameoverManager> ());
	}

	[Fact]
	public void RecordsKeepTheBestScoreFirstWithRisingIds ()
	{
		World.New ();
		foreach (int treasureNum in new[] { 3, 1, 2 }) {
			World.Lay (World.Treasures ().Select (id => 110000 + treasureNum).ToArray ());
			SingletonMonoBehaviour<TurnManager>.Instance.Turn = treasureNum;
			SingletonMonoBehaviour<GameData>.Instance.AddCurrentScore ();
		}
		// Scores of 75000, 25000 and 50000 sort to falling order, while each record keeps the id
		// it was given when added.
		Assert.Equal (new[] { 0, 2, 1 }, World.Save.recordDatas.Select (r => r.id));
		Assert.Equal (new[] { 3, 2, 1 }, World.Save.recordDatas.Select (r => r.turn));
		Assert.Equal (new[] { 75000, 50000, 25000 }, World.Save.recordDatas.Select (r => r.score));
		SingletonMonoBehaviour<GameData>.Instance.Load ();
		Assert.Equal (new[] { 0, 2, 1 }, World.Save.recordDatas.Select (r => r.id));
	}
}
