using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using System.IO;

using System;

/// <summary>
/// Keeps the XML save file at persistentDataPath/savedata in sync with the live managers. Awake
/// loads the file, or starts a fresh SaveData when there is none. Save copies panels, turn and
/// eraser from PanelManager, TurnManager and EraserManager, then overwrites the file, so those
/// singletons must exist whenever it runs. AddCurrentScore, AddChara and Restart each change
/// saveData and then call Save.
/// </summary>
public class GameData : SingletonMonoBehaviour<GameData> {
	public SaveData saveData;

	void Awake ()
	{
		Load ();
	}

	public void Load ()
	{
		string path = Application.persistentDataPath + "/savedata";

		if (!File.Exists (path)) {
			saveData = new SaveData ();
			return;
		}

		XmlSerializer xmlSerializer = new XmlSerializer (typeof(SaveData));

		using (FileStream fileStream = new FileStream(path, FileMode.Open)) {
			saveData = (SaveData)xmlSerializer.Deserialize (fileStream);
		}

	}

	public void Save ()
	{
		saveData.panelIds = SingletonMonoBehaviour<PanelManager>.Instance.panelIds;
		saveData.turn = SingletonMonoBehaviour<TurnManager>.Instance.Turn;
		saveData.eraser = SingletonMonoBehaviour<EraserManager>.Instance.Eraser;
		
		string path = Application.persistentDataPath + "/savedata";
		
		XmlSerializer xmlSerializer = new XmlSerializer (typeof(SaveData));
		// Create truncates any existing file, so each save fully replaces the previous one.
		using (FileStream fileStream = new FileStream(path, FileMode.Create)) {
			xmlSerializer.Serialize (fileStream, saveData);
		}
	}

	public void AddCurrentScore ()
	{

		RecordData newRecordData = new RecordData ();


		newRecordData.score = SingletonMonoBehaviour<PanelManager>.Instance.GetScore ();
		newRecordData.turn = SingletonMonoBehaviour<TurnManager>.Instance.Turn;
		newRecordData.panelIds = SingletonMonoBehaviour<PanelManager>.Instance.panelIds;

		// The id is the record count before the append. For example, with 3 records the new one
		// gets id 3 and the array grows to 4.
		newRecordData.id = saveData.recordDatas == null ? 0 : saveData.recordDatas.Length;


		if (saveData.recordDatas == null) {
			saveData.recordDatas = new RecordData[1];
			saveData.recordDatas [0] = newRecordData;
		} else {
			Array.Resize (ref saveData.recordDatas, saveData.recordDatas.Length + 1);
			saveData.recordDatas [saveData.recordDatas.Length - 1] = newRecordData;
		}


		// The sort is by score, highest first, so an index gives the ranking while the id keeps
		// the insertion order. GameoverManager finds the newest record by looking for id == Length
		// - 1.
		Array.Sort (saveData.recordDatas, (RecordData a, RecordData b) => b.score.CompareTo (a.score));


		Save ();
	}


	public void AddChara (int charaId)
	{
		if (saveData.charaNums == null) {
			// The array is created lazily with 35 zeroed slots, so charaId must be in 0–34.
			saveData.charaNums = new int[35];
			for (int i = 0; i < saveData.charaNums.Length; i++) {
				saveData.charaNums [i] = 0;
			}
		}
		
		saveData.charaNums[charaId]++;

		Save ();
	}
	
	/// <summary>
	/// The saved copy and the live managers are reset together, with the eraser set back to 2, so
	/// the next Save does not write back the old values.
	/// </summary>
	public void Restart ()
	{
		saveData.panelIds = null;
		saveData.turn = 0;
		saveData.eraser = 2;
		
		SingletonMonoBehaviour<PanelManager>.Instance.panelIds = null;
		SingletonMonoBehaviour<TurnManager>.Instance.Turn = 0;
		SingletonMonoBehaviour<EraserManager>.Instance.Eraser = 2;
		
		Save ();
	}
	
}
