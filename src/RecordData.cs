using System;

/// <summary>
/// One finished game: its final board, score and turn. The id rises with each record added.
/// </summary>
[Serializable]
public class RecordData {
	public int id;
	public int score;
	public int turn;
	public int[] panelIds;
}
