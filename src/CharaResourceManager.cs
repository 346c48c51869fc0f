/*
 * Loads character sprites, pupil tints and voice clips from Resources, and maps scores to ranks,
 * rank characters and rank titles. GetCharaImage turns a character id and a part into a Resources
 * path, loads the sprite, and caches it in a 32-by-part grid, so each slot is loaded from disk at
 * most once. The id methods clamp ids above 31 down to 31 but do not raise negative ids.
 * CutinChara reads this singleton to fill its cut-in images.
 */
using UnityEngine;

public class CharaResourceManager : SingletonMonoBehaviour<CharaResourceManager>
{
	public enum PartsType
	{
		Back,
		Face,
		Front,
		NormalEye,
		NormalPupil,
		NormalMouth,
		DamageEye,
		DamagePupil,
		DamageMouth,
		HappyEye,
		HappyMouth,
		CutinBack,
		CutinFace,
		CutinFront,
		CutinEye,
		CutinPupil,
		CutinMouth,
		/// <summary>
		/// Max is only the part count that sizes the second dimension of the cache. New parts must
		/// be added before it.
		/// </summary>
		Max,
	}

	/// <summary>
	/// The cache is indexed as [charaId, part] and is created on first use. Once a slot is filled,
	/// the file for it is never loaded again, and this also holds for the fallback sprite.
	/// </summary>
	private Sprite[,] charaImages;



	public Sprite GetCharaImage (int charaId, PartsType partsType)
	{
		// Only the upper end is clamped. An id of 40 reads slot 31, but a negative id would index
		// outside both the cache and the charas array.
		charaId = Mathf.Min(charaId, 31);

		if (charaImages == null) {
			charaImages = new Sprite[32, (int)PartsType.Max];
		}


		int partsTypeInt = (int)partsType;

		if (charaImages [charaId, partsTypeInt] != null) {
			return charaImages [charaId, partsTypeInt];
		}


		// Each index is a character id, and the part suffix is added below. For example, id 4 with
		// Face gives "Images/Charas/05-1". Ids 29, 30 and 31 all resolve to the "30" prefix.
		string[] charas = {
			"Images/Charas/01",
			"Images/Charas/02",
			"Images/Charas/03",
			"Images/Charas/04",
			"Images/Charas/05",
			"Images/Charas/06",
			"Images/Charas/07",
			"Images/Charas/08",
			"Images/Charas/09",
			"Images/Charas/10",
			"Images/Charas/11",
			"Images/Charas/12",
			"Images/Charas/13",
			"Images/Charas/14",
			"Images/Charas/15",
			"Images/Charas/16",
			"Images/Charas/17",
			"Images/Charas/18",
			"Images/Charas/19",
			"Images/Charas/20",
			"Images/Charas/21",
			"Images/Charas/22",
			"Images/Charas/23",
			"Images/Charas/24",
			"Images/Charas/25",
			"Images/Charas/26",
			"Images/Charas/27",
			"Images/Charas/28",
			"Images/Charas/29",
			"Images/Charas/30",
			"Images/Charas/30",
			"Images/Charas/30"
		};

		
		string fileName = string.Empty;


		switch (partsType) {
		case PartsType.Back:
			fileName = string.Format ("{0}-0", charas [charaId]);
			break;

		case PartsType.Face:
			fileName = string.Format ("{0}-1", charas [charaId]);
			break;

		case PartsType.Front:
			// Front, CutinBack and CutinFront only get a path for ids 9 and up. Lower ids keep the
			// empty name, which then goes through the fallback load below.
			if (charaId >= 9) {
				fileName = string.Format ("{0}-2", charas [charaId]);
			}
			break;

		case PartsType.NormalEye:
			fileName = "Images/Charas/chara_normal_eye";
			break;

		case PartsType.NormalPupil:
			fileName = "Images/Charas/chara_normal_pupil";
			break;

		case PartsType.NormalMouth:
			fileName = "Images/Charas/chara_normal_mouth";
			// Id 0 uses a fixed image for its normal mouth instead of the shared mouth sprite.
			// CutinMouth below makes the same exception.
			if (charaId == 0) {
				fileName = "Images/Charas/06-2";
			}
			break;



		case PartsType.CutinBack:

			if (charaId >= 9) {
				fileName = string.Format ("{0}-0", charas [charaId]);
				fileName = fileName.Replace ("/Charas/", "/CutinCharas/");
			}
			break;

		case PartsType.CutinFace:
			fileName = string.Format ("{0}-1", charas [charaId]);
			fileName = fileName.Replace ("/Charas/", "/CutinCharas/");
			break;

		case PartsType.CutinFront:
			if (charaId >= 9) {
				fileName = string.Format ("{0}-2", charas [charaId]);
			}
			// The swap runs even when the name was left empty for ids below 9, and in that case
			// the name stays empty.
			fileName = fileName.Replace ("/Charas/", "/CutinCharas/");
			break;

		case PartsType.CutinEye:
			fileName = "Images/CutinCharas/chara_normal_eye";
			break;

		case PartsType.CutinPupil:
			fileName = "Images/CutinCharas/chara_normal_pupil";
			break;

		case PartsType.CutinMouth:
			fileName = "Images/CutinCharas/chara_normal_mouth";
			if (charaId == 0) {
				fileName = "Images/CutinCharas/06-2";
			}
			break;



		case PartsType.DamageEye:
			fileName = "Images/Charas/chara_shock_eye";
			break;

		case PartsType.DamagePupil:
			fileName = "Images/Charas/chara_shock_pupil";
			break;

		case PartsType.DamageMouth:
			fileName = "Images/Charas/chara_shock_mouth";
			break;

		case PartsType.HappyEye:
			fileName = "Images/Charas/chara_happy_eye";
			break;

		case PartsType.HappyMouth:
			fileName = "Images/Charas/chara_happy_mouth";
			break;


		default:
			fileName = string.Empty;
			break;
		}


		// Missing files and empty names both end at the Images/trans sprite. That result is stored
		// in the cache like a real hit, so a failed path is not retried.
		charaImages [charaId, partsTypeInt] = Resources.Load<Sprite> (fileName);

		if (charaImages [charaId, partsTypeInt] == null) {
			charaImages [charaId, partsTypeInt] = Resources.Load<Sprite> ("Images/trans");
		}


		return charaImages [charaId, partsTypeInt];
	}


