using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Runs the game-over screen. It dips the BGM to play this object's jingle and highlights the
/// newest score in recordRow. It may show a review prompt, then shows an interstitial ad 2 s later.
/// It expects recordDatas to be filled in already, because it reads Length without a null check.
/// The restart button resets the save and reloads GameScene.
/// </summary>
public class GameoverManager : MonoBehaviour
{
	public RecordRow recordRow;

	public IEnumerator Start ()
	{
		StartCoroutine (FadeInAndOutBGM ());

		recordRow.IsRowWhite = true;

		for (int i = 0; i < SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas.Length; i++) {
			// The newest record is the one whose id equals the count minus one, wherever the score
			// sort has placed it.
			if (SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas [i].id == SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas.Length - 1) {
				recordRow.Row = i;
			}
		}


		recordRow.gameObject.GetComponent<Button> ().interactable = false;

		// The review prompt only appears once more than 5 scores have been recorded.
		if (SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas.Length > 5) {
			OsAdapter.showReviewAlert ("Game Review", "ゲームを遊んでくれてありがとう！要望・感想をぜひレビューに書き込んで下さい！", "レビューする", "しない", "今日はしない", (bool success) => {
				if (success) {
					MessageToast.Show("レビューありがとう！", 3f, 0.3f, 0.3f);
				}
			});
			
		}

		yield return new WaitForSeconds (2f);
		AdfurikunUtility.instance.showIntersAd (null, 0);

	}

	IEnumerator FadeInAndOutBGM ()
	{
		// When the BGM preference is 0 (the default is 1), the mixer is left untouched and the
		// jingle is not played.
		if (PlayerPrefs.GetInt ("BGM", 1) == 0) {
			yield break;
		}

		AudioMixer audioMixer = Resources.Load<AudioMixer> ("Sounds/Sound");


		// Over ten steps of 0.05 s, BGMVolume goes 0, -8, …, -72.
		for (int i = 0; i < 10; i++) {
			audioMixer.SetFloat ("BGMVolume", 0 - i * 8);
			yield return new WaitForSeconds (0.05f);
		}


		GetComponent<AudioSource> ().Play ();


		yield return new WaitForSeconds (4f);

		for (int i = 0; i < 10; i++) {
			// After the 4 s jingle wait, the volume comes back up as -80, -72, …, -8. The line
			// after the loop restores it to exactly 0.
			audioMixer.SetFloat ("BGMVolume", -80 + i * 8);
			yield return new WaitForSeconds (0.05f);
		}

		audioMixer.SetFloat ("BGMVolume", 0);
	}



	public void OnPushRestartButton ()
	{
		SingletonMonoBehaviour<GameData>.Instance.Restart ();
		FadeManager.Instance.LoadLevel ("GameScene", 0.3f);

	}
}
