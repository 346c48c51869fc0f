// Stand-ins for two native plug-ins (devices, not rebuilt): the share sheet and the native
// message box. Each records and prints what it was asked; the share sheet also the size of the image
// file it would attach, read when it is asked.
using System.IO;

public static class SocialConnector
{
	public static void Share (string text, string url, string textureUrl)
	{
		string image = File.Exists (textureUrl) ? File.ReadAllBytes (textureUrl).Length + " bytes" : "no image";
		StandIns.Record (string.Format ("share {0} {1} {2} ({3})", text, url, textureUrl, image));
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
