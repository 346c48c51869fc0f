/*
 * On pointer down, it plays the object's AudioSource and spawns the effect prefab at its position,
 * unparented. Nothing happens when the Button is missing or not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EffectButton : MonoBehaviour, IPointerDownHandler
{
	public GameObject buttonEffectPrefab;

	public void OnPointerDown (PointerEventData eventData)
	{
		if (GetComponent<Button> () == null || !GetComponent<Button> ().interactable) {
			return;
		}

		if (GetComponent<AudioSource> ()) {
			GetComponent<AudioSource> ().Play ();
		}

		if (buttonEffectPrefab) {
			Instantiate (buttonEffectPrefab, transform.position, Quaternion.identity);
		}


	}
}
