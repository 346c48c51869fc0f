using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Holds the player's eraser count and runs the eraser-use animation. Setting Eraser also writes
/// the number into eraserLabel, so that label must be assigned before any set, including
/// GameData.Restart. GameData reads Eraser when it saves. CutinChara asks GetRewardEraser how many
/// erasers a level grants.
/// </summary>
public class EraserManager : SingletonMonoBehaviour<EraserManager>
{
	public GameObject cutinPrefab;
	public GameObject eraserPrefab;
	public GameObject stickEffectPrefab;
	public Text eraserLabel;

	private int eraser = 0;

	public int Eraser {
		set {
			eraser = value;
			eraserLabel.text = string.Format ("{0}", value);
		}
		get {
			return eraser;
		}
	}


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// This must be started with StartCoroutine. The steps run in order: the cut-in shows for 2.5
	/// s, then the eraser appears over the target, then after 0.7 s the stick effect appears, and
	/// after another 0.6 s the face switches to Damage. That makes about 3.8 s in total. The eraser
	/// is removed at that point, and the stick effect 1 s later.
	/// </summary>
	public IEnumerator UseEraser (Transform parent, Chara chara)
	{
		GameObject cutinObject = Instantiate (cutinPrefab);

		yield return new WaitForSeconds (2.5f);
		Destroy (cutinObject);




		GameObject eraserObject = Instantiate (eraserPrefab);
		eraserObject.transform.position = parent.position;
		// Targets right of x = 320 get a mirrored eraser.
		if (eraserObject.transform.position.x > 320f) {
			eraserObject.transform.localScale = new Vector3 (-1f, 1f, 1f);
		}

		yield return new WaitForSeconds (0.7f);

		GameObject stickEffectObject = Instantiate (stickEffectPrefab);
		stickEffectObject.transform.parent = parent;
		// The effect is parented to the target, so it follows it and sits 60 units above its
		// origin.
		stickEffectObject.transform.localPosition = new Vector3 (0f, 60f);


		yield return new WaitForSeconds (0.6f);
		chara.Face = Chara.FaceType.Damage;


		Destroy (eraserObject);
		Destroy (stickEffectObject, 1f);
	}

	/// <summary>
	/// Levels 14–16 give 1, 17–19 give 2, 20–22 give 3, 23–25 give 4, and 26–32 give 5. Any other
	/// level gives 0.
	/// </summary>
	public int GetRewardEraser (int level)
	{
		switch (level) {
		case 14:
			return 1;
		case 15:
			return 1;
		case 16:
			return 1;
		case 17:
			return 2;
		case 18:
			return 2;
		case 19:
			return 2;
		case 20:
			return 3;
		case 21:
			return 3;
		case 22:
			return 3;
		case 23:
			return 4;
		case 24:
			return 4;
		case 25:
			return 4;
		case 26:
			return 5;
		case 27:
			return 5;
		case 28:
			return 5;
		case 29:
			return 5;
		case 30:
			return 5;
		case 31:
			return 5;
		case 32:
			return 5;
		}

		return 0;
	}
}
