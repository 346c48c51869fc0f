using UnityEngine;

public class Dialog : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Falls back to GameScene when no "Main Camera" object is present.
		if (GameObject.Find ("Main Camera") == null) {
			Application.LoadLevel ("GameScene");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	public void WillClose ()
	{
		FindObjectOfType<SceneManager> ().WillDialogClose (this);
	}
}
