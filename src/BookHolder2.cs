/*
 * One page of the book grid. AddBooks instantiates one item per book into child panels named
 * "BookPanel0", "BookPanel1" and so on, and forwards their clicks to OnBookClickedHandler.
 * ResetBooks then marks each item selected or unselected against a list of IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BookHolder2 : MonoBehaviour {
	public BookItem2 bookPrefab;
	public BookClickHandler2 OnBookClickedHandler;
	private List<BookItem2> books;

	/// <summary>
	/// Maps book ID to its item; AddBooks fills it, but this class never reads it.
	/// </summary>
	private Dictionary<string, BookItem2> booksByID = new Dictionary<string, BookItem2>();

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clicks are dropped while no handler is set.
	/// </summary>
	void onBookClicked(string bookID){
		if(OnBookClickedHandler != null)
			OnBookClickedHandler(bookID);
	}

	/// <summary>
	/// Sets each item's Selected flag and animator "Visible" from whether its ID is in bookIDs;
	/// AddBooks must have run first, or books is null.
	/// </summary>
	public void ResetBooks(List<string> bookIDs){
		for(int i = 0; i < books.Count; i++){
			if(!bookIDs.Contains(books[i].GetBookID())){
				books[i].GetComponent<Animator>().SetBool("Visible", false);
				books[i].Selected = false;
			}else if(bookIDs.Contains(books[i].GetBookID())){
				books[i].GetComponent<Animator>().SetBool("Visible", true);
				books[i].Selected = true;
			}
		}
	}

	/// <summary>
	/// numBooks must not exceed bookDatas.Count or the number of BookPanel children.
	/// </summary>
	public void AddBooks(int numBooks, List<BookItemData> bookDatas){
		books = new List<BookItem2>();
		for(int i = 0;i < numBooks;i++){
			books.Add(Instantiate(bookPrefab));
			books[i].InitObjects();
			books[i].transform.SetParent(transform.Find("BookPanel" + i), false);
			books[i].setBookData(bookDatas[i]);
			books[i].AddCallback(new ButtonClickHandler(onBookClicked));
			booksByID[bookDatas[i].SaveData.BookID] = books[i];
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
