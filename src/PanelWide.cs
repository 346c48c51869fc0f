/*
 * Horizontal connector between two cells: Layout picks a sprite by colour, and visibility is
 * toggled through the sprite's alpha.
 */
using UnityEngine;

public class PanelWide : MonoBehaviour {
	public Sprite[] typeSprites;
	public SpriteRenderer panelWideSprite;

	public void Layout (int color) {
		panelWideSprite.sprite = typeSprites[color];
	}

	public bool visible {
		get {
			return panelWideSprite.color.a == 1f;
		}
		set {
			panelWideSprite.color = value ? Color.white : Color.clear;
		}
	}
}
