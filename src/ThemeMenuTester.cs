using UnityEngine;
using System.Collections.Generic;

public class ThemeMenuTester : MonoBehaviour {
    public ThemeController ThemeController;

    void Start () {
        // this is for testing; in real code we would load these dynamically.
        Sprite sprite = Resources.Load<Sprite>("library");

        List<ThemeItemData> themes = new List<ThemeItemData>();

        // An empty list builds no pages and turns off the right arrow.
        this.ThemeController.AddThemes(themes);
    }
}
