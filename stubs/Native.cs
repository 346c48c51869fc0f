// Stand-ins for two native plug-ins (devices, not rebuilt): the share sheet and the native
// message box. Each records and prints what it was asked.
public static class SocialConnector
{
	public static void Share (string text, string url, string textureUrl)
	{
		StandIns.Record (string.Format ("share {0} {1} {2}", text, url, textureUrl));
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create (string title, string message)
	{
		StandIns.Record (string.Format ("message {0}: {1}", title, message));
		return new AndroidMessage ();
	}
}
