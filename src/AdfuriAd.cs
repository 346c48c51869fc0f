/*
 * Places an ad over the screen spot where this object's position appears, then hides the object's
 * own mesh so only the ad shows. Start converts the world position to screen pixels, centres a box
 * of the ad type's size scaled by the utility's density on that point, and registers it with
 * AdfurikunUtility. The returned index is kept in adIndex, and Show, Hide and OnDestroy pass it
 * back to show or hide the same ad.
 */
using UnityEngine;

public class AdfuriAd : MonoBehaviour
{
	public AdType		adType;
	public string		appIdIOS;
	public string		appIdAndroid;

	private bool		isInitialized;
	/// <summary>
	/// Stays -1 until Start registers an ad, and Show and Hide do nothing while it is -1.
	/// </summary>
	private int			adIndex = -1;

	public enum AdType
	{
		Banner,
		Icon1,
		Icon2,
		Icon3,
		Icon4,
		SquareSmall,
		SquareBig,
		Rectangle,
		HalfBanner,
	}

	void Start()
	{
		if (isInitialized)
			return;

		isInitialized = true;
		string appId = GetAppId();
		// With no app id, no ad is added, adIndex stays -1 and the mesh stays visible.
		if (appId == null || appId.Length == 0) return;

		Vector2 posInScreen = Camera.main.WorldToScreenPoint(transform.position);
		// Screen y counts up from the bottom, so it is flipped here to count down from the top.
		posInScreen.y = Screen.height - posInScreen.y;
		Vector2 pixelSize = GetAdSize(adType);
		float density = AdfurikunUtility.instance.density;
		// For a Banner at density 2, the box is 640x100, so its corner sits 320 left and 50 up
		// from the object's screen point.
		Vector2 pos = new Vector2(posInScreen.x - (pixelSize.x * density) / 2f, posInScreen.y - (pixelSize.y * density) / 2f);
		Vector2 size = new Vector2(pixelSize.x * density, pixelSize.y * density);
		adIndex = AdfurikunUtility.instance.addCustomSizeAd(appId, pos.x, pos.y, size.x, size.y,
															AdfurikunBannerAd.AndroidTransition.Scrolling, true);
		
		HideRenderer();
	}

	void OnDestroy()
	{
		Hide();
	}

	private void HideRenderer()
	{
		MeshRenderer mr = GetComponent<MeshRenderer>();
		if (mr == null) return;

		mr.enabled = false;
	}

	public void Show()
	{
		if (adIndex == -1)		return;
		AdfurikunUtility.instance.showCustomSizeAd(adIndex);
	}

	public void Hide()
	{
		if (adIndex == -1)		return;
		AdfurikunUtility.instance.hideCustomSizeAd(adIndex);
	}

	private string GetAppId()
	{
		return appIdAndroid;
	}

	private static Vector2 GetAdSize(AdType adType_)
	{
		switch (adType_)
		{
		case AdType.Banner:			return new Vector2(320f, 50f);
		case AdType.Icon1:			return new Vector2(73f,  75f);
		case AdType.Icon2:			return new Vector2(150f, 75f);
		case AdType.Icon3:			return new Vector2(225f, 75f);
		case AdType.Icon4:			return new Vector2(320f, 75f);
		case AdType.SquareSmall:	return new Vector2(200f, 200f);
		case AdType.SquareBig:		return new Vector2(250f, 250f);
		case AdType.Rectangle:		return new Vector2(300f, 250f);
		case AdType.HalfBanner:		return new Vector2(160f, 50f);
		// An unlisted type gives a zero-size box at the object's point.
		default:					return Vector2.zero;
		}
	}
}
