using System;

/// <summary>
/// The save file's content, written and read as XML by GameData. A null panelIds means no game in
/// progress.
/// </summary>
[Serializable]
public class SaveData {
	public int[] panelIds;
	public int turn;
	public int eraser;
	public RecordData[] recordDatas;
	public int[] charaNums;
}
