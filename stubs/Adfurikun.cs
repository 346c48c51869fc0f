// Stand-in for the ad network's Unity SDK (an ad service, not rebuilt): it records and prints each
// request; no ad is shown.
public class AdfurikunBannerAd
{
	public enum AndroidTransition
	{
		Scrolling,
	}
}

public class AdfurikunUtility
{
	static AdfurikunUtility utility;
	public static AdfurikunUtility instance { get { return utility ?? (utility = new AdfurikunUtility ()); } }

	/// <summary>The device's pixel density; the host may set another.</summary>
	public float density = 2f;
	int customSizeAdCount;

	public int addCustomSizeAd (string appId, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool visible)
	{
		StandIns.Record (string.Format ("ad addCustomSizeAd {0} {1} {2} {3} {4}", appId, x, y, width, height));
		return customSizeAdCount++;
	}

	public void showCustomSizeAd (int index) { StandIns.Record ("ad showCustomSizeAd " + index); }
	public void hideCustomSizeAd (int index) { StandIns.Record ("ad hideCustomSizeAd " + index); }
	public void showIntersAd (string appId, int index) { StandIns.Record ("ad showIntersAd " + index); }
}
