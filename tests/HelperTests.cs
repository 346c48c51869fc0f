/*
 * Checks the small helper components one at a time on bare GameObjects, after World.New has reset
 * the engine and started the game. Each test sets up components or fields, then advances frames
 * with Engine.Step so that their Start and Update run, and reads back positions, scales, colours,
 * sort settings or playing sounds. Destroyed objects are tested through Unity's bool conversion,
 * which is false once an object is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
	/// <summary>
	/// Makes a GameObject with one component of type T and returns that component.
	/// </summary>
	static T Live<T> (string name = "Object") where T : Component
	{
		return new GameObject (name).AddComponent<T> ();
	}

	[Fact]
	public void SerializeRoundTripsThroughPlayerPrefs ()
	{
		World.New ();
		// The list keeps its order through PlayerPrefs, and a key that was never saved reads back
		// as null.
		Serialize.Save ("scores", new List<int> { 3, 1, 2 });
		Assert.Equal (new List<int> { 3, 1, 2 }, Serialize.Load<List<int>> ("scores"));
		Assert.Null (Serialize.Load<List<int>> ("missing"));
	}

	[Fact]
	public void ScreenPlacementPutsObjectsAtTheNineAnchors ()
	{
		World.New ();
		Transform target = new GameObject ("Target").transform;
		target.position = new Vector3 (1, 2, 5);
		// With a 640 x 1136 screen and an offset of (10, 20), the offset points inward: left x =
		// 10, right 640 - 10 = 630, middle 320 + 10 = 330; upper y = 1136 - 20 = 1116, middle 568
		// - 20 = 548, lower y = 20.
		var expected = new Dictionary<ScreenPosition, Vector2> {
			{ ScreenPosition.UpperLeft, new Vector2 (10, 1116) }, { ScreenPosition.UpperMiddle, new Vector2 (330, 1116) }, { ScreenPosition.UpperRight, new Vector2 (630, 1116) },
			{ ScreenPosition.Left, new Vector2 (10, 548) }, { ScreenPosition.Middle, new Vector2 (330, 548) }, { ScreenPosition.Right, new Vector2 (630, 548) },
			{ ScreenPosition.LowerLeft, new Vector2 (10, 20) }, { ScreenPosition.LowerMiddle, new Vector2 (330, 20) }, { ScreenPosition.LowerRight, new Vector2 (630, 20) },
		};
		foreach (var anchor in expected) {
			target.ScreenPlacement (anchor.Key, new Vector2 (10, 20));
			// Placement moves only x and y, so z stays at 5.
			Assert.Equal (new Vector3 (anchor.Value.x, anchor.Value.y, 5).ToString (), target.position.ToString ());
		}
		// Without an offset the point is the exact screen corner, (640, 1136).
		target.gameObject.ScreenPlacement (ScreenPosition.UpperRight);
		Assert.Equal (new Vector3 (640, 1136, 5).ToString (), target.position.ToString ());

		Camera other = Live<Camera> ("Other Camera");
		other.transform.position = new Vector3 (0, 0, -10);
		// Another camera centred on the origin puts the lower-left corner at (-320, -568).
		target.ScreenPlacement (ScreenPosition.LowerLeft, other);
		Assert.Equal (new Vector3 (-320, -568, 5).ToString (), target.position.ToString ());
	}

	[Fact]
	public void XScaleModifayerFitsTheScreenWidthShare ()
	{
		World.New ();
		XScaleModifayer plain = Live<XScaleModifayer> (), downOnly = Live<XScaleModifayer> (), startOnly = Live<XScaleModifayer> ();
		downOnly.scaleDownOnly = true;
		startOnly.calulateStartOnly = true;
		foreach (XScaleModifayer modifier in new[] { plain, downOnly, startOnly }) {
			modifier.gameObject.AddComponent<SpriteRenderer> ().size = new Vector2 (32, 32);
		}
		Engine.Step ();
		// For a sprite 32 wide the scale works out to 2, so the fitted width is 64 here;
		// scaleDownOnly keeps 1 rather than growing.
		Assert.Equal (new[] { 2f, 1f, 2f }, new[] { plain, downOnly, startOnly }.Select (m => m.transform.localScale.x));

		foreach (XScaleModifayer modifier in new[] { plain, startOnly }) {
			modifier.GetComponent<SpriteRenderer> ().size = new Vector2 (16, 16);
		}
		downOnly.GetComponent<SpriteRenderer> ().size = new Vector2 (128, 128);
		Engine.Step ();
		// A width of 16 gives 64 / 16 = 4 and a width of 128 gives 0.5; calulateStartOnly keeps
		// its first value of 2.
		Assert.Equal (new[] { 4f, 0.5f, 2f }, new[] { plain, downOnly, startOnly }.Select (m => m.transform.localScale.x));
	}

	[Fact]
	public void SortingLayerSetterAndFpsChangerApplyTheirSettingsAtStart ()
	{
		// The frame rate is cleared first so that the 60 read after World.New comes from the
		// game's own start.
		Application.targetFrameRate = 0;
		World.New ();
		Assert.Equal (60, Application.targetFrameRate);

		SortingLayerSetter setter = Live<SortingLayerSetter> ();
		SpriteRenderer renderer = setter.gameObject.AddComponent<SpriteRenderer> ();
		// The name and order are private fields, so reflection sets them before the first frame,
		// when Start reads them.
		typeof(SortingLayerSetter).GetField ("_sortingLayerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (setter, "Dialog");
		typeof(SortingLayerSetter).GetField ("_sortingOrder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (setter, 7);
		Engine.Step ();
		Assert.Equal ("Dialog", renderer.sortingLayerName);
		Assert.Equal (7, renderer.sortingOrder);
	}

	[Fact]
	public void FadeoutFadesSpritesAndTextsAndCanRemoveItself ()
	{
		World.New ();
		Fadeout stays = Live<Fadeout> (), goes = Live<Fadeout> ();
		goes.destroyWhenEnd = true;
		foreach (Fadeout fade in new[] { stays, goes }) {
			fade.gameObject.AddComponent<SpriteRenderer> ();
			new GameObject ("Label").AddComponent<Text> ().transform.parent = fade.transform;
		}
		for (int frame = 0; frame < 25; frame++) {
			Engine.Step ();
		}
		// Halfway through the fade, sprite and child text alpha are both 0.5 after 25 frames, to
		// two decimal places.
		Assert.Equal (0.5f, stays.GetComponent<SpriteRenderer> ().color.a, 2);
		Assert.Equal (0.5f, stays.GetComponentsInChildren<Text> () [0].color.a, 2);
		for (int frame = 0; frame < 30; frame++) {
			Engine.Step ();
		}
		Assert.True (stays.GetComponent<SpriteRenderer> ().color.a <= 0f);
		Assert.True (stays);
		// After the fade ends, the object with destroyWhenEnd is gone and the other stays, fully
		// transparent.
		Assert.False (goes);
	}

	[Fact]
	public void SelfDestroyAndSingleInstanceRemoveObjects ()
	{
		World.New ();
		SelfDestroy self = Live<SelfDestroy> ();
		self.DestroySelf ();
		SingleInstance first = Live<SingleInstance> ("Keeper");
		// DestroySelf takes effect at the end of the frame, so the object is checked only after a
		// step.
		Engine.Step ();
		Assert.False (self);
		SingleInstance second = Live<SingleInstance> ("Keeper");
		Application.LoadLevel ("GameScene");
		Engine.RunUntilIdle ();
		Assert.True (first);
		// Across the scene load, the first SingleInstance named Keeper survives and the later one
		// with the same name is removed.
		Assert.False (second);
		// The scene load leaves exactly one object named Static.
		Assert.Single (UnityEngine.Object.FindObjectsOfType<GameObject> (), g => g.name == "Static");
	}

	[Fact]
	public void EffectButtonAndPlaySoundReactOnlyWhenTheyCan ()
	{
		World.New ();
		// Engine.Asset turns the object into a prefab for the buttons to spawn.
		GameObject effect = Engine.Asset (() => new GameObject ("Effect"));
		EffectButton[] buttons = { Live<EffectButton> ("Enabled"), Live<EffectButton> ("Disabled"), Live<EffectButton> ("NoButton") };
		foreach (EffectButton button in buttons) {
			button.buttonEffectPrefab = effect;
			button.gameObject.AddComponent<AudioSource> ();
			button.transform.position = new Vector3 (5, 6);
		}
		buttons [0].gameObject.AddComponent<Button> ();
		buttons [1].gameObject.AddComponent<Button> ().interactable = false;
		foreach (EffectButton button in buttons) {
			button.OnPointerDown (new UnityEngine.EventSystems.PointerEventData ());
		}
		// Only the button with an interactable Button plays its sound; a disabled Button or no
		// Button plays nothing.
		Assert.Equal (new[] { true, false, false }, buttons.Select (b => b.GetComponent<AudioSource> ().isPlaying));
		Assert.Equal (new Vector3 (5, 6).ToString (), GameObject.Find ("Effect(Clone)").transform.position.ToString ());
		// Only one effect was spawned, at the button's position.
		Assert.Single (UnityEngine.Object.FindObjectsOfType<GameObject> (), g => g.name == "Effect(Clone)");

		PlaySound sound = Live<PlaySound> ();
		// A call with no AudioSource yet does not throw; once a source is added, the same call
		// plays it.
		sound.SoundPlay ();
		AudioSource source = sound.gameObject.AddComponent<AudioSource> ();
		sound.SoundPlay ();
		Assert.True (source.isPlaying);
	}

	[Fact]
	public void IgnoreTouchRejectsEveryRaycast ()
	{
		// IsRaycastLocationValid returns false here, so touches pass through the object.
		Assert.False (new GameObject ("Blocker").AddComponent<IgnoreTouch> ().IsRaycastLocationValid (new Vector2 (1, 1), null));
	}

	[Fact]
	public void RandomRatePicksByWeight ()
	{
		UnityEngine.Random.InitState (3);
		int[] picks = Enumerable.Range (0, 2000).Select (i => RandomRate.Get (new[] { 1f, 3f })).ToArray ();
		// With weights 1 and 3, index 1 should be picked about 3 / 4 of 2000 times, so near 1500.
		Assert.InRange (picks.Count (p => p == 1), 1400, 1600);
		// Zero weights are never picked, so only index 2 can come out.
		Assert.All (Enumerable.Range (0, 50), i => Assert.Equal (2, RandomRate.Get (new[] { 0f, 0f, 5f })));
		Assert.Equal (0, RandomRate.Get (new float[0]));
		// An empty array and an all-zero array both give index 0.
		Assert.Equal (0, RandomRate.Get (new[] { 0f, 0f }));
	}
}