	/// <summary>
	/// This is a fixed tint per character id, written as RRGGBBAA hex. Ids above 31 use the tint
	/// for 31. Negative ids fall to the white default.
	/// </summary>
	public Color GetPupilColor (int charaId)
	{
		charaId = Mathf.Min(31, charaId);

		switch (charaId) {
		case 0:
			return GetColorWithHexString ("D56666FF");
		case 1:
			return GetColorWithHexString ("D56666FF");
		case 2:
			return GetColorWithHexString ("C6862EFF");
		case 3:
			return GetColorWithHexString ("7476E4FF");
		case 4:
			return GetColorWithHexString ("22943DFF");
		case 5:
			return GetColorWithHexString ("E54647FF");
		case 6:
			return GetColorWithHexString ("5AB675FF");
		case 7:
			return GetColorWithHexString ("FF222CFF");
		case 8:
			return GetColorWithHexString ("45C4E5FF");

		case 9:
			return GetColorWithHexString ("D56666FF");
		case 10:
			return GetColorWithHexString ("C6862EFF");
		case 11:
			return GetColorWithHexString ("7476E4FF");
		case 12:
			return GetColorWithHexString ("22943DFF");
		case 13:
			return GetColorWithHexString ("E54647FF");
		case 14:
			return GetColorWithHexString ("5AB675FF");
		case 15:
			return GetColorWithHexString ("FF222CFF");
		case 16:
			return GetColorWithHexString ("45C4E5FF");
		case 17:
			return GetColorWithHexString ("8D1311FF");
		case 18:
			return GetColorWithHexString ("43BE56FF");
		case 19:
			return GetColorWithHexString ("9E5642FF");
		case 20:
			return GetColorWithHexString ("9D69B4FF");
		case 21:
			return GetColorWithHexString ("4D9AC1FF");
		case 22:
			return GetColorWithHexString ("9C879CFF");
		case 23:
			return GetColorWithHexString ("6F6F8EFF");
		case 24:
			return GetColorWithHexString ("FDFD6DFF");

		case 25:
			return GetColorWithHexString ("FE0000FF");
		case 26:
			return GetColorWithHexString ("FE0000FF");
		case 27:
			return GetColorWithHexString ("E745B7FF");
		case 28:
			return GetColorWithHexString ("F31B42FF");
		case 29:
			return GetColorWithHexString ("3D1434FF");
		case 30:
			return GetColorWithHexString ("F6F0ADFF");
		case 31:
			return GetColorWithHexString ("46004AFF");
			
			
		default:
			return Color.white;
		}
	}

