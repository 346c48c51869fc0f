using UnityEngine;

/// <summary>
/// Only stores an app id set in the inspector.
/// </summary>
public class AppBankTallariaManager : MonoBehaviour
{
	public string appBankTallariaAppId;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
