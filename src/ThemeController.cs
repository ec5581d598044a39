using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Handles multiple pages of ThemeHolders, selection of theme, and moving between pages (via arrow clicks).
public class ThemeController : MonoBehaviour {
    int currentpage;
    int numPages;

    /* Due to how the prefabs are getting instantiated, 
     * I had to assign the prefab directly in the IDE instead of just Loading it from a directory */
    public ThemeHolder ThemeHolderPrefab; 
    List<ThemeHolder> pages;
    public ThemeHolder currentPage;
    Button previousPageButton;
    Button nextPageButton;
    public int SelectedThemeID;

    /// <summary>
    /// Last instance to run Awake wins.
    /// </summary>
    public static ThemeController singleton = null;

    void Awake () {
        singleton = this;
    }

    public void onThemeClicked (int themeID) {
        SelectedThemeID = themeID;
        // Only the visible page is updated; other pages sync when paged to.
        currentPage.ResetThemes(themeID);
    }

    public void AddThemes(List<ThemeItemData> themeDatas) {
        previousPageButton = transform.Find("PreviousPageButton").GetComponent<Button>();
        nextPageButton = transform.Find("NextPageButton").GetComponent<Button>();
        pages = new List<ThemeHolder>();
        previousPageButton.interactable = false;

        int numThemes = themeDatas.Count;
        // Rounds up so a partial last page gets a holder, e.g. 4 themes give 2 pages.
        numPages = (int)Mathf.Ceil(themeDatas.Count / 3f);

        // create the appropriate number of theme pages, clamped to multiples of 3
        for (int i = 0; i < numPages; i++) {
            ThemeHolder theme = Instantiate(ThemeHolderPrefab);
            theme.OnThemeClickedHandler = onThemeClicked;
            theme.transform.SetParent(transform, false);
            ThemeItemData theme0, theme1, theme2;
            theme0 = null;
            theme1 = null;
            theme2 = null;
            if(numThemes > 0) {
                theme0 = themeDatas[i*3];
                numThemes -= 1;
            }
            if(numThemes > 0) {
                theme1 = themeDatas[i*3+1];
                numThemes -= 1;
            }
            if(numThemes > 0) {
                theme2 = themeDatas[i*3+2];
                numThemes -= 1;
            }
            // add the themes to the theme holder
            theme.AddThemes(theme0, theme1, theme2);
            // Theme pages stay active and are hidden only through the animator and the
            // CanvasGroup.
            theme.GetComponent<CanvasGroup>().interactable = false;
            theme.GetComponent<Animator>().SetBool("Visible", false);
            pages.Add(theme);
        }
            
        // if there are no themes, deactivate the theme right arrow button.
        if (pages.Count == 0) {
            // currentPage stays null with no themes, so ResetCurrentPage would throw.
            nextPageButton.interactable = false;
        } 
        // otherwise, set the first page as active and visible.
        else {
            pages[0].GetComponent<Animator>().SetBool("Visible", true);
            pages[0].GetComponent<CanvasGroup>().interactable = true;
            // Drawing last keeps the visible page above the hidden ones for clicks.
            pages[0].transform.SetAsLastSibling();
            nextPageButton.interactable = pages.Count > 1;

            currentPage = pages[0];
        }
    }

    public void OnClickRight () {
        if (currentpage < numPages-1) {
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            var holder = pages[currentpage];
            holder.GetComponent<CanvasGroup>().interactable = false;
            holder.GetComponent<Animator>().SetBool("Visible", false);
            holder = pages[++currentpage];
            holder.GetComponent<CanvasGroup>().interactable = true;
            holder.GetComponent<Animator>().SetBool("Visible", true);
            holder.transform.SetAsLastSibling();
            // The right arrow turns off on the last page.
            if (currentpage == numPages-1) {
                nextPageButton.interactable = false;
            }
            currentPage = holder;
            // Brings the shown page in line with a theme chosen on another page.
            holder.ResetThemes(SelectedThemeID);

        }
    }

    public void OnClickLeft () {
        if (currentpage > 0) {
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            var holder = pages[currentpage];
            holder.GetComponent<CanvasGroup>().interactable = false;
            holder.GetComponent<Animator>().SetBool("Visible", false);
            holder = pages[--currentpage];
            holder.GetComponent<CanvasGroup>().interactable = true;
            holder.GetComponent<Animator>().SetBool("Visible", true);
            holder.transform.SetAsLastSibling();
            // The left arrow turns off on the first page.
            if (currentpage == 0) {
                previousPageButton.interactable = false;
            }
            currentPage = holder;
            holder.ResetThemes(SelectedThemeID);
        }
    }

    /* Refreshes the themes of the current page in the event that 
     * we are refreshed.*/
    public void ResetCurrentPage()
    {
        currentPage.ResetThemes(SelectedThemeID, true);
    }

    /* When name is removed from the "current name" stack, 
     * and we jump back to the root (name) menu,
     * the selected theme is set to the given id.*/
    public void FullReset (int themeId) {
        // Only stores the ID; no page is redrawn until a reset or page change calls ResetThemes.
        SelectedThemeID = themeId;
    }
}