	public Color GetColorWithHexString (string hexString)
	{
		Color color;


		// If the string fails to parse, the method returns white rather than the zeroed color that
		// came out of the failed parse.
		if (Color.TryParseHexString (hexString, out color)) {
			return color;
		}


		return Color.white;
	}

	public string GetCharaName (int charaId)
	{
		return string.Empty;
	}

	public string GetMakeVoice (int charaId)
	{
		return string.Empty;
	}

	public AudioClip GetVoiceAudioClip (int charaId)
	{
		charaId = Mathf.Min(31, charaId);

		// The "00" format pads the id to two digits. For example, id 5 loads
		// "Sounds/Voices/chara05" and id 12 loads "chara12".
		return Resources.Load<AudioClip> (string.Format ("Sounds/Voices/chara{0:00}", charaId));
	}


	/// <summary>
	/// The rank is the index of the highest threshold the score reaches, searched from the top
	/// down. For example, 2,500,000 passes 1,000,000 but not 3,000,000, so it returns 3. Rank 9
	/// starts at 1,000,000,000.
	/// </summary>
	public int GetRank (int score)
	{
		int[] ranks = {
			0,
			10000,
			100000,
			1000000,
			3000000,
			10000000,
			30000000,
			100000000,
			300000000,
			1000000000
		};

		for (int i = ranks.Length - 1; i >= 0; i--) {

			if (score >= ranks [i]) {
				return i;
			}
		}

		// This line is reached only by negative scores, because threshold 0 catches every other
		// score.
		return 0;
	}

	public int GetRankCharaId (int rank)
	{
		// Ranks outside 0–9 return character 0, which is the same value as rank 1.
		switch (rank) {
		
		case 0:
			return 16;

		case 1:
			return 0;

		case 2:
			return 15;

		case 3:
			return 19;

		case 4:
			return 17;

		case 5:
			return 21;

		case 6:
			return 31;

		case 7:
			return 20;

		case 8:
			return 23;

		case 9:
			return 29;
		}

		return 0;
	}

	public string GetRankName (int rank)
	{
		// Each title holds a newline, so labels show it as two lines. Unknown ranks give an empty
		// string.
		switch (rank) {
		case 0:
			return "貧乏すぎた\nアリス";

		case 1:
			return "平民すぎた\nアリス";

		case 2:
			return "プチセレブすぎた\nアリス";

		case 3:
			return "成金すぎた\nアリス";

		case 4:
			return "ゴージャスすぎた\nアリス";

		case 5:
			return "富豪すぎた\nアリス";

		case 6:
			return "セレブすぎた\nアリス";

		case 7:
			return "大富豪すぎた\nアリス";

		case 8:
			return "裏社会のドンすぎた\nアリス";

		case 9:
			return "お金を愛しすぎた\nアリス";
		}

		return string.Empty;
	}
}
