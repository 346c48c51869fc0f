using UnityEngine;

/// <summary>
/// Only holds a PanelOne reference assigned in the inspector.
/// </summary>
public class ErasePanel : MonoBehaviour
{
	public PanelOne panelOne;


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
