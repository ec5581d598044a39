/*
 * Test driver that hooks two logging callbacks into the LibraryController and then builds it from
 * an empty list, so no pages are created and both navigation buttons end disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LibraryTester : MonoBehaviour
{

	public LibraryController LibraryController;

	// Use this for initialization
	void Start()
	{
		// Set before AddLibraries, because each entry captures the callbacks when it is built.
		LibraryController.ClickLibraryCallback = new LibraryItemClickHandler(SampleClickCallback);
		LibraryController.DeleteLibraryCallback = new DeleteLibraryClickHandler(SampleDeleteCallback);
		List<LibraryItemData> libraryDatas = new List<LibraryItemData>();

		LibraryController.AddLibraries(libraryDatas);
	}

	public void SampleClickCallback(int id)
	{
		Debug.Log("Library Selected: " + id);
	}

	public void SampleDeleteCallback(int id)
	{
		Debug.Log("Library Deleted: " + id);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
