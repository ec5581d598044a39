/*
 * One library entry showing its name, book count and theme name, with a main button and a delete
 * button that both pass the library ID to their handlers. InitObjects must run first, since it
 * finds the text objects under "LibraryButton" and both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryItem : MonoBehaviour
{
    GameObject LibraryNameText;
    GameObject NumBooksText;
    GameObject MusicNameText;
    GameObject RoomNameText;
    LibraryItemData libraryData;
    Button LibraryButton;
    Button DeleteButton;

    // Use this for initialization
    void Start()
    {

    }

    public void InitObjects()
    {
        LibraryNameText = transform.Find("LibraryButton").transform.Find("LibraryNameText").gameObject;
        NumBooksText = transform.Find("LibraryButton").transform.Find("NumBooksText").gameObject;
        MusicNameText = transform.Find("LibraryButton").transform.Find("MusicNameText").gameObject;
        LibraryButton = transform.Find("LibraryButton").gameObject.GetComponent<Button>();
        DeleteButton = transform.Find("DeleteButton").gameObject.GetComponent<Button>();
    }

    public void SetLibraryData(LibraryItemData data)
    {
        libraryData = data;
        LibraryNameText.GetComponent<Text>().text = data.LibraryName;
        // A count of 12 shows as "12 books".
        NumBooksText.GetComponent<Text>().text = data.NumBooks + " books";
        MusicNameText.GetComponent<Text>().text = data.ThemeName;
    }

    public void AddCallbacks(LibraryItemClickHandler clickHandler, DeleteLibraryClickHandler deleteHandler)
    {
        // Both listeners read libraryData when clicked, so they report the data set most recently.
        LibraryButton.onClick.AddListener(delegate { clickHandler(libraryData.LibraryID); });
        DeleteButton.onClick.AddListener(delegate { deleteHandler(libraryData.LibraryID); });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
