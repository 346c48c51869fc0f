/*
 * Keeps the first GameObject with a given name alive across scene loads. Later objects with the
 * same name destroy themselves in Awake.
 */
using UnityEngine;

public class SingleInstance : MonoBehaviour
{
	void Awake ()
	{
		foreach (GameObject gameObject in FindObjectsOfType<GameObject>()) {

			if (gameObject == this.gameObject)
				continue;

			if (gameObject.name == this.gameObject.name) {
				Destroy (this.gameObject);
				return;
			}
		}
		
		DontDestroyOnLoad (this.gameObject);
	}
}
