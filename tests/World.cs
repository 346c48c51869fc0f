using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a reset world and its own save folder, and loads the game as the start does.</summary>
static class World
{
	public const int Red = 0, Blue = 32, Green = 64, Yellow = 96, Treasure = 110002;

	public static void New (int seed = 1)
	{
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "tile-merge-tests", Guid.NewGuid ().ToString ());
		Reload (seed);
	}

	/// <summary>Starts the game again on the same save folder.</summary>
	public static void Reload (int seed = 1)
	{
		Engine.Reset ();
		UnityEngine.Random.InitState (seed);
		StandIns.Calls.Clear ();
		Game.Start ();
	}

	public static PanelManager Panels { get { return SingletonMonoBehaviour<PanelManager>.Instance; } }
	public static SaveData Save { get { return SingletonMonoBehaviour<GameData>.Instance.saveData; } }
	public static int Eggs { get { return SingletonMonoBehaviour<EraserManager>.Instance.Eraser; } }
	public static int Turn { get { return SingletonMonoBehaviour<TurnManager>.Instance.Turn; } }
	public static PanelOne Cell (int index) { return Panels.panelOneBase.transform.GetChild (index).GetComponent<PanelOne> (); }
	public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	/// <summary>Colour (x + 2y) % 4 in every cell: no two neighbours share a colour.</summary>
	public static int[] Checkerboard ()
	{
		return Enumerable.Range (0, 25).Select (i => (i % 5 + 2 * (i / 5)) % 4 * 32).ToArray ();
	}

	/// <summary>Treasures (which never group) everywhere but the given cells.</summary>
	public static int[] Treasures (params int[] cellAndId)
	{
		int[] ids = Enumerable.Repeat (Treasure, 25).ToArray ();
		for (int i = 0; i < cellAndId.Length; i += 2) {
			ids [cellAndId [i]] = cellAndId [i + 1];
		}
		return ids;
	}

	public static void Lay (int[] ids, int eggs = 2)
	{
		ids.CopyTo (Panels.panelIds, 0);
		SingletonMonoBehaviour<EraserManager>.Instance.Eraser = eggs;
		Panels.Layout ();
	}

	public static bool Called (string call) { return StandIns.Calls.Any (c => c.StartsWith (call)); }

	/// <summary>The id that OsAdapter's next request of a kind will carry (its private counter).</summary>
	public static int NextId (string counter)
	{
		return (int)typeof(OsAdapter).GetField (counter, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue (null);
	}
}
