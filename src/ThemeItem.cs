using UnityEngine;
using UnityEngine.UI;

// Handles rendering of theme, displays name, description, preview image, and registers its callback, along with its ThemeID.
public class ThemeItem : MonoBehaviour {
    GameObject previewImage;
    GameObject nameText;
    GameObject descriptionText;
    ThemeItemData themeData;
    public Button button;
    public bool Selected;

    void Start () {
    }

    public void InitObjects () {
        previewImage = transform.Find("PreviewImage").gameObject;
        nameText = transform.Find("Name").gameObject;
        descriptionText = transform.Find("Description").gameObject;
        button = transform.Find("BackingButton").gameObject.GetComponent<Button>();
    }
    
    // This gets called by ThemeHolder in ThemeController.
    public void setThemeData (ThemeItemData data) {
        themeData = data;
        nameText.GetComponent<Text>().text = data.Name;
        descriptionText.GetComponent<Text>().text = data.Description;
        previewImage.GetComponent<Image>().sprite = data.PreviewImage;
        previewImage.GetComponent<Image>().color = new Color(1f,1f,1f,1f); // uhh true white pls
    }

    // This gets called by ThemeHolder in ThemeController, registers with the button object that will be pressed.
    public void AddCallback (ThemeClickHandler callback) {
        // Reads themeData at click time, so the ID follows any later setThemeData.
        button.onClick.AddListener(()=> { callback(themeData.ThemeID); });
    }

    public int GetThemeID () {
        return themeData.ThemeID;
    }

    void Update () {
    }
}
