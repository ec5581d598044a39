using System.Collections.Generic;
using UnityEngine;

// Acts as a holder for the theme selection buttons. 
// Multiple of these objects are spawned at the beginning, depending on the number of themes.
/* Handles selection of their theme children. Specifically, ThemeHolder can take in a selectedThemeID,
 * and depending on if the theme with that id it owns, will tell it to deselect or select itself by changing
 * the visible variable in the Animator component of the theme object. 
 * The visible variable results in triggering an animation of the expanding button in Unity.*/
public class ThemeHolder : MonoBehaviour {
    public ThemeItem themePrefab;
    ThemeItem theme0;
    ThemeItem theme1;
    ThemeItem theme2;
    /// <summary>
    /// Public but never assigned here, so it stays as set in the inspector.
    /// </summary>
    public ThemeItem selectedTheme;

    Dictionary <int, ThemeItem> themesByID = new Dictionary<int, ThemeItem>();

    public ThemeClickHandler OnThemeClickedHandler;

    void Start () {
    }

    void onThemeClicked (int themeID) {
        if (OnThemeClickedHandler != null) {
            OnThemeClickedHandler(themeID);
        }
    }

    // This function is called by ThemeController when a new theme is selected within the whole ThemeMenu.
    public void ResetThemes (int currentThemeID, bool isRefresh = false) {
        // well, must be a configuration issue
        if (currentThemeID < 0) {
            // Negative IDs mean "no information" and leave selection unchanged; 0 is a valid ID.
            return;
        }
        if (theme0 != null) {
            // deselect
            if (theme0.Selected && currentThemeID != theme0.GetThemeID()) {
                theme0.GetComponent<Animator>().SetBool("Visible", false);
                theme0.Selected = false;
            }
            // select
            else if ((!theme0.Selected && currentThemeID == theme0.GetThemeID()) || (isRefresh && theme0.Selected)) {
                theme0.GetComponent<Animator>().SetBool("Visible", true);
                theme0.Selected = true;
            }
        }
        if (theme1 != null) {
            // deselect
            if (theme1.Selected && currentThemeID != theme1.GetThemeID()) {
                theme1.GetComponent<Animator>().SetBool("Visible", false);
                theme1.Selected = false;
            }
            // select
            else if ((!theme1.Selected && currentThemeID == theme1.GetThemeID()) || (isRefresh && theme1.Selected)) {
                theme1.GetComponent<Animator>().SetBool("Visible", true);
                theme1.Selected = true;
            }
        }
        if (theme2 != null) {
            // deselect
            if (theme2.Selected && currentThemeID != theme2.GetThemeID()) {
                theme2.GetComponent<Animator>().SetBool("Visible", false);
                theme2.Selected = false;
            }
            // select
            else if ((!theme2.Selected && currentThemeID == theme2.GetThemeID()) || (isRefresh && theme2.Selected)) {
                theme2.GetComponent<Animator>().SetBool("Visible", true);
                theme2.Selected = true;
            }
        }
    }

    /// <summary>
    /// Null data leaves that slot empty; panels must be named "ThemePanel0" to "ThemePanel2".
    /// </summary>
    public void AddThemes (ThemeItemData themeData0, ThemeItemData themeData1, ThemeItemData themeData2) {
        if (themeData0 != null) {
            theme0 = Instantiate(themePrefab);
            // InitObjects must run first, since setThemeData and AddCallback use the found
            // objects.
            theme0.InitObjects();
            theme0.transform.SetParent(transform.Find("ThemePanel0"), false);
            theme0.setThemeData(themeData0);
            theme0.AddCallback(onThemeClicked);
            themesByID[themeData0.ThemeID] = theme0;
        }
        if (themeData1 != null) {
            theme1 = Instantiate(themePrefab);
            theme1.InitObjects();
            theme1.transform.SetParent(transform.Find("ThemePanel1"), false);
            theme1.setThemeData(themeData1);
            theme1.AddCallback(onThemeClicked);
            themesByID[themeData1.ThemeID] = theme1;
        }
        if (themeData2 != null) {
            theme2 = Instantiate(themePrefab);
            theme2.InitObjects();
            theme2.transform.SetParent(transform.Find("ThemePanel2"), false);
            theme2.setThemeData(themeData2);
            theme2.AddCallback(onThemeClicked);
            themesByID[themeData2.ThemeID] = theme2;
        }
    }

    void Update () {
    }
}
