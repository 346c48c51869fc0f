/*
 * Start builds 32 book rows from the prefab. It gives each row its index 0 to 31, in that order,
 * and then parents it under the container.
 */
using UnityEngine;

public class BookTable : MonoBehaviour {
	public GameObject RowContainer;
	public GameObject BookRowPrefab;

    const int CountNum = 32;

	void Start () 
	{
        for (var i = 0; i < CountNum; i++)
        {
            var obj = Instantiate(BookRowPrefab);
            obj.GetComponent<BookRow>().Row = i;
            obj.transform.SetParent(RowContainer.transform);
		}
	}

	void Update () {
	
	}
}
