/*
 * Pairs a book's cover sprite with its saved fields; a null CoverImage makes BookItem show text
 * instead.
 */
using UnityEngine;

public class BookItemData : MonoBehaviour {
	public Sprite CoverImage;
	public BookItemSaveData SaveData = new BookItemSaveData();
}
