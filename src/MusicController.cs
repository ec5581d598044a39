using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Handles multiple pages of MusicHolders, selection of Music, and moving between pages (via arrow clicks).

public class MusicController : MonoBehaviour {
    /// <summary>
    /// Index of the visible page; AddMusicItems sets it to 0 and it moves only through OnClickLeft
    /// and OnClickRight, always within 0..numPages-1.
    /// </summary>
    int currentpage;
    int numPages;

    /* Due to how the prefabs are getting instantiated, 
     * I had to assign the prefab directly in the IDE instead of just Loading it from a directory */
    public MusicHolder MusicHolderPrefab;
    /// <summary>
    /// One holder per page of up to three musics; rebuilt from scratch on every AddMusicItems call.
    /// </summary>
    List<MusicHolder> pages;
    MusicHolder currentPage;
    Button previousPageButton;
    Button nextPageButton;
    public string SelectedMusicID;

    /// <summary>
    /// Last instance to run Awake wins; a second MusicController in the scene replaces the first.
    /// </summary>
    public static MusicController singleton = null;

    void Awake () {
        singleton = this;
    }

    /// <summary>
    /// Only the visible page is told about the new selection; other pages catch up when they are
    /// shown, since paging calls ResetMusics with SelectedMusicID.
    /// </summary>
    void onMusicClicked (string musicID) {
        SelectedMusicID = musicID;
        currentPage.ResetMusics(musicID);
    }

    // This function is called by a Button callback when the "none" option is selected.
    public void SelectNone () {
        // An empty ID matches no item, so every selected item on the page collapses; null would
        // instead be ignored by ResetMusics.
        SelectedMusicID = string.Empty;
        onMusicClicked(SelectedMusicID);
    }

    /* For how MusGulp works, we want to have the pages be created AFTER the musics are loaded in,
     * so we are calling this function after the musics are updated. */
    public void AddMusicItems(List<MusicItemData> musicDatas) {
        // The arrow buttons must be children named exactly "PreviousPageButton" and
        // "NextPageButton", or Find returns null and this throws.
        previousPageButton = transform.Find("PreviousPageButton").GetComponent<Button>();
        nextPageButton = transform.Find("NextPageButton").GetComponent<Button>();
        if (pages != null) pages.ForEach(page => Destroy(page.gameObject));
        pages = new List<MusicHolder>();
        currentpage = 0;
        previousPageButton.interactable = false;

        int numMusics = musicDatas.Count;
        // Rounds up so a partial last page still gets a holder, e.g. 7 musics gives 7 / 3 = 2.33
        // and 3 pages.
        numPages = (int)Mathf.Ceil(musicDatas.Count / 3f);

        // create the appropriate number of music pages, clamped to multiples of 3
        for (int i = 0; i < numPages; i++) {
            MusicHolder music = Instantiate(MusicHolderPrefab);
            music.OnMusicClickedHandler = onMusicClicked;
            music.transform.SetParent(transform, false);
            MusicItemData music0, music1, music2;
            music0 = null;
            music1 = null;
            music2 = null;
            // numMusics counts what is left, so the last page fills only its first slots, e.g.
            // with 7 musics page 2 gets index 6 and two nulls.
            if(numMusics > 0) {
                music0 = musicDatas[i*3];
                numMusics -= 1;
            }
            if(numMusics > 0) {
                music1 = musicDatas[i*3+1];
                numMusics -= 1;
            }
            if(numMusics > 0) {
                music2 = musicDatas[i*3+2];
                numMusics -= 1;
            }
            // add the musics to the music holder
            music.AddMusics(music0, music1, music2);
            // Every page starts hidden and inert; the first one is switched on after the loop.
            music.gameObject.SetActive(false);
            music.GetComponent<CanvasGroup>().interactable = false;
            music.GetComponent<Animator>().SetBool("Visible", false);
            pages.Add(music);
        }
            
        // if there are no musics, deactivate the music right arrow button.
        if (pages.Count == 0) {
            // With no pages currentPage stays null, so SelectNone and ResetCurrentPage would throw
            // until items are added.
            nextPageButton.interactable = false;
        } 
        // otherwise, set the first page as active and visible.
        else {
            pages[0].gameObject.SetActive(true);
            pages[0].GetComponent<Animator>().SetBool("Visible", true);
            pages[0].GetComponent<CanvasGroup>().interactable = true;
            // Drawing last puts this page above the hidden siblings so it receives clicks.
            pages[0].transform.SetAsLastSibling();
            nextPageButton.interactable = pages.Count > 1;

            currentPage = pages[0];
        }
    }

    public void OnClickRight () {
        if (currentpage < numPages-1) {
            // Any move right leaves a page behind, so left becomes available.
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            var holder = pages[currentpage];
            holder.gameObject.SetActive(false);
            holder.GetComponent<CanvasGroup>().interactable = false;
            holder.GetComponent<Animator>().SetBool("Visible", false);
            holder = pages[++currentpage];
            holder.gameObject.SetActive(true);
            holder.GetComponent<CanvasGroup>().interactable = true;
            holder.GetComponent<Animator>().SetBool("Visible", true);
            holder.transform.SetAsLastSibling();
            // Reaching the last page turns the right arrow off so it cannot go past numPages-1.
            if (currentpage == numPages-1) {
                nextPageButton.interactable = false;
            }
            currentPage = holder;
            // Brings the newly shown page in line with a selection made on another page.
            holder.ResetMusics(SelectedMusicID);
        }

    }

    public void OnClickLeft () {
        if (currentpage > 0) {
            previousPageButton.interactable = true;
            nextPageButton.interactable = true;
            var holder = pages[currentpage];
            holder.gameObject.SetActive(false);
            holder.GetComponent<CanvasGroup>().interactable = false;
            holder.GetComponent<Animator>().SetBool("Visible", false);
            holder = pages[--currentpage];
            holder.gameObject.SetActive(true);
            holder.GetComponent<CanvasGroup>().interactable = true;
            holder.GetComponent<Animator>().SetBool("Visible", true);
            holder.transform.SetAsLastSibling();
            // Back on the first page the left arrow is turned off.
            if (currentpage == 0) {
                previousPageButton.interactable = false;
            }
            currentPage = holder;
            holder.ResetMusics(SelectedMusicID);
        }

    }

    public void ResetCurrentPage()
    {
        // The refresh flag replays the Visible animation for items already marked selected, for
        // when the animator state was lost.
        currentPage.ResetMusics(SelectedMusicID, true);
    }
}
