/*
 * Holds a book's ID, title, author and cover path, each starting as an empty string, while
 * saveLocation starts null.
 */
using UnityEngine;

public class BookItemSaveData {

	public string CoverImagePath = string.Empty;
	public string BookID = string.Empty;
	public string Title = string.Empty;
	public string Author = string.Empty;

	public string saveLocation;

	public BookItemSaveData () {
		
	}

}
