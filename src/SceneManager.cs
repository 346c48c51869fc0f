/*
 * On Awake it adds the "Static" scene, unless an object named "Static" already exists.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	void Awake () {
		if (GameObject.Find ("Static") == null) {
			Application.LoadLevelAdditive ("Static");
		}
	}

	public void WillDialogClose(Dialog dialog) {
	}
}
