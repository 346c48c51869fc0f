/*
 * Base for scene singletons: Instance finds an active object of type T on first use and caches it;
 * if none exists it logs an error and returns null.
 */
using UnityEngine;

public class SingletonMonoBehaviour <T> : MonoBehaviour where T : MonoBehaviour  {
	
	private static T instance;
	
	public static T Instance {
		get {
			// Unity's null check also treats a destroyed object as null, so the lookup runs again
			// after the cached object is destroyed.
			if(instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				
				if (instance == null) {
					Debug.LogError(typeof(T) + "is nothing");
				}
				
			}
			
			return instance;
		}
	}
}
