using UnityEngine;
using System.Collections;
using System.IO;

public class CameraButton : MonoBehaviour {

	public void OnPushCameraButton()
	{
		var fileName = "screenshot.jpeg";
		var path = Application.persistentDataPath + "/" + fileName;
		// The share path must match this file name, since the capture is saved under
		// persistentDataPath. The capture is written at the end of the frame, so the last one is
		// deleted and the share waits until the new file is there.
		File.Delete(path);
		Application.CaptureScreenshot(fileName);
		StartCoroutine(ShareWhenSaved(path));
	}

	IEnumerator ShareWhenSaved(string path)
	{
		while (!File.Exists(path)) {
			yield return null;
		}
		SocialConnector.Share("お金を愛しすぎたアリス Now on play!", "http://share.example/d/app/s", path);
	}
}
