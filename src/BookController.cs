/*
 * Builds three paged grids of the same book list, with 18, 8 and 3 books per page, and lets the
 * user flip pages, switch between the three sizes and toggle which books are selected. AddBooks
 * must run first. It caches the navigation buttons, rebuilds every page from the given list and
 * shows the first big page, and the other public methods read the lists and counters it sets. Each
 * size keeps its own current page index, so switching back to a size returns to the page it was
 * left on. Selection lives in SelectedBookIDs and is redrawn on whichever page is shown through
 * ResetBooks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookController : MonoBehaviour {
	/// <summary>
	/// Current page index and page count for each size; AddBooks sets each count to the book count
	/// divided by that size's capacity, rounded up.
	/// </summary>
	private int currentSmallPage,
				currentMediumPage,
				currentBigPage,
				numSmallPages,
				numMediumPages,
				numBigPages;
	/// <summary>
	/// The size now on screen; the switch statements match only "small", "medium" and "big", and
	/// any other value would leave pageList null.
	/// </summary>
	private string pageType = "big";
	public BookHolder2 SmallBookHolderPrefab;
	public BookHolder2 MediumBookHolderPrefab;
	public BookHolder2 BigBookHolderPrefab;
	public Text m_errorText;

	/// <summary>
	/// Instantiated page objects for each size, all parented to this transform; AddBooks destroys
	/// and replaces them on every call.
	/// </summary>
	private List<BookHolder2> smallPages,
									 mediumPages,
									 bigPages;
	/// <summary>
	/// The page now on screen; selection changes are redrawn only on this page.
	/// </summary>
	private BookHolder2 currentPage;
	private Button previousPageButton;
	private Button nextPageButton;

	public GameObject nextMenuButton;

	/// <summary>
	/// Selected book IDs in the order they were picked; AddBooks replaces it with a new empty list.
	/// </summary>
	public List<string> SelectedBookIDs;
	private List<BookItemData> bookDataList;

	/// <summary>
	/// Records whether SelectAllBooks last selected everything, so its next call clears instead;
	/// onBookClicked does not update it.
	/// </summary>
	private bool m_allBooksSelected;

	/// <summary>
	/// The codes AddBooks shows after "Error: 0x"; None (0) means no error.
	/// </summary>
	public enum ErrorCodes {
		None,
		NotSet,
		LoadBooks
	}

	#region singleton

	/// <summary>
	/// Set in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static BookController singleton = null;

	#endregion

	public void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// Adds the ID if absent and removes it if present, then redraws the shown page so its marks
	/// match the new selection.
	/// </summary>
	private void onBookClicked(string bookID){
		if(SelectedBookIDs.Contains(bookID))
			SelectedBookIDs.Remove(bookID);
		else
			SelectedBookIDs.Add(bookID);
		currentPage.ResetBooks(SelectedBookIDs);
		nextMenuButton.SetActive(SelectedBookIDs.Count > 0);
	}

	/// <summary>
	/// Alternates between selecting every loaded book and selecting none, going by
	/// m_allBooksSelected rather than the current selection; clearing first keeps IDs from being
	/// added twice.
	/// </summary>
	public void SelectAllBooks(){
		  SelectedBookIDs.Clear();
        if (!m_allBooksSelected){
            for (int i = 0; i < bookDataList.Count; i++){
                SelectedBookIDs.Add(bookDataList[i].SaveData.BookID);
            }
           nextMenuButton.SetActive(true);
           m_allBooksSelected = true;
        }else{
            nextMenuButton.SetActive(false);
            m_allBooksSelected = false;
        }
        currentPage.ResetBooks(SelectedBookIDs);
	}

	/// <summary>
	/// Results follow selection order, not list order, and an ID shared by several entries adds
	/// each of them; the cost is the selection count times the list length.
	/// </summary>
	public List<BookItemData> GetSelectedBookItemData(){
		List<BookItemData> returnList = new List<BookItemData>(SelectedBookIDs.Count);
		foreach(string id in SelectedBookIDs){
			foreach(BookItemData data in bookDataList){
				if(data.SaveData.BookID == id)
					returnList.Add(data);
			}
		}
		return returnList;
	}

	/// <summary>
	/// Example: 20 books give ceil(20/18)=2 small pages, ceil(20/8)=3 medium pages and ceil(20/3)=7
	/// big pages, each holding consecutive slices of bookDatas.
	/// </summary>
	public void AddBooks(List<BookItemData> bookDatas, int bookErrorCode, string bookErrorString){
		bookDataList = bookDatas;
		previousPageButton = transform.Find("PreviousPageButton").GetComponent<Button>();
		nextPageButton = transform.Find("NextPageButton").GetComponent<Button>();

		SelectedBookIDs = new List<string>();
		// Destroys the pages of an earlier call; bigPages being non-null is taken to mean all
		// three lists were built.
		if (bigPages != null) smallPages.Concat(mediumPages).Concat(bigPages).ToList().ForEach(page => Destroy(page.gameObject));
		currentSmallPage = currentMediumPage = currentBigPage = 0;
  		smallPages = new List<BookHolder2>();
		mediumPages = new List<BookHolder2>();
		bigPages = new List<BookHolder2>();
		previousPageButton.interactable = false;
		// Dividing by a float lets Ceil round up; an empty list makes every count 0, so no page is
		// built.
		numSmallPages = (int)Mathf.Ceil(bookDatas.Count / 18.0f);
		numMediumPages = (int)Mathf.Ceil(bookDatas.Count / 8.0f);
		numBigPages = (int)Mathf.Ceil(bookDatas.Count / 3.0f);

		int index = 0;
		for(int i = 0; i < numSmallPages; i++){
			BookHolder2 pageToAdd = Instantiate(SmallBookHolderPrefab);
			pageToAdd.OnBookClickedHandler = new BookClickHandler2(onBookClicked);
			pageToAdd.transform.SetParent(transform, false);
			// The last page takes whatever remains: with 20 books the second small page starts at
			// index 18 and gets 20-18=2 books.
			int numToSend = 0;
			if(index + 18 > bookDatas.Count)
				numToSend = bookDatas.Count - (index);
			else
				numToSend = 18;
			List<BookItemData> bookDataToAdd = bookDatas.GetRange(index, numToSend);
			index += 18;
			pageToAdd.AddBooks(numToSend, bookDataToAdd);
			// Every page starts inactive, non-interactive and with its animator's "Visible" off;
			// only the first big page is turned on below.
			pageToAdd.gameObject.SetActive(false);
			pageToAdd.GetComponent<CanvasGroup>().interactable = false;
			pageToAdd.GetComponent<Animator>().SetBool("Visible", false);
			smallPages.Add(pageToAdd);
		}

		// Same slicing with 8 per page: 20 books give slices of 8, 8 and 4.
		index = 0;
		for(int i = 0; i < numMediumPages; i++){
			BookHolder2 pageToAdd = Instantiate(MediumBookHolderPrefab);
			pageToAdd.OnBookClickedHandler = new BookClickHandler2(onBookClicked);
			pageToAdd.transform.SetParent(transform, false);
			int numToSend = 0;
			if(index + 8 > bookDatas.Count)
				numToSend = bookDatas.Count - (index);
			else
				numToSend = 8;
			List<BookItemData> bookDataToAdd = bookDatas.GetRange(index, numToSend);
			index += 8;
			pageToAdd.AddBooks(numToSend, bookDataToAdd);
			pageToAdd.gameObject.SetActive(false);
			pageToAdd.GetComponent<CanvasGroup>().interactable = false;
			pageToAdd.GetComponent<Animator>().SetBool("Visible", false);
			mediumPages.Add(pageToAdd);
		}

		// Same slicing with 3 per page: 20 books give six slices of 3 and one of 2.
		index = 0;
		for(int i = 0; i < numBigPages; i++){
			BookHolder2 pageToAdd = Instantiate(BigBookHolderPrefab);
			pageToAdd.OnBookClickedHandler = new BookClickHandler2(onBookClicked);
			pageToAdd.transform.SetParent(transform, false);
			int numToSend = 0;
			if(index + 3 > bookDatas.Count)
				numToSend = bookDatas.Count - (index);
			else
				numToSend = 3;
			List<BookItemData> bookDataToAdd = bookDatas.GetRange(index, numToSend);
			index += 3;
			pageToAdd.AddBooks(numToSend, bookDataToAdd);
			pageToAdd.gameObject.SetActive(false);
			pageToAdd.GetComponent<CanvasGroup>().interactable = false;
			pageToAdd.GetComponent<Animator>().SetBool("Visible", false);
			bigPages.Add(pageToAdd);
		}

		// With no books both navigation buttons end disabled, since previous was already disabled
		// above.
		if(bigPages.Count == 0)
			nextPageButton.interactable = false;
		else{
			bigPages[0].gameObject.SetActive(true);
			bigPages[0].GetComponent<Animator>().SetBool("Visible", true);
			bigPages[0].GetComponent<CanvasGroup>().interactable = true;
			// Moving it last among its siblings draws it above the hidden pages.
			bigPages[0].transform.SetAsLastSibling();
			// Next is enabled only when a second big page exists; 3 books give one page, so it
			// stays disabled.
			nextPageButton.interactable = numBigPages > 1;
			currentPage = bigPages[0];
			// Resets the shown size to big so SwitchPageSize compares against the page actually on
			// screen after a reload.
			pageType = "big";
		}

		// An error code takes precedence over the empty-list message; the code is shown in hex.
		if (bookErrorCode != 0){
			m_errorText.gameObject.SetActive(true);
			m_errorText.text = "Error: 0x" + bookErrorCode.ToString("X") + " " + bookErrorString;
		}else{
            if (bookDataList.Count == 0){
                m_errorText.gameObject.SetActive(true);
                m_errorText.text = "No epub files found on device";
            } else{
                m_errorText.gameObject.SetActive(false);
            }
		}
	}

	public void SwitchToSmallBooks() {
		SwitchPageSize("small");
	}

	public void SwitchToMediumBooks() {
		SwitchPageSize("medium");
	}

	public void SwitchToBigBooks() {
		SwitchPageSize("big");
	}

	/// <summary>
	/// Hides the saved page of the current size and shows the saved page of the requested size.
	/// Both buttons are first enabled and then disabled at the list ends, so a size with a single
	/// page disables both.
	/// </summary>
	private void SwitchPageSize(string size){
		// With no books there is no page of any size to show.
		if(size == pageType || bookDataList.Count == 0)
			return;
		List<BookHolder2> pageList = null;
		int index = 0;
		switch(pageType)
		{
			case("small"):
				pageList = smallPages;
				index = currentSmallPage;
				break;
			case("medium"):
				pageList = mediumPages;
				index = currentMediumPage;
				break;
			case("big"):
				pageList = bigPages;
				index = currentBigPage;
				break;
		}
		previousPageButton.interactable = true;
		nextPageButton.interactable = true;
		// Uses the old size's saved index, since pageType still names the old size here.
		BookHolder2 page = pageList[index];
		page.gameObject.SetActive(false);
		page.GetComponent<CanvasGroup>().interactable = false;
		page.GetComponent<Animator>().SetBool("Visible", false);
		int numPages = 0;
		switch (size)
		{
			case ("small"):
				pageList = smallPages;
				index = currentSmallPage;
				numPages = numSmallPages;
				break;
			case ("medium"):
				pageList = mediumPages;
				index = currentMediumPage;
				numPages = numMediumPages;
				break;
			case ("big"):
				pageList = bigPages;
				index = currentBigPage;
				numPages = numBigPages;
				break;
		}
		page = pageList[index];
		page.gameObject.SetActive(true);
		page.GetComponent<CanvasGroup>().interactable = true;
		page.GetComponent<Animator>().SetBool("Visible", true);
		page.transform.SetAsLastSibling();
		if (index == numPages - 1)
		{
			nextPageButton.interactable = false;
		}
		if (index == 0)
		{
			previousPageButton.interactable = false;
		}
		currentPage = page;
		// Redraws the selection because it may have changed while this page was hidden.
		page.ResetBooks(SelectedBookIDs);
		// Updated last because both switches above need the old size.
		pageType = size;
	}

	/// <summary>
	/// Advances one page within the current size and writes the new index back to that size's
	/// counter; on the last page it does nothing.
	/// </summary>
	public void OnClickRight()
	{
		int index = 0;
		int numPages = 0;
		List<BookHolder2> pageList = null;
		switch (pageType)
		{
			case ("small"):
				pageList = smallPages;
				index = currentSmallPage;
				numPages = numSmallPages;
				break;
			case ("medium"):
				pageList = mediumPages;
				index = currentMediumPage;
				numPages = numMediumPages;
				break;
			case ("big"):
				pageList = bigPages;
				index = currentBigPage;
				numPages = numBigPages;
				break;
		}
		if (index < numPages - 1)
		{
			previousPageButton.interactable = true;
			nextPageButton.interactable = true;
			BookHolder2 page = pageList[index];
			page.gameObject.SetActive(false);
			page.GetComponent<CanvasGroup>().interactable = false;
			page.GetComponent<Animator>().SetBool("Visible", false);
			// Pre-increment moves index before the new page is fetched, so the index written back
			// below is the page now shown.
			page = pageList[++index];
			page.gameObject.SetActive(true);
			page.GetComponent<CanvasGroup>().interactable = true;
			page.GetComponent<Animator>().SetBool("Visible", true);
			page.transform.SetAsLastSibling();
			if (index == numPages - 1)
			{
				nextPageButton.interactable = false;
			}
			currentPage = page;
			page.ResetBooks(SelectedBookIDs);
			switch (pageType)
			{
				case ("small"):
					currentSmallPage = index;
					break;
				case ("medium"):
					currentMediumPage = index;
					break;
				case ("big"):
					currentBigPage = index;
					break;
			}
		}
	}

	/// <summary>
	/// Mirror of OnClickRight: steps back one page and does nothing on the first page.
	/// </summary>
	public void OnClickLeft()
	{
		int index = 0;
		int numPages = 0;
		List<BookHolder2> pageList = null;
		switch (pageType)
		{
			case ("small"):
				pageList = smallPages;
				index = currentSmallPage;
				numPages = numSmallPages;
				break;
			case ("medium"):
				pageList = mediumPages;
				index = currentMediumPage;
				numPages = numMediumPages;
				break;
			case ("big"):
				pageList = bigPages;
				index = currentBigPage;
				numPages = numBigPages;
				break;
		}
		if (index > 0)
		{
			previousPageButton.interactable = true;
			nextPageButton.interactable = true;
			BookHolder2 page = pageList[index];
			page.gameObject.SetActive(false);
			page.GetComponent<CanvasGroup>().interactable = false;
			page.GetComponent<Animator>().SetBool("Visible", false);
			page = pageList[--index];
			page.gameObject.SetActive(true);
			page.GetComponent<CanvasGroup>().interactable = true;
			page.GetComponent<Animator>().SetBool("Visible", true);
			page.transform.SetAsLastSibling();
			if (index == 0)
			{
				previousPageButton.interactable = false;
			}
			currentPage = page;
			page.ResetBooks(SelectedBookIDs);
			switch (pageType)
			{
				case ("small"):
					currentSmallPage = index;
					break;
				case ("medium"):
					currentMediumPage = index;
					break;
				case ("big"):
					currentBigPage = index;
					break;
			}
		}
	}

	/// <summary>
	/// Redraws selection marks on the shown page and does nothing before any page has been shown.
	/// </summary>
	public void ResetCurrentPage(){
		if(currentPage != null){
			currentPage.ResetBooks(SelectedBookIDs);
		}
	}

	/// <summary>
	/// Clears the selection and hides the next-menu button; the shown page keeps its marks until
	/// something calls ResetBooks again.
	/// </summary>
	public void FullReset(){
		SelectedBookIDs.Clear();
        m_allBooksSelected = false;
		nextMenuButton.SetActive(false);
	}
}
