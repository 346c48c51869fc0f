/*
 * Draws one board cell: Layout picks the sprite by colour, shows a level label below 10, and sets
 * the character's id, face and the Animator's Full flag; taps are forwarded to PanelManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOne : MonoBehaviour {

	public Sprite[] typeSprites;
	public SpriteRenderer panelOneSprite;
	public Text levelLabel;

	public PanelManager panelManager;

	public Chara chara;

	public void Layout (int color, int level, bool isFullCombinePanel) {
		panelOneSprite.sprite = typeSprites[color];

		if (level < 10) {
			levelLabel.text = string.Format("Lv{0}", level);
		}
		else {
			levelLabel.text = string.Empty;
		}

		if (chara) {
			// CharaId is zero-based, one below the level.
			chara.CharaId = level - 1;
			if (isFullCombinePanel) {
				chara.Face = Chara.FaceType.Happy;
			}
			else {
				chara.Face = Chara.FaceType.Normal;
			}

			chara.GetComponent<Animator>().SetBool("Full", isFullCombinePanel);
		}
	}

	public void OnPushButton () {
		if (panelManager) {
			panelManager.OnPushPanelButton(this);
		}
	}

	public void StartCombine () {
		chara.GetComponent<Animator>().SetBool("Full", false);
	}

	/// <summary>
	/// Visibility lives in colour alpha: white sprite and black label when shown, clear when
	/// hidden; the getter reads the sprite's alpha.
	/// </summary>
	public bool visible {
		get {
			return panelOneSprite.color.a == 1f;
		}
		set {
			panelOneSprite.color = value ? Color.white : Color.clear;
			levelLabel.color = value ? Color.black : Color.clear;
		}
	}

	public void ChangeSortingLayer (string sortingLayerName) {
		Debug.Log("change");
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()) {
			Debug.Log("renderer");
			spriteRenderer.sortingLayerName = sortingLayerName;
		}
	}
}
