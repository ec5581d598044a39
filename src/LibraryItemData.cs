/*
 * Plain data for one library entry, held as a component; LibraryID -1 and empty strings remain
 * until it is filled in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryItemData : MonoBehaviour {
	public string LibraryName = string.Empty;
	public int NumBooks = 0;
	public string ThemeName = string.Empty;
	public string RoomName = string.Empty;
	public int LibraryID = -1;
}
