/*
 * Pages through books four at a time: AddBooks builds one holder per page and shows the first, and
 * OnClickRight and OnClickLeft hide the current page and show its neighbour. The two arrow buttons
 * stay enabled only where a move is possible. The shown page is the only interactable one, and it
 * is moved last among its siblings so it draws on top. FullReset destroys the pages so AddBooks
 * can run again, and singleton points at the most recently awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {
	public static MenuController singleton = null;
	RectTransform contentRectTransform;
	int currentpage;
	int numPages;
	public BookHolder bookHolderPrefab;
	List<BookHolder> pages;
	Button previousPageButton;
	Button nextPageButton;
	public ButtonClickHandler Callback;
	Animator animator;

	void Awake() {
		singleton = this;
		animator = GetComponent<Animator> ();
	}
	
	public void AddBooks(List<BookItemData> bookDatas) {
		previousPageButton = transform.Find ("PreviousPageButton").GetComponent<Button> ();
		nextPageButton = transform.Find ("NextPageButton").GetComponent<Button> ();
		pages = new List<BookHolder> ();
		previousPageButton.interactable = false;

		int numItemsLoaded = bookDatas.Count;
		// Example: 9 books give Ceil(2.25) = 3 pages; the third page takes only index 8 as its
		// top-left book and passes null for the other three slots.
		numPages = (int)(Mathf.Ceil(bookDatas.Count / 4f));

		for (int i = 0; i < numPages; i++) {
			BookHolder p = Instantiate (bookHolderPrefab);
			p.transform.SetParent (transform, false);

			BookItemData tl = null;
			BookItemData tr = null;
			BookItemData bl = null;
			BookItemData br = null;
			if (numItemsLoaded > 0) {
				tl = bookDatas [i * 4];
				numItemsLoaded--;
			}
			if (numItemsLoaded > 0) {
				tr = bookDatas [i * 4 + 1];
				numItemsLoaded--;
			}
			if (numItemsLoaded > 0) {
				bl = bookDatas [i * 4 + 2];
				numItemsLoaded--;
			}
			if (numItemsLoaded > 0) {
				br = bookDatas [i * 4 + 3];
				numItemsLoaded--;
			}

			// Callback must be set before this call, because each holder receives the delegate it
			// holds at this moment.
			p.AddBooks (tl, tr, bl, br, Callback);

			p.GetComponent<CanvasGroup> ().interactable = false;
			p.GetComponent<Animator> ().SetBool ("Visible", false);
			pages.Add (p);
		}
		if (pages.Count == 0) {
			nextPageButton.interactable = false;
		} else {
			pages [0].GetComponent<Animator> ().SetBool ("Visible", true);
			pages [0].GetComponent<CanvasGroup> ().interactable = true;
			pages [0].transform.SetAsLastSibling ();
			nextPageButton.interactable = pages.Count > 1;
		}
	}
	
	public void OnClickRight () {
		if (currentpage < numPages - 1) {
			previousPageButton.interactable = true;
			nextPageButton.interactable = true;

			BookHolder p = pages [currentpage];
			p.GetComponent<CanvasGroup> ().interactable = false;
			p.GetComponent<Animator> ().SetBool ("Visible", false);
			p = pages [++currentpage];
			p.GetComponent<CanvasGroup> ().interactable = true;
			p.GetComponent<Animator> ().SetBool ("Visible", true);
			p.transform.SetAsLastSibling ();
			if (currentpage == numPages - 1) {
				nextPageButton.interactable = false;
			}
		}
	}
	
	public void OnClickLeft() {
		if (currentpage > 0) {
			previousPageButton.interactable = true;
			nextPageButton.interactable = true;

			BookHolder p = pages [currentpage];
			p.GetComponent<CanvasGroup> ().interactable = false;
			p.GetComponent<Animator> ().SetBool ("Visible", false);
			p = pages [--currentpage];
			p.GetComponent<CanvasGroup> ().interactable = true;
			p.GetComponent<Animator> ().SetBool ("Visible", true);
			p.transform.SetAsLastSibling ();
			if (currentpage == 0) {
				previousPageButton.interactable = false;
			}
		}
	}

	void Update() {
	}

	public void Reset() {
		// A room with no books has no page to show.
		if (pages.Count == 0) return;
		// Shows the current page again and makes it interactable, without changing which page is
		// current.
		BookHolder p = pages [currentpage];
		p.GetComponent<CanvasGroup> ().interactable = true;
		p.GetComponent<Animator> ().SetBool ("Visible", true);
	}

	public void FullReset() {
		if (pages == null) return;
		foreach (BookHolder p in pages) {
			Destroy (p.gameObject);
		}
		pages.Clear ();
		numPages = 0;
		// currentpage goes back to 0 here because AddBooks does not reset it.
		currentpage = 0;
	}
}
