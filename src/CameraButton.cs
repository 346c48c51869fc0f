using UnityEngine;

public class CameraButton : MonoBehaviour {

	public void OnPushCameraButton()
	{
		var fileName = "screenshot.jpeg";
		var path = Application.persistentDataPath + "/" + fileName;
		// The share path must match this file name, since the capture is saved under
		// persistentDataPath.
		Application.CaptureScreenshot(fileName);
		SocialConnector.Share("お金を愛しすぎたアリス Now on play!", "http://share.example/d/app/s", path);
	}
}
