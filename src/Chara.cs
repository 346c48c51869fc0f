/*
 * Draws a character from layered parts, each of which can be a UI Image, a SpriteRenderer, both or
 * neither. Layout fills whichever are assigned with sprites that CharaResourceManager looks up by
 * charaId and part type. Back, face and front parts are the same for every expression, while Face
 * picks the eye, pupil and mouth set. Setting CharaId or Face redraws only when the value actually
 * changes.
 */
using UnityEngine;

public class Chara : MonoBehaviour
{
    public SpriteRenderer BackSpriteRenderer;
    public SpriteRenderer FaceSpriteRenderer;
    public SpriteRenderer FrontSpriteRenderer;
    public SpriteRenderer EyeSpriteRenderer;
    public SpriteRenderer PupilSpriteRenderer;
    public SpriteRenderer MouthSpriteRenderer;

    public UnityEngine.UI.Image BackImage;
    public UnityEngine.UI.Image FaceImage;
    public UnityEngine.UI.Image FrontImage;
    public UnityEngine.UI.Image EyeImage;
    public UnityEngine.UI.Image PupilImage;
    public UnityEngine.UI.Image MouthImage;

	public AudioSource LevelupSound;

	public enum FaceType
	{
		Normal,
		Damage,
		Happy,
	}

	private FaceType face;
	/// <summary>
	/// Starting at -1 means the first assignment of any real id, 0 included, differs and triggers
	/// Layout. Face starts at Normal, so setting Face to Normal first does not redraw.
	/// </summary>
	private int charaId = -1;

    public int CharaId
    {
        get
        {
            return charaId;
        }
        set
        {
            // Assigning the same id again does nothing.
            if (charaId != value)
            {
                charaId = value;
                Layout();
			}
        }
    }

    public FaceType Face
    {
        get
        {
            return face;
        }
        set
        {
            if (face != value)
            {
                face = value;
                Layout();
			}
        }
    }

	/// <summary>
	/// Reads the current charaId and face, so calling it before any id is set asks the resource
	/// manager for id -1. Only sprites and the pupil tint are written here, so colours set on other
	/// parts from outside, such as the book's black silhouette, stay through a redraw.
	/// </summary>
	public void Layout()
	{
		// The Unity object test skips parts that were never assigned or have been destroyed.
		if (BackImage) // UI.Image
		{
			BackImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Back);
		}

		if (BackSpriteRenderer) // 3D
		{
			BackSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Back);
		}

		if (FaceImage) // UI.Image
		{
			FaceImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Face);
		}

		if (FaceSpriteRenderer) // 3D
		{
			FaceSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Face);
		}

		if (FrontImage) // UI.Image
		{
			FrontImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Front);
		}

		if (FrontSpriteRenderer) // 3D
		{
			FrontSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.Front);
		}

        // Only the eye, pupil and mouth depend on the expression. Each case sets both the UI and
        // the 3D version of every part that is assigned.
        switch (face)
        {
            case FaceType.Normal:
				if (EyeImage) // UI.Image
				{
					EyeImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalEye);
				}

				if (EyeSpriteRenderer) // 3D
				{
					EyeSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalEye);
				}

				if (PupilImage) // UI.Image
				{
					PupilImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalPupil);
				}

				if (PupilSpriteRenderer) // 3D
				{
					PupilSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalPupil);
				}

				if (MouthImage) // UI.Image
				{
					MouthImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalMouth);
				}

				if (MouthSpriteRenderer) // 3D
				{
					MouthSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.NormalMouth);
				}
				break;

            case FaceType.Damage:
				if (EyeImage) // UI.Image
				{
					EyeImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamageEye);
				}

				if (EyeSpriteRenderer) // 3D
				{
					EyeSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamageEye);
				}

				if (PupilImage) // UI.Image
				{
					PupilImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamagePupil);
				}

				if (PupilSpriteRenderer) // 3D
				{
					PupilSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamagePupil);
				}

				if (MouthImage) // UI.Image
				{
					MouthImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamageMouth);
				}

				if (MouthSpriteRenderer) // 3D
				{
					MouthSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.DamageMouth);
				}
				break;

            case FaceType.Happy:
				if (EyeImage) // UI.Image
				{
					EyeImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.HappyEye);
				}

				if (EyeSpriteRenderer) // 3D
				{
					EyeSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.HappyEye);
				}

				if (PupilImage) // UI.Image
				{
					// The happy face has no pupil, so its sprite is cleared, though the pupil tint
					// below is still applied.
					PupilImage.sprite = null;
				}

				if (PupilSpriteRenderer) // 3D
				{
					PupilSpriteRenderer.sprite = null;
				}

				if (MouthImage) // UI.Image
				{
					MouthImage.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.HappyMouth);
				}

				if (MouthSpriteRenderer) // 3D
				{
					MouthSpriteRenderer.sprite = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetCharaImage(charaId, CharaResourceManager.PartsType.HappyMouth);
				}
                break;
        }

		// The per-character pupil colour is applied after the switch, whatever the face.
		if (PupilImage) // UI.Image
		{
			PupilImage.color = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetPupilColor (charaId);
		}

		if (PupilSpriteRenderer) // 3D
		{
			PupilSpriteRenderer.color = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetPupilColor (charaId);
		}
    }

	public void PlayLevelupSe()
	{
		// LevelupSound must be assigned in the inspector for this to play.
		LevelupSound.Play ();
	}
}
