// Record of what the plain stand-ins (ads, share sheet, native message box, native bridge) were
// asked: each call is kept here and logged; none of them answers with made-up data.
using System.Collections.Generic;

public static class StandIns
{
	public static readonly List<string> Calls = new List<string> ();

	public static void Record (string call)
	{
		Calls.Add (call);
		UnityEngine.Debug.Log ("[stand-in] " + call);
	}
}
