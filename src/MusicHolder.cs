using System.Collections.Generic;
using UnityEngine;

// Acts as a holder for the music selection buttons. 
// Multiple of these objects are spawned at the beginning, depending on the number of music.
/* Handles selection of their music children. Specifically, MusicHolder can take in a selectedMusicID,
 * and depending on if the music with that id it owns, will tell it to deselect or select itself by changing
 * the visible variable in the Animator component of the music object. 
 * The visible variable results in triggering an animation of the expanding button in Unity.*/
public class MusicHolder : MonoBehaviour {
    /// <summary>
    /// Prefab for one music button; assigned in the inspector.
    /// </summary>
    public MusicItem musicPrefab;
    MusicItem music0;
    MusicItem music1;
    MusicItem music2;

    // Kept in case we maybe want to store it for use.
    MusicItem selectedMusic;

    Dictionary <string, MusicItem> musicsByID = new Dictionary<string, MusicItem>();

    public MusicClickHandler OnMusicClickedHandler;

    void Start () {
    }

    /// <summary>
    /// Forwards clicks only if the controller set a handler; otherwise clicks are dropped.
    /// </summary>
    void onMusicClicked (string musicID) {
        if (OnMusicClickedHandler != null) {
            OnMusicClickedHandler(musicID);
        }
    }

    // This function is called by MusicController when a new music is selected within the whole MusicMenu.
    public void ResetMusics (string currentMusicID, bool isRefresh = false) {
        // well, must be a configuration issue
        if (currentMusicID == null) {
            // Null means "no information", so selection is left untouched; an empty string instead
            // deselects everything.
            return;
        }
        if (music0 != null) {
            // deselect
            if (music0.Selected && currentMusicID != music0.GetMusicID()) {
                music0.GetComponent<Animator>().SetBool("Visible", false);
                music0.Selected = false;
            }
            // select
            else if ((!music0.Selected && currentMusicID == music0.GetMusicID()) || (isRefresh && music0.Selected)) {
                music0.GetComponent<Animator>().SetBool("Visible", true);
                music0.Selected = true;
            }
        }
        if (music1 != null) {
            // deselect
            if (music1.Selected && currentMusicID != music1.GetMusicID()) {
                music1.GetComponent<Animator>().SetBool("Visible", false);
                music1.Selected = false;
            }
            // select
            else if ((!music1.Selected && currentMusicID == music1.GetMusicID()) || (isRefresh && music1.Selected)) {
                music1.GetComponent<Animator>().SetBool("Visible", true);
                music1.Selected = true;
            }
        }
        if (music2 != null) {
            // deselect
            if (music2.Selected && currentMusicID != music2.GetMusicID()) {
                music2.GetComponent<Animator>().SetBool("Visible", false);
                music2.Selected = false;
            }
            // select
            else if ((!music2.Selected && currentMusicID == music2.GetMusicID()) || (isRefresh && music2.Selected)) {
                music2.GetComponent<Animator>().SetBool("Visible", true);
                music2.Selected = true;
            }
        }
    }

    /// <summary>
    /// Null data leaves that slot empty, which ResetMusics skips; panels must be named
    /// "MusicPanel0" to "MusicPanel2".
    /// </summary>
    public void AddMusics (MusicItemData musicData0, MusicItemData musicData1, MusicItemData musicData2) {
        if (musicData0 != null) {
            music0 = Instantiate(musicPrefab);
            // InitObjects must run before setMusicData and AddCallback, which use the objects it
            // finds.
            music0.InitObjects();
            music0.transform.SetParent(transform.Find("MusicPanel0"), false);
            music0.setMusicData(musicData0);
            music0.AddCallback(onMusicClicked);
            // A repeated MusicID overwrites the earlier entry here, though both items stay on the
            // page.
            musicsByID[musicData0.MusicID] = music0;
        }
        if (musicData1 != null) {
            music1 = Instantiate(musicPrefab);
            music1.InitObjects();
            music1.transform.SetParent(transform.Find("MusicPanel1"), false);
            music1.setMusicData(musicData1);
            music1.AddCallback(onMusicClicked);
            musicsByID[musicData1.MusicID] = music1;
        }
        if (musicData2 != null) {
            music2 = Instantiate(musicPrefab);
            music2.InitObjects();
            music2.transform.SetParent(transform.Find("MusicPanel2"), false);
            music2.setMusicData(musicData2);
            music2.AddCallback(onMusicClicked);
            musicsByID[musicData2.MusicID] = music2;
        }
    }

    void Update () {
    }
}
