/*
 * Builds the record list at start: one RecordRow per saved record, in array order, so each row's
 * index matches its record; a null array leaves the list empty.
 */
using UnityEngine;

public class RecordTable : MonoBehaviour {
	public GameObject RowContainer;
	public GameObject RecordRowPrefab;

	// Use this for initialization
	private void Start () {
		if (SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas != null) {
			for (int x = 0; x < SingletonMonoBehaviour<GameData>.Instance.saveData.recordDatas.Length; x++) {
				var recordRowObject = Instantiate (RecordRowPrefab);
				recordRowObject.GetComponent<RecordRow> ().Row = x;
				// Row is filled before the object joins the container.
				recordRowObject.transform.parent = RowContainer.transform;
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
