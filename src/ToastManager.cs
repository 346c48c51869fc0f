/*
 * Scene singleton that exposes a toast prefab reference through the shared Instance lookup.
 */
using UnityEngine;

public class ToastManager : SingletonMonoBehaviour<ToastManager> {
	public GameObject toastPrefab;
}
