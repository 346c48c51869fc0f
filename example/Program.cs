// The start: loads GameScene, then reads one command a line from standard input, delivers it as the
// scene's buttons (or the native bridge) would, runs the frames until nothing moves or waits, and
// prints the screen. An optional first argument seeds Random.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Game
	{
		const string Help = "commands: tap N (N = y*5+x, 0 bottom-left), yes, no, restart, camera, book, row N, records, record N, close, wait S, native METHOD JSON, quit";
		static readonly List<string> toasts = new List<string> ();
		static readonly HashSet<MessageToast> seenToasts = new HashSet<MessageToast> ();
		static int callsShown;

		public static void Main (string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			if (args.Length > 0) {
				int seed;
				if (!int.TryParse (args [0], out seed)) {
					Console.Error.WriteLine ("the seed must be a whole number, not " + args [0]);
					Environment.ExitCode = 2;
					return;
				}
				UnityEngine.Random.InitState (seed);
			}
			Start ();
			Console.WriteLine (Screen ());
			Console.WriteLine (Help);
			string line;
			while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
				if (line.Trim ().Length > 0) {
					Console.WriteLine ("> " + line.Trim ());
					Console.WriteLine (Command (line));
				}
			}
		}

		/// <summary>Registers the scenes, loads GameScene and runs it until it settles.</summary>
		public static void Start ()
		{
			Scenes.Register ();
			Application.LoadLevel ("GameScene");
			Run ();
		}

		static void Run ()
		{
			Engine.RunUntilIdle (60f, CollectToasts);
		}

		static void CollectToasts ()
		{
			foreach (MessageToast toast in UnityEngine.Object.FindObjectsOfType<MessageToast> ().Where (seenToasts.Add)) {
				toasts.Add (toast.MessageLabel.text);
			}
		}

		static T Find<T> () where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T> ();
		}

		/// <summary>Runs one command and returns the screen, or says why nothing was done.</summary>
		public static string Command (string line)
		{
			string[] words = line.Trim ().Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			string name = words.Length > 0 ? words [0] : "";
			string voice = "";
			int number;
			if (words.Length < 2 || !int.TryParse (words [1], out number)) {
				number = -1;
			}

			PanelManager panelManager = Find<PanelManager> ();
			MessageDialog dialog = Find<MessageDialog> ();
			GameoverManager gameover = Find<GameoverManager> ();
			CutinChara cutin = Find<CutinChara> ();
			Record record = Find<Record> ();
			Dialog scene = UnityEngine.Object.FindObjectsOfType<Dialog> ().FirstOrDefault (d => !(d is MessageDialog));
			Transform bookRows = Find<BookTable> () ? Find<BookTable> ().RowContainer.transform : null;
			Transform recordRows = Find<RecordTable> () ? Find<RecordTable> ().RowContainer.transform : null;

			switch (name) {
			case "tap":
				if (panelManager == null || number < 0 || number >= 25) {
					return "no cell " + (words.Length > 1 ? words [1] : "given") + " on the board (0 to 24)";
				}
				panelManager.panelOneBase.transform.GetChild (number).GetComponent<PanelOne> ().OnPushButton ();
				break;
			case "yes":
			case "no":
				if (dialog == null) {
					return "no dialog is open";
				}
				if (name == "yes") {
					dialog.OnPushYesButton ();
				} else {
					dialog.OnPushNoButton ();
				}
				break;
			case "restart":
				if (gameover != null) {
					gameover.OnPushRestartButton ();
				} else if (Find<RestartButton> () != null) {
					Find<RestartButton> ().OnPushRestartButton ();
				} else {
					return "no restart button";
				}
				break;
			case "camera":
				if (Find<CameraButton> () == null) {
					return "no camera button";
				}
				Find<CameraButton> ().OnPushCameraButton ();
				break;
			case "book":
			case "records":
				Application.LoadLevelAdditive (name == "book" ? "BookScene" : "RecordScene");
				break;
			case "row":
			case "record":
				Transform rows = name == "row" ? bookRows : recordRows;
				if (rows == null || number < 0 || number >= rows.childCount) {
					return string.Format ("no {0} {1}", name, words.Length > 1 ? words [1] : "given");
				}
				if (name == "row") {
					BookRow row = rows.GetChild (number).GetComponent<BookRow> ();
					row.OnPushBookRow ();
					voice = Find<CutinChara> () != null ? "\n[voice] " + row.VoiceAudio.clip : "";
				} else {
					rows.GetChild (number).GetComponent<RecordRow> ().OnPushRecordRow ();
				}
				break;
			case "close":
				if (cutin != null) {
					cutin.OnPushCloseButton ();
					cutin.GetComponent<SelfDestroy> ().DestroySelf ();
				} else if (record != null) {
					record.OnPushCloseButton ();
				} else if (scene != null) {
					scene.WillClose ();
					scene.GetComponent<SelfDestroy> ().DestroySelf ();
				} else {
					return "nothing to close";
				}
				break;
			case "wait":
				float seconds;
				if (words.Length < 2 || !float.TryParse (words [1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
					return "wait needs a number of seconds";
				}
				for (float end = Time.time + seconds; Time.time < end - 1e-4f;) {
					Engine.Step ();
					CollectToasts ();
				}
				break;
			case "native":
				OsAdapter adapter = Find<OsAdapter> ();
				var method = words.Length == 3 && adapter != null ? typeof(OsAdapter).GetMethod (words [1], new[] { typeof(string) }) : null;
				if (method == null) {
					return "native needs a reply method of OsAdapter and its JSON, e.g. native didReview {\"complationId\":0,\"isSuccess\":true}";
				}
				try {
					method.Invoke (adapter, new object[] { words [2] });
				} catch (System.Reflection.TargetInvocationException e) {
					Debug.Log (e.InnerException);
					return string.Format ("native reply failed: {0}: {1}", e.InnerException.GetType ().Name, e.InnerException.Message);
				}
				break;
			default:
				return "unknown command: " + line.Trim () + "\n" + Help;
			}
			Run ();
			return Screen () + voice;
		}

		/// <summary>The labels, the board top row first, and the text of whatever is open.</summary>
		public static string Screen ()
		{
			var screen = new StringBuilder ();
			PanelManager panelManager = Find<PanelManager> ();
			if (panelManager != null) {
				screen.AppendFormat ("Score {0}   Turn {1}   Egg {2}\n", Find<ScoreManager> ().scoreLabel.text, Find<TurnManager> ().turnLabel.text, Find<EraserManager> ().eraserLabel.text);
				Board (screen, panelManager.panelOneBase.transform);
			}
			foreach (MessageDialog dialog in UnityEngine.Object.FindObjectsOfType<MessageDialog> ()) {
				screen.AppendFormat ("[dialog] {0}: {1}  [yes: {2}] [no: {3}]\n", dialog.TitleLabel.text, dialog.MessageLabel.text, dialog.YesLabel.text, dialog.NoLabel.text);
			}
			foreach (string toast in toasts) {
				screen.AppendLine ("[toast] " + toast.Replace ("\n", " "));
			}
			toasts.Clear ();
			seenToasts.Clear ();
			foreach (GameoverManager gameover in UnityEngine.Object.FindObjectsOfType<GameoverManager> ()) {
				screen.AppendLine ("[game over] " + Row (gameover.recordRow) + "  (restart to play again)");
			}
			foreach (RecordRow row in UnityEngine.Object.FindObjectsOfType<RecordRow> ().Where (r => r.name.StartsWith ("RecordRow(Clone)"))) {
				screen.AppendFormat ("[record {0}] {1}\n", row.transform.GetSiblingIndex (), Row (row));
			}
			foreach (Record record in UnityEngine.Object.FindObjectsOfType<Record> ()) {
				screen.AppendLine ("[record board] " + Row (GameObject.Find ("TitleRecordRow").GetComponent<RecordRow> ()));
				Board (screen, record.panelOneBase.transform);
			}
			foreach (BookRow row in UnityEngine.Object.FindObjectsOfType<BookRow> ()) {
				screen.AppendFormat ("[book {0}] {1} | {2}{3}\n", row.transform.GetSiblingIndex (), row.LeftLabel.text.Replace ("\n", " "), row.RightLabel.text.Replace ("\n", " "),
					row.chara.FaceImage.color.Equals (Color.black) ? " (silhouette)" : "");
			}
			foreach (CutinChara cutin in UnityEngine.Object.FindObjectsOfType<CutinChara> ()) {
				screen.AppendFormat ("[cut-in] portrait {0}  {1}  {2}  {3}\n", cutin.FaceImage.sprite, cutin.LevelLabel.text.Replace ("\n", " "), cutin.EraserLabel.text.Replace ("\n", " "), cutin.VoiceLabel.text);
			}
			foreach (string call in StandIns.Calls.Skip (callsShown)) {
				screen.AppendLine ("[native] " + call);
			}
			callsShown = StandIns.Calls.Count;
			return screen.ToString ().TrimEnd ();
		}

		static string Row (RecordRow row)
		{
			return row.RecordLabel.text.Replace ("\n", "  ") + "  " + row.RankLabel.text.Replace ("\n", "");
		}

		static void Board (StringBuilder screen, Transform panelOneBase)
		{
			for (int y = 4; y >= 0; y--) {
				for (int x = 0; x < 5; x++) {
					PanelOne panelOne = panelOneBase.GetChild (y * 5 + x).GetComponent<PanelOne> ();
					screen.Append ((panelOne.panelOneSprite.sprite + " " + panelOne.levelLabel.text).PadRight (11));
				}
				screen.AppendLine ();
			}
		}
	}
}
