/*
 * Scales the object uniformly so its measured width equals XMaxSize percent of the screen width.
 * This runs in Awake and, unless calulateStartOnly is set, again every FixedUpdate. With
 * scaleDownOnly set, narrower objects are left as they are.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour
{
	public bool scaleDownOnly;
	public bool calulateStartOnly;

	public float XMaxSize = 10;

	private void Awake()
	{
		Calculate();
	}

	private void FixedUpdate()
	{
		if(!calulateStartOnly)
		{
			Calculate();
		}
	}

	public void Calculate()
	{
		Rect target = PreviewScreenUtil.getObjectBounds(gameObject);
		float maximumSize = Screen.width / 100f * XMaxSize;
		if(target.width < maximumSize && scaleDownOnly)
		{
			return;
		}

		// On a 1080-wide screen with XMaxSize 10 the target is 108, so a width of 216 scales by
		// 0.5.
		float scaleTo = maximumSize / target.width;

		transform.localScale = transform.localScale *scaleTo;
	}

}
