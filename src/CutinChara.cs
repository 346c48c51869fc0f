/*
 * Fills a cut-in popup for one character and closes it through its Animator. Setting CharaId is
 * the only way in. It loads six part sprites from CharaResourceManager, tints the pupil, and sets
 * three text labels. Every referenced Image and Text must be assigned in the inspector, or the
 * setter fails partway through.
 */
using UnityEngine;
using UnityEngine.UI;


public class CutinChara : MonoBehaviour {

	public Image BackImage;
	public Image FaceImage;
	public Image FrontImage;
	public Image PupilImage;
	public Image EyeImage;
	public Image MouthImage;
	public Text VoiceLabel;
	public Text LevelLabel;
	public Text EraserLabel;


	public int CharaId {
		set {
			BackImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage (value, CharaResourceManager.PartsType.CutinBack);
			FaceImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage (value, CharaResourceManager.PartsType.CutinFace);
            FrontImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(value, CharaResourceManager.PartsType.CutinFront);
            PupilImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(value, CharaResourceManager.PartsType.CutinPupil);
            EyeImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(value, CharaResourceManager.PartsType.CutinEye);
            MouthImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(value, CharaResourceManager.PartsType.CutinMouth);


			PupilImage.color = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetPupilColor (value);
			VoiceLabel.text = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetMakeVoice (value);
			// The level count is the id minus 8. For example, id 12 shows 4, and ids 8 and below
			// leave the label empty.
			if (value - 8 > 0) {
				LevelLabel.text = string.Format ("チョコケーキ\n         {0}個分", value - 8);
			} else {
				LevelLabel.text = string.Empty;
			}

			// The reward is looked up one level above the id, so id 13 asks for level 14 and gets
			// 1. Only ids 13–31 give a nonzero reward.
			if (SingletonMonoBehaviour<EraserManager>.Instance.GetRewardEraser (value + 1) > 0) {
				EraserLabel.text = string.Format ("EGG\n　　{0}本ゲット！", SingletonMonoBehaviour<EraserManager>.Instance.GetRewardEraser (value + 1));
			} else {
				EraserLabel.text = string.Empty;
			}
			
		}
	}

	public void OnPushCloseButton ()
	{
		// This only fires the trigger. Any closing or removal is left to the Animator's states.
		GetComponent<Animator> ().SetTrigger ("Cotout");
	}
}
