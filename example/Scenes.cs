// The engine's part (the scenes and prefabs are not written): builds in code what GameScene, Static,
// BookScene and RecordScene and their prefabs hold, only what the game's scripts look up or bind.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static class Scenes
	{
		/// <summary>Panel sprites by colour: the four tile colours, level-10 coins, treasures.</summary>
		public static readonly Sprite[] Colours = new[] { "red", "blue", "green", "yellow", "coin", "treasure" }.Select (n => new Sprite { name = n }).ToArray ();
		static readonly Sprite[] RowSprites = { new Sprite { name = "row-light" }, new Sprite { name = "row-dark" } };

		static GameObject messageDialog, toast, cutinChara, gameover, erasePanel, bookRow, recordRow, record, eggCutin, egg, stickEffect;

		/// <summary>Builds the prefabs once and registers the scenes and the Resources assets.</summary>
		public static void Register ()
		{
			if (messageDialog != null) {
				return;
			}
			Engine.Asset (() => {
				messageDialog = MessageDialog ();
				toast = Toast ();
				cutinChara = CutinChara ();
				record = Record ();
				recordRow = RecordRow (Make ("RecordRow"), record).gameObject;
				gameover = Gameover ();
				erasePanel = Make ("ErasePanel");
				Add<ErasePanel> (erasePanel).panelOne = PanelOne (erasePanel.transform, null);
				bookRow = BookRow ();
				eggCutin = Make ("EggCutin");
				Add<Animator> (eggCutin);
				egg = Make ("Egg");
				Add<SpriteRenderer> (egg);
				stickEffect = Make ("StickEffect");
				Add<SpriteRenderer> (stickEffect);
				return 0;
			});
			Engine.resources ["Prefabs/MessageDialog"] = messageDialog;
			Engine.resources ["Prefabs/ErasePanel"] = erasePanel;
			Engine.resources ["Sounds/Sound"] = new AudioMixer { name = "Sound" };
			SceneRegistry.Register ("GameScene", GameScene);
			SceneRegistry.Register ("Static", Static);
			SceneRegistry.Register ("BookScene", BookScene);
			SceneRegistry.Register ("RecordScene", RecordScene);
		}

		static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject gameObject = new GameObject (name);
			gameObject.transform.parent = parent;
			gameObject.transform.localPosition = new Vector3 (x, y);
			return gameObject;
		}

		/// <summary>Adds a component with its string fields "", as the engine gives serialised strings.</summary>
		static T Add<T> (GameObject gameObject) where T : Component
		{
			T component = gameObject.AddComponent<T> ();
			foreach (var field in typeof(T).GetFields ().Where (f => f.FieldType == typeof(string) && f.GetValue (component) == null)) {
				field.SetValue (component, "");
			}
			return component;
		}

		static Text Label (Transform parent, string name)
		{
			return Add<Text> (Make (name, parent));
		}

		static void GameScene ()
		{
			Add<Camera> (Make ("Main Camera", null, 320, 568)).transform.localPosition = new Vector3 (320, 568, -10);
			Add<SceneManager> (Make ("SceneManager"));

			PanelManager panelManager = Add<PanelManager> (Make ("PanelManager", null, 320, 568));
			Board (panelManager, panelManager);
			panelManager.MessageDialogPrefab = messageDialog;
			panelManager.MessageToastPrefab = toast;
			panelManager.CutinCharaPrefab = cutinChara;
			panelManager.GameoverPrefab = gameover;

			Add<TurnManager> (Make ("TurnManager")).turnLabel = Label (null, "TurnLabel");
			Add<ScoreManager> (Make ("ScoreManager")).scoreLabel = Label (null, "ScoreLabel");
			EraserManager eraserManager = Add<EraserManager> (Make ("EraserManager"));
			eraserManager.eraserLabel = Label (eraserManager.transform, "EraserLabel");
			eraserManager.cutinPrefab = eggCutin;
			eraserManager.eraserPrefab = egg;
			eraserManager.stickEffectPrefab = stickEffect;
			Add<AudioSource> (eraserManager.gameObject);

			GameObject restartButton = Make ("RestartButton", null, 560, 1080);
			Add<RestartButton> (restartButton);
			Add<Button> (restartButton);
			GameObject cameraButton = Make ("CameraButton", null, 80, 1080);
			Add<CameraButton> (cameraButton);
			Add<Button> (cameraButton);

			GameObject banner = Make ("AdfuriAd", null, 320, 50);
			AdfuriAd ad = Add<AdfuriAd> (banner);
			ad.adType = AdfuriAd.AdType.Banner;
			ad.appIdAndroid = "example-banner-id";
			Add<MeshRenderer> (banner);
		}

		static void Static ()
		{
			GameObject root = Make ("Static");
			Add<SingleInstance> (root);
			Add<GameData> (root);
			Add<CharaResourceManager> (root);
			Add<ToastManager> (root).toastPrefab = toast;
			Add<OsAdapter> (root);
			Add<FadeManager> (root);
			Add<FpsChanger> (root);
			Add<AppBankTallariaManager> (root).appBankTallariaAppId = "example-app-id";
		}

		static void BookScene ()
		{
			GameObject root = DialogRoot ("BookScene");
			BookTable table = Add<BookTable> (Make ("BookTable", root.transform));
			table.RowContainer = Make ("Rows", table.transform);
			table.BookRowPrefab = bookRow;
		}

		static void RecordScene ()
		{
			GameObject root = DialogRoot ("RecordScene");
			RecordRow title = RecordRow (Make ("TitleRecordRow", root.transform, 320, 1180), record);
			title.IsRowWhite = true;
			RecordTable table = Add<RecordTable> (Make ("RecordTable", root.transform));
			table.RowContainer = Make ("Rows", table.transform);
			table.RecordRowPrefab = recordRow;
		}

		static GameObject DialogRoot (string name)
		{
			GameObject root = Make (name);
			Add<Dialog> (root);
			Add<SelfDestroy> (root);
			return root;
		}

		/// <summary>The five bases of a board, children in grid order: 25 tiles, 20 wide, 20 tall, 16 big, 16 corner joins; bound to the owner's panel...Base fields.</summary>
		static void Board (Component owner, PanelManager panelManager)
		{
			GameObject[] bases = new[] { "panelOneBase", "panelWideBase", "panelTallBase", "panelBigBase", "panelCornerBase" }.Select (field => {
				GameObject panelBase = Make (field, owner.transform);
				Set (owner, field, panelBase);
				return panelBase;
			}).ToArray ();
			for (int i = 0; i < 25; i++) {
				PanelOne (bases [0].transform, panelManager);
			}
			for (int i = 0; i < 20; i++) {
				PanelWide wide = Add<PanelWide> (Make ("PanelWide", bases [1].transform));
				wide.typeSprites = Colours;
				wide.panelWideSprite = Add<SpriteRenderer> (wide.gameObject);
				PanelTall tall = Add<PanelTall> (Make ("PanelTall", bases [2].transform));
				tall.typeSprites = Colours;
				tall.panelTallSprite = Add<SpriteRenderer> (tall.gameObject);
			}
			for (int i = 0; i < 16; i++) {
				PanelBig big = Add<PanelBig> (Make ("PanelBig", bases [3].transform));
				big.typeSprites = Colours;
				big.panelBigSprite = Add<SpriteRenderer> (big.gameObject);
				PanelCorner corner = Add<PanelCorner> (Make ("PanelCorner", bases [4].transform));
				corner.typeSpritesLT = corner.typeSpritesRT = corner.typeSpritesLB = corner.typeSpritesRB = Colours;
				corner.panelCornerSprite = Add<SpriteRenderer> (Make ("Corner", corner.transform));
			}
		}

		static PanelOne PanelOne (Transform parent, PanelManager panelManager)
		{
			PanelOne panelOne = Add<PanelOne> (Make ("PanelOne", parent));
			panelOne.typeSprites = Colours;
			panelOne.panelManager = panelManager;
			panelOne.panelOneSprite = Add<SpriteRenderer> (Make ("Panel", panelOne.transform));
			panelOne.levelLabel = Label (panelOne.transform, "Level");
			Add<AudioSource> (panelOne.gameObject);
			panelOne.chara = Chara<Chara> (panelOne.transform, "SpriteRenderer");
			return panelOne;
		}

		/// <summary>A character (or cut-in) of six layers, Back to Mouth, bound to its fields named part + kind.</summary>
		static T Chara<T> (Transform parent, string kind) where T : Component
		{
			T chara = Add<T> (Make (typeof(T).Name, parent));
			Add<Animator> (chara.gameObject);
			foreach (string part in new[] { "Back", "Face", "Front", "Eye", "Pupil", "Mouth" }) {
				GameObject layer = Make (part, chara.transform);
				if (kind == "Image") {
					Set (chara, part + kind, Add<Image> (layer));
				} else {
					SpriteRenderer spriteRenderer = Add<SpriteRenderer> (layer);
					spriteRenderer.sortingLayerName = "Chara";
					Set (chara, part + kind, spriteRenderer);
				}
			}
			return chara;
		}

		static GameObject MessageDialog ()
		{
			GameObject root = Make ("MessageDialog");
			MessageDialog dialog = Add<MessageDialog> (root);
			dialog.BackgroundImage = Add<Image> (Make ("Background", root.transform));
			dialog.TitleLabel = Label (dialog.BackgroundImage.transform, "Title");
			dialog.MessageLabel = Label (dialog.BackgroundImage.transform, "Message");
			dialog.YesLabel = Label (dialog.BackgroundImage.transform, "Yes");
			dialog.NoLabel = Label (dialog.BackgroundImage.transform, "No");
			return root;
		}

		static GameObject Toast ()
		{
			GameObject root = Make ("MessageToast", null, 320, 568);
			Add<Image> (root);
			Add<MessageToast> (root).MessageLabel = Label (root.transform, "Message");
			return root;
		}

		static GameObject CutinChara ()
		{
			CutinChara cutin = Chara<CutinChara> (null, "Image");
			Add<SelfDestroy> (cutin.gameObject);
			cutin.VoiceLabel = Label (cutin.transform, "Voice");
			cutin.LevelLabel = Label (cutin.transform, "Level");
			cutin.EraserLabel = Label (cutin.transform, "Eraser");
			return cutin.gameObject;
		}

		static GameObject Gameover ()
		{
			GameObject root = Make ("Gameover");
			Add<AudioSource> (root);
			Add<GameoverManager> (root).recordRow = RecordRow (Make ("RecordRow", root.transform), null);
			return root;
		}

		static RecordRow RecordRow (GameObject gameObject, GameObject recordPrefab)
		{
			RecordRow row = Row<RecordRow> (gameObject, "RecordLabel", "RankLabel");
			row.RecordPrefab = recordPrefab;
			return row;
		}

		/// <summary>A book or record row: a button with a character, two labels and the row's panel images.</summary>
		static T Row<T> (GameObject gameObject, params string[] labels) where T : Component
		{
			T row = Add<T> (gameObject);
			Add<Button> (gameObject);
			Set (row, "chara", Chara<Chara> (gameObject.transform, "Image"));
			foreach (string label in labels) {
				Set (row, label, Label (gameObject.transform, label));
			}
			foreach (string part in new[] { "panelOne", "panelWide" }) {
				Set (row, part + "Sprites", RowSprites);
				Set (row, part + "Images", new[] { Add<Image> (Make (part, gameObject.transform)) });
			}
			return row;
		}

		static void Set (object target, string field, object value)
		{
			target.GetType ().GetField (field).SetValue (target, value);
		}

		static GameObject Record ()
		{
			Record record = Add<Record> (Make ("Record", null, 320, 568));
			Board (record, null);
			return record.gameObject;
		}

		static GameObject BookRow ()
		{
			BookRow row = Row<BookRow> (Make ("BookRow"), "LeftLabel", "RightLabel");
			row.CutinCharaPrefab = cutinChara;
			row.VoiceAudio = Add<AudioSource> (row.gameObject);
			return row.gameObject;
		}
	}
}
