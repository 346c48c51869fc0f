/*
 * Build constants. BuildVersion always reports the Android version string, on every platform.
 */
using UnityEngine;

public static class ConstStringSettings
{
	public static string AplinkId = "YOUR_APLINK_ID";
	public static string iOSBuildVersion = "1.0";
    public static string AndroidBuildVersion = "1.0";
    public static int AndroidBuildVersionCode = 3;
    public static string BuildVersion
    {
        get { return AndroidBuildVersion; }
    }
}
