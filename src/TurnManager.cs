using UnityEngine;
using UnityEngine.UI;

public class TurnManager : SingletonMonoBehaviour<TurnManager> {
	public Text turnLabel;
	private int turn;

	/// <summary>
	/// Every assignment rewrites the label as a plain number without separators.
	/// </summary>
	public int Turn {
		get {
			return turn;
		}
		set {
			turn = value;
			turnLabel.text = string.Format("{0}" ,value);
		}
	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
