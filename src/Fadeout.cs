/*
 * Each frame it sets the alpha of every SpriteRenderer and Text on this object and its children to
 * the fraction of fadeTime still left. When time runs out and destroyWhenEnd is set, it destroys
 * the object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fadeout : MonoBehaviour
{
	public bool destroyWhenEnd = false;
	public float fadeTime = 1f;

	float currentRemainTime;

	// Use this for initialization
	void Start ()
	{
		currentRemainTime = fadeTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentRemainTime -= Time.deltaTime;


		if (currentRemainTime <= 0f && destroyWhenEnd) {
			Destroy (gameObject);
		} else {
			// For example, with fadeTime 1 and 0.25 s passed, alpha is 0.75.
			float alpha = currentRemainTime / fadeTime;

			foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>()) {
				Color color = renderer.color;

				color.a = alpha;

				renderer.color = color;
			}


			foreach (Text text in GetComponentsInChildren<Text>()) {
				Color color = text.color;

				color.a = alpha;
				
				text.color = color;
			}

		}
	}
}
