/*
 * On Start it applies the serialized sorting layer and order to this object's Renderer, so the
 * object must have one.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour
{
	[SerializeField] private int _sortingOrder = 0;
	[SerializeField] private string _sortingLayerName = "Default";

	
	void Start ()
	{
		GetComponent<Renderer> ().sortingLayerName = _sortingLayerName;
		GetComponent<Renderer> ().sortingOrder = _sortingOrder;
	}
}
