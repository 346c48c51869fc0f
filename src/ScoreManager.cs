/*
 * Scene singleton that keeps the score and copies every new value into its label with thousands
 * separators, so 1234567 shows as 1,234,567.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : SingletonMonoBehaviour<ScoreManager> {
	public Text scoreLabel;
	private int score;

	public int Score {
		get {
			return score;
		}
		set {
			score = value;
			scoreLabel.text = string.Format ("{0:#,###0}", value);
		}
	}
}
