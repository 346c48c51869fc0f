/*
 * Vertical connector between two cells: Layout picks a sprite by colour, and visibility is toggled
 * through the sprite's alpha.
 */
using UnityEngine;

public class PanelTall : MonoBehaviour {
	public Sprite[] typeSprites;
	public SpriteRenderer panelTallSprite;

	public void Layout (int color) {
		panelTallSprite.sprite = typeSprites[color];
	}

	public bool visible {
		get {
			return panelTallSprite.color.a == 1f;
		}
		set {
			panelTallSprite.color = value ? Color.white : Color.clear;
		}
	}
}
