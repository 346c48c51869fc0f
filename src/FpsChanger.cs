/*
 * Stores a frame rate and applies it as Unity's target rate.
 */
using UnityEngine;

public class FpsChanger : MonoBehaviour
{
	int frameRate = 60;

	public int FrameRate {
		set {
			frameRate = value;
			Application.targetFrameRate = frameRate;
		}
		get { return frameRate; }
	}

	void Start()
	{
		// Uses the setter so the initial 60 takes effect.
		FrameRate = frameRate;
	}

	void Update()
	{
	}
}
