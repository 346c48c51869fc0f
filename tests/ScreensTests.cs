/*
 * Opens the menu screens through Game.Command and checks what they show: the records list and one
 * record's board, the character book with its cut-in, scene fallbacks, the screenshot share and
 * the banner ad. Expected text is built from the same data the screen reads, such as the saved
 * records or CharaResourceManager, so only layout and format are fixed in the test. Outside calls
 * are read from StandIns.Calls.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
	/// <summary>
	/// Shorthand for the character data the screens read names, ranks and images from.
	/// </summary>
	static CharaResourceManager Charas { get { return SingletonMonoBehaviour<CharaResourceManager>.Instance; } }

	[Fact]
	public void RecordsListEachGameAndARowOpensAndClosesItsBoard ()
	{
		World.New ();
		Game.Command ("records");
		// With no saved games the list has no rows.
		Assert.Equal (0, World.Find<RecordTable> ().RowContainer.transform.childCount);
		Game.Command ("close");

		int[] board = World.Treasures (7, World.Blue);
		World.Lay (board);
		SingletonMonoBehaviour<TurnManager>.Instance.Turn = 12;
		SingletonMonoBehaviour<GameData>.Instance.AddCurrentScore ();
		int score = World.Save.recordDatas [0].score;

		Game.Command ("records");
		RecordRow row = World.Find<RecordTable> ().RowContainer.transform.GetChild (0).GetComponent<RecordRow> ();
		// The row shows the score with thousands separators and the turn on a second line.
		Assert.Equal (string.Format ("Score:{0:#,###0}\nTurn: 12", score), row.RecordLabel.text);
		Assert.Contains (",", row.RecordLabel.text);
		// Rank name and character are both derived from the score.
		int rank = Charas.GetRank (score);
		Assert.Equal (Charas.GetRankName (rank), row.RankLabel.text);
		Assert.Equal (Charas.GetRankCharaId (rank), row.chara.CharaId);

		Game.Command ("record 0");
		Record record = World.Find<Record> ();
		Assert.Equal (board, record.panelIds);
		Assert.Equal ("blue Lv1", record.panelOneBase.transform.GetChild (7).GetComponent<PanelOne> ().panelOneSprite.sprite + " " + record.panelOneBase.transform.GetChild (7).GetComponent<PanelOne> ().levelLabel.text);
		Assert.Equal (1f, record.transform.localScale.x, 3);
		// Opening one record moves the title row down to y 1030 and copies the selected row's text
		// into it; closing moves it back to 1180.
		Assert.Equal (1030f, GameObject.Find ("TitleRecordRow").transform.localPosition.y, 3);
		Assert.Equal (row.RecordLabel.text, GameObject.Find ("TitleRecordRow").GetComponent<RecordRow> ().RecordLabel.text);

		Game.Command ("close");
		Assert.Null (World.Find<Record> ());
		Assert.Equal (1180f, GameObject.Find ("TitleRecordRow").transform.localPosition.y, 3);
	}

	[Fact]
	public void BookShowsCollectedCharactersAndTheirCutinAndSilhouettesTheRest ()
	{
		World.New ();
		// Index 13 is level 14, since charaNums is indexed by level - 1.
		World.Save.charaNums [13] = 2;
		string screen = Game.Command ("book");
		Transform rows = World.Find<BookTable> ().RowContainer.transform;
		// One row for each of the 32 levels, collected or not.
		Assert.Equal (32, rows.childCount);

		BookRow collected = rows.GetChild (13).GetComponent<BookRow> ();
		Assert.Equal ("累計数\n2匹", collected.RightLabel.text);
		Assert.Equal ("Lv14\n" + Charas.GetCharaName (13), collected.LeftLabel.text);
		Assert.Equal (Charas.GetCharaImage (13, CharaResourceManager.PartsType.Face), collected.chara.FaceImage.sprite);
		BookRow missing = rows.GetChild (20).GetComponent<BookRow> ();
		Assert.Equal ("Lv21\n？？？", missing.LeftLabel.text);
		// An uncollected character has no name and every image tinted black.
		Assert.True (missing.chara.GetComponentsInChildren<Image> ().All (i => i.color.Equals (Color.black)));

		Game.Command ("row 20");
		// A row that has not been collected opens no cut-in.
		Assert.Null (World.Find<CutinChara> ());

		Game.Command ("row 13");
		CutinChara cutin = World.Find<CutinChara> ();
		// Cut-in image names count from 1, so row 13 uses image 14-1, while the voice clip keeps
		// the index 13.
		Assert.Equal ("Images/CutinCharas/14-1", cutin.FaceImage.sprite.name);
		Assert.Equal ("チョコケーキ\n         5個分", cutin.LevelLabel.text);
		Assert.Equal ("EGG\n　　1本ゲット！", cutin.EraserLabel.text);
		Assert.Equal ("Sounds/Voices/chara13", collected.VoiceAudio.clip.name);
		Assert.Equal (0.2f, collected.VoiceAudio.delay);

		Animator animator = cutin.GetComponent<Animator> ();
		Game.Command ("close");
		// The first close plays the cut-in's closing trigger and removes it; only the second close
		// shuts the book.
		Assert.Equal ("Cotout", animator.triggers.Last ());
		Assert.Null (World.Find<CutinChara> ());
		Game.Command ("close");
		Assert.Null (World.Find<BookTable> ());
	}

	[Fact]
	public void ADialogSceneOnItsOwnOpensTheGame ()
	{
		World.New ();
		Application.LoadLevel ("RecordScene");
		Engine.RunUntilIdle ();
		// Loading the records scene by itself ends up in GameScene with no records table.
		Assert.Equal ("GameScene", Application.loadedLevelName);
		Assert.NotNull (World.Find<PanelManager> ());
		Assert.Null (World.Find<RecordTable> ());
	}

	[Fact]
	public void CameraSavesAScreenshotAndSharesIt ()
	{
		World.New ();
		string path = Application.persistentDataPath + "/screenshot.jpeg";
		// Old content is written first, so a changed file shows the capture really wrote it again.
		File.WriteAllText (path, "the last capture");
		Game.Command ("camera");
		string share = StandIns.Calls.Single (c => c.StartsWith ("share"));
		// The share call carries the message, the file path and the file's byte size.
		Assert.EndsWith ("Now on play! http://share.example/d/app/s " + path + " (" + File.ReadAllBytes (path).Length + " bytes)", share);
		Assert.NotEqual ("the last capture", File.ReadAllText (path));
	}

	[Fact]
	public void BannerAsksForAnAdAtItsScreenPositionHidesItsMeshAndShowsAndHides ()
	{
		World.New ();
		AdfuriAd banner = World.Find<AdfuriAd> ();
		// The banner asks for an ad at x 0, y 1036 with size 640 x 100, and hides its own mesh.
		Assert.Equal ("ad addCustomSizeAd example-banner-id 0 1036 640 100", StandIns.Calls.Single (c => c.StartsWith ("ad add")));
		Assert.False (banner.GetComponent<MeshRenderer> ().enabled);
		banner.Show ();
		banner.Hide ();
		Object.Destroy (banner.gameObject);
		Engine.Step ();
		string[] calls = StandIns.Calls.Skip (StandIns.Calls.Count - 3).ToArray ();
		string index = calls [0].Split (' ').Last ();
		// Show, Hide and then the destroy each send one call with the same ad index, so destroying
		// hides the ad again.
		Assert.Equal (new[] { "ad showCustomSizeAd " + index, "ad hideCustomSizeAd " + index, "ad hideCustomSizeAd " + index }, calls);

		StandIns.Calls.Clear ();
		GameObject placeholder = new GameObject ("Ad");
		// With an empty Android app id no ad is requested: Show sends nothing and the mesh stays
		// visible.
		placeholder.AddComponent<AdfuriAd> ().appIdAndroid = "";
		placeholder.AddComponent<MeshRenderer> ();
		Engine.Step ();
		placeholder.GetComponent<AdfuriAd> ().Show ();
		Assert.Empty (StandIns.Calls);
		Assert.True (placeholder.GetComponent<MeshRenderer> ().enabled);
	}
}
