// Replacement for the screen-fade manager that came with the project's engine assets (its source
// is not here): it fades out over the interval, loads the scene, and fades back in. The fade is
// kept in alpha; nothing is drawn.
using System.Collections;
using UnityEngine;

public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	public float alpha;

	public void LoadLevel (string scene, float interval)
	{
		StartCoroutine (Fade (scene, interval));
	}

	IEnumerator Fade (string scene, float interval)
	{
		for (float t = 0f; t < interval; t += Time.deltaTime) {
			alpha = t / interval;
			yield return null;
		}
		alpha = 1f;
		Application.LoadLevel (scene);
		for (float t = 0f; t < interval; t += Time.deltaTime) {
			yield return null;
			alpha = 1f - t / interval;
		}
		alpha = 0f;
	}
}
