/*
 * Test component that loads three cover sprites from Resources and adds one BookItemData
 * component, but never passes anything to its BookController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookTester : MonoBehaviour {
	public BookController BookController;

	// Use this for initialization
	void Start () {
		List<BookItemData> bookDataList = new List<BookItemData>();
		Sprite draculaCover = Resources.Load<Sprite>("dracula");
		Sprite lesMisCover = Resources.Load<Sprite>("lesmis");
		Sprite gatsbyCover = Resources.Load<Sprite>("gatsby");
		BookItemData data1 = gameObject.AddComponent<BookItemData>();
	}
}
