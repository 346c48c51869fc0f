/*
 * Restarts play: inside GameScene it first asks for confirmation, then resets the game data, fades
 * back into GameScene and shows an interstitial ad; from any other scene it loads GameScene
 * directly.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour {

	public void OnPushRestartButton() {
		if (Application.loadedLevelName == "GameScene") {
			MessageDialog.Show ("ゲームリスタート", "ゲームリスタートすると現在のゲームのデータは保存されません。よろしいですか", "はい", "キャンセル", (success) => {
				if (success) {
					SingletonMonoBehaviour<GameData>.Instance.Restart();
					FadeManager.Instance.LoadLevel ("GameScene", 0.3f);
					AdfurikunUtility.instance.showIntersAd(null , 0 );
				}
			});
		}
		else {
			FadeManager.Instance.LoadLevel ("GameScene", 0.3f);
		}
	}
}
