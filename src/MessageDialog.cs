using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no dialog. OnResult gets true for yes and false for no, then the dialog closes.
/// </summary>
public class MessageDialog : Dialog {
	public Text TitleLabel;
	public Text MessageLabel;
	public Text YesLabel;
	public Text NoLabel;
	public Image BackgroundImage;

	public System.Action<bool> OnResult;

	public static MessageDialog Show (string title, string message, string yes, string no, System.Action<bool> onResult) {
		GameObject dialogObject = Instantiate(Resources.Load<GameObject>("Prefabs/MessageDialog"));
		MessageDialog dialog = dialogObject.GetComponent<MessageDialog>();
		dialog.TitleLabel.text = title;
		dialog.MessageLabel.text = message;
		dialog.YesLabel.text = yes;
		dialog.NoLabel.text = no;
		dialog.OnResult = onResult;
		return dialog;
	}

	public void OnPushYesButton () {
		Close(true);
	}

	public void OnPushNoButton () {
		Close(false);
	}

	void Close (bool result) {
		if (OnResult != null) {
			OnResult(result);
		}
		Destroy(gameObject);
	}
}
