/*
 * Shows one book as a clickable tile: InitObjects caches the child objects and the Button,
 * setBookData then shows either the cover sprite or the title and author, and AddCallback sends
 * the book's ID to a handler on each click. InitObjects must run first, because every other method
 * reads the fields it sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookItem : MonoBehaviour {
	private GameObject coverImage;
	private GameObject titleText;
	private GameObject authorText;
	private BookItemData bookData;
	private Button button;

	// Use this for initialization
	void Start () {
	}

	public void InitObjects() {
		coverImage = transform.Find ("CoverImage").gameObject;
		titleText = transform.Find ("TitleText").gameObject;
		authorText = transform.Find ("AuthorText").gameObject;
		button = gameObject.GetComponent<Button> ();
	}

	/// <summary>
	/// A non-null cover wins; the title and author text is shown only when there is no sprite.
	/// </summary>
	public void setBookData(BookItemData data) {
		bookData = data;
		if (data.CoverImage != null) {
			setCoverImage (data.CoverImage);
		} else {
			setTitleAndAuthor (data.SaveData.Title, data.SaveData.Author);
		}
	}

	public void setCoverImage(Sprite sprite) {
		titleText.GetComponent<Text> ().text = string.Empty;
		authorText.GetComponent<Text> ().text = string.Empty;
		coverImage.GetComponent<Image> ().sprite = sprite;
		coverImage.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);

		// Makes the button tint the cover image itself, from white down to 40% grey when pressed.
		gameObject.GetComponent<Button> ().targetGraphic = coverImage.GetComponent<Image>();
		ColorBlock colors = gameObject.GetComponent<Button> ().colors;
		colors.normalColor = new Color (1f, 1f, 1f, 1f);
		colors.highlightedColor = new Color (0.7f, 0.7f, 0.7f, 1f);
		colors.pressedColor = new Color (0.4f, 0.4f, 0.4f, 1f);
		colors.disabledColor = new Color (1f, 1f, 1f, 0.5f);
		gameObject.GetComponent<Button> ().colors = colors;
	}

	public void setTitleAndAuthor(string title, string author) {
		titleText.GetComponent<Text> ().text = title;
		authorText.GetComponent<Text> ().text = author;
		coverImage.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0.33f);
	}

	public void AddCallback(ButtonClickHandler callback) {
		button.onClick.AddListener (delegate {
			// bookData is read when the click happens, so the ID comes from the latest setBookData
			// call.
			callback(bookData.SaveData.BookID);
		});
	}

	// Update is called once per frame
	void Update () {
	}
	
}
