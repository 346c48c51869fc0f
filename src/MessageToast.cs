using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message that fades in, stays for duration seconds, fades out and removes itself.
/// </summary>
public class MessageToast : MonoBehaviour {
	public Text MessageLabel;

	public float duration = 3.0f;
	public float fadeIn = 0.3f;
	public float fadeOut = 0.3f;

	public static MessageToast Show (string message, float duration, float fadeIn, float fadeOut) {
		GameObject toastObject = Instantiate(SingletonMonoBehaviour<ToastManager>.Instance.toastPrefab);
		MessageToast toast = toastObject.GetComponent<MessageToast>();
		toast.MessageLabel.text = message;
		toast.duration = duration;
		toast.fadeIn = fadeIn;
		toast.fadeOut = fadeOut;
		return toast;
	}

	IEnumerator Start () {
		for (float time = 0f; time < fadeIn; time += Time.deltaTime) {
			SetAlpha(time / fadeIn);
			yield return null;
		}
		SetAlpha(1f);

		yield return new WaitForSeconds(duration);

		for (float time = 0f; time < fadeOut; time += Time.deltaTime) {
			SetAlpha(1f - time / fadeOut);
			yield return null;
		}
		Destroy(gameObject);
	}

	void SetAlpha (float alpha) {
		foreach (Graphic graphic in GetComponentsInChildren<Graphic>()) {
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
