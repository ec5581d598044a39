using UnityEngine;
using UnityEngine.UI;

// Handles rendering of music, displays name, description, preview image, and registers its callback, along with its musicID.
public class MusicItem : MonoBehaviour {
    GameObject previewImage;
    GameObject nameText;
    GameObject descriptionText;
    MusicItemData musicData;
    Button button;
    public bool Selected;

    void Start () {
    }

    /// <summary>
    /// Children must be named "PreviewImage", "Name", "Description" and "BackingButton".
    /// </summary>
    public void InitObjects() {
        previewImage = transform.Find("PreviewImage").gameObject;
        nameText = transform.Find("Name").gameObject;
        descriptionText = transform.Find("Description").gameObject;
        button = transform.Find("BackingButton").gameObject.GetComponent<Button>();
    }

    // This gets called by MusicHolder in MusicController.
    public void setMusicData (MusicItemData data) {
        musicData = data;
        nameText.GetComponent<Text>().text = data.Name;
        descriptionText.GetComponent<Text>().text = data.Description;
        previewImage.GetComponent<Image>().sprite = data.PreviewImage;
        // Forces full opacity and no tint so the sprite shows as drawn.
        previewImage.GetComponent<Image>().color = new Color(1f,1f,1f,1f); // uhh true white pls
    }

    // This gets called by MusicHolder in MusicController, registers with the button object that will be pressed.
    public void AddCallback (MusicClickHandler callback) {
        // Reads musicData at click time, so a later setMusicData changes which ID the button
        // reports.
        button.onClick.AddListener(()=> { callback(musicData.MusicID); });
    }

    public string GetMusicID () {
        return musicData.MusicID;
    }

    void Update () {
    }
}
