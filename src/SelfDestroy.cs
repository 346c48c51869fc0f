/*
 * Destroys its own GameObject for callers that hold only this component.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	public void DestroySelf ()
	{
		Destroy (gameObject);
	}
}
