/*
 * Shows one sprite chosen by a color index, and shows or hides it by switching the renderer color
 * between white and clear.
 */
using UnityEngine;

public class PanelBig : MonoBehaviour {
	public Sprite[] typeSprites;

	public SpriteRenderer panelBigSprite;

	public void Layout(int color) {
		panelBigSprite.sprite = typeSprites[color];
	}

	public bool visible {
		get { return panelBigSprite.color.a == 1.0f; }
		set { panelBigSprite.color = value ? Color.white : Color.clear; }
	}
}
