/*
 * Shows library entries two per page and moves between pages with the previous and next buttons.
 * AddLibraries must run before the other methods: it caches the buttons, builds the pages and
 * shows the first. The click and delete callbacks must be set before that call because each entry
 * captures them as it is built. Reset destroys the pages and drops the callbacks so AddLibraries
 * can run again with new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LibraryController : MonoBehaviour
{
    /// <summary>
    /// Index of the shown page and the page count; AddLibraries does not reset currentpage, only
    /// Reset does.
    /// </summary>
    int currentpage, numPages;
    public LibraryHolder LibraryHolderPrefab;

    List<LibraryHolder> pages;
    Button previousPageButton;
    Button nextPageButton;

    public LibraryItemClickHandler ClickLibraryCallback;
    public DeleteLibraryClickHandler DeleteLibraryCallback;

    #region singleton

    public static LibraryController singleton = null;

    #endregion

    void Awake()
    {
        singleton = this;
    }

    public void AddLibraries(List<LibraryItemData> libraryDatas) {
        previousPageButton = transform.Find("PreviousPageButton").GetComponent<Button>();
        nextPageButton = transform.Find("NextPageButton").GetComponent<Button>();

        pages = new List<LibraryHolder>();
        previousPageButton.interactable = false;
        int numLibraries = libraryDatas.Count;
        // Two per page, rounded up: 5 libraries give ceil(2.5)=3 pages.
        numPages = (int)Mathf.Ceil(libraryDatas.Count / 2.0f);

        for (int i = 0; i < numPages; i++)
        {
            LibraryHolder pageToAdd = Instantiate(LibraryHolderPrefab);
            pageToAdd.transform.SetParent(this.transform, false);
            LibraryItemData data0 = null;
            LibraryItemData data1 = null;
            // numLibraries counts entries not yet placed; with 5 libraries the third page gets
            // entry 4 and a null second slot.
            if (numLibraries > 0)
            {
                data0 = libraryDatas[i * 2];
                numLibraries--;
            }
            if (numLibraries > 0)
            {
                data1 = libraryDatas[i * 2 + 1];
                numLibraries--;
            }
            pageToAdd.AddLibraries(data0, data1, this.ClickLibraryCallback, this.DeleteLibraryCallback);
            // Pages stay active and are hidden only through their CanvasGroup and animator.
            pageToAdd.GetComponent<CanvasGroup>().interactable = false;
            pageToAdd.GetComponent<Animator>().SetBool("Visible", false);
            pages.Add(pageToAdd);
        }
        if (pages.Count == 0)
            nextPageButton.interactable = false;
        else
        {
            pages[0].GetComponent<Animator>().SetBool("Visible", true);
            pages[0].GetComponent<CanvasGroup>().interactable = true;
            pages[0].transform.SetAsLastSibling();
            // Next is enabled only when there is more than one page.
            nextPageButton.interactable = pages.Count > 1;
        }
    }

    /// <summary>
    /// Pre-increment updates the stored index before the new page is fetched; on the last page
    /// nothing happens.
    /// </summary>
    public void OnClickRight()
    {
        if (currentpage < numPages - 1)
        {
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            LibraryHolder page = pages[currentpage];
            page.GetComponent<CanvasGroup>().interactable = false;
            page.GetComponent<Animator>().SetBool("Visible", false);
            page = pages[++currentpage];
            page.GetComponent<CanvasGroup>().interactable = true;
            page.GetComponent<Animator>().SetBool("Visible", true);
            page.transform.SetAsLastSibling();
            if (currentpage == numPages - 1)
            {
                nextPageButton.interactable = false;
            }
        }
    }
    /// <summary>
    /// Mirror of OnClickRight, stepping back one page and doing nothing on the first.
    /// </summary>
    public void OnClickLeft()
    {
        if (currentpage > 0)
        {
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            LibraryHolder page = pages[currentpage];
            page.GetComponent<CanvasGroup>().interactable = false;
            page.GetComponent<Animator>().SetBool("Visible", false);
            page = pages[--currentpage];
            page.GetComponent<CanvasGroup>().interactable = true;
            page.GetComponent<Animator>().SetBool("Visible", true);
            page.transform.SetAsLastSibling();
            if (currentpage == 0)
            {
                previousPageButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// The button states set here are overwritten by the next AddLibraries call.
    /// </summary>
    public void Reset()
    {
        foreach (LibraryHolder holder in pages)
        {
            Destroy(holder.gameObject);
        }
        pages.Clear();
        ClickLibraryCallback = null;
        DeleteLibraryCallback = null;
        currentpage = 0;
        nextPageButton.interactable = true;
        previousPageButton.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
