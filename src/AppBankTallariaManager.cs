using UnityEngine;

/// <summary>
/// Hands the app id set in the inspector to the native side at start.
/// </summary>
public class AppBankTallariaManager : MonoBehaviour
{
	public string appBankTallariaAppId;

	void Start ()
	{
		OsAdapter.setAppBankTallariaAppId (appBankTallariaAppId);
	}

	void Update ()
	{
	
	}
}
