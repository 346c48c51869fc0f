/*
 * Fills one row of the character book for the index given to Row. The row's panels take sprites
 * that cycle by index. Owned characters show their level, name and count, and unowned ones show a
 * black silhouette with "？？？". OnPushBookRow uses the stored index to spawn a cut-in and play the
 * voice, but only for owned characters.
 */
using UnityEngine;

public class BookRow : MonoBehaviour {
	public Chara chara;

	public UnityEngine.UI.Text LeftLabel;
	public UnityEngine.UI.Text RightLabel;

	public Sprite[] panelOneSprites;
	public Sprite[] panelWideSprites;

	public UnityEngine.UI.Image[] panelOneImages;
	public UnityEngine.UI.Image[] panelWideImages;

	public GameObject CutinCharaPrefab;
	public AudioSource VoiceAudio;

	private int row;
	public int Row {
		set {
			row = value;

			for (int i = 0; i < panelOneImages.Length; i++) {
				// The modulo cycles the sprites, so with 3 sprites row 4 uses sprite 1.
				panelOneImages [i].sprite = panelOneSprites [value % panelOneSprites.Length];
			}
			for (int i = 0; i < panelWideImages.Length; i++) {
				panelWideImages [i].sprite = panelWideSprites [value % panelWideSprites.Length];
			}

			// This is set before the tinting below, so Layout has already swapped the sprites that
			// then get blackened.
			chara.CharaId = value;

			// Value indexes charaNums directly, so it must lie within that array.
			if(SingletonMonoBehaviour<GameData>.Instance.saveData.charaNums[value] > 0)
			{
				RightLabel.text = string.Format("累計数\n{0}匹", SingletonMonoBehaviour<GameData>.Instance.saveData.charaNums[value]);
				// Level is index plus one, so row 0 shows Lv1.
				LeftLabel.text = string.Format("Lv{0}\n{1}", value + 1, SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaName(value));
			}
			else
			{
				RightLabel.text = string.Empty;
				LeftLabel.text = string.Format("Lv{0}\n？？？", value + 1);

				// Tinting every child sprite and image black leaves only the silhouette of the
				// locked character.
				foreach(SpriteRenderer image in chara.GetComponentsInChildren<SpriteRenderer>())
				{
					image.color = Color.black;
				}

				foreach(UnityEngine.UI.Image image in chara.GetComponentsInChildren<UnityEngine.UI.Image>())
				{
					image.color = Color.black;
				}
			}
		}
	}

	public void OnPushBookRow()
	{
		if(SingletonMonoBehaviour<GameData>.Instance.saveData.charaNums[row] > 0)
		{
			var obj = Instantiate(CutinCharaPrefab);
			var cutinChara = obj.GetComponent<CutinChara>();
			cutinChara.CharaId = row;

			VoiceAudio.clip = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetVoiceAudioClip(row);
			// The voice starts 0.2 seconds after the cut-in is spawned.
			VoiceAudio.PlayDelayed(0.2f);
		}
	}
}
