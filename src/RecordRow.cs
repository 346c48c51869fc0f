/*
 * One list entry for a saved record: setting Row fills its labels, rank character and optional
 * tile sprites from that record, and pressing the row opens a Record overlay for the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordRow : MonoBehaviour {
	public Chara chara;
	public Text RecordLabel;
	public Text RankLabel;
	public Sprite[] panelOneSprites;
	public Sprite[] panelWideSprites;
	public Image[] panelOneImages;
	public Image[] panelWideImages;

	public GameObject RecordPrefab;

	private int row;
	public bool IsRowWhite;

	public int Row {
		set {
			row = value;
			if (!IsRowWhite) {
				for (int x = 0; x < panelOneImages.Length; x++) {
					// Sprite sets cycle by row number: with 3 sprites, row 4 uses sprite 1.
					panelOneImages [x].sprite = panelOneSprites [value % panelOneSprites.Length];
				}
				for (int x = 0; x < panelWideImages.Length; x++) {
					panelWideImages [x].sprite = panelWideSprites [value % panelWideSprites.Length];
				}
			}
			var recordData = SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas [value];
			// Argument 1 is the score, so a score of 12345 on turn 7 reads "Score:12,345" and then
			// "Turn: 7".
			RecordLabel.text = string.Format ("Score:{1:#,###0}\nTurn: {0}", recordData.turn, recordData.score);
			
			var rankId = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetRank (recordData.score);
			chara.CharaId = SingletonMonoBehaviour<CharaResourceManager>.Instance.GetRankCharaId (rankId);
			
			RankLabel.text = SingletonMonoBehaviour <CharaResourceManager>.Instance.GetRankName(rankId);
		}
	}

	public void OnPushRecordRow() {
		var recordObject = Instantiate(RecordPrefab);
		// row stays 0 until Row has been set.
		recordObject.GetComponent<Record>().RecordIndex = row;
	}
}
