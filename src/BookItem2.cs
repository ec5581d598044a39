/*
 * One book tile. It shows the cover sprite, or the title and author over a dim backdrop when there
 * is no cover, and passes its book ID to a callback when its button is clicked. InitObjects must
 * run before the other methods because it looks up the child objects and the button they use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BookItem2 : MonoBehaviour {
	GameObject coverImage;
	GameObject titleText;
	GameObject authorText;
	BookItemData bookData;
	Button button;

	public bool Selected = false;

	// Use this for initialization
	void Start () {

	}

	public void InitObjects(){
		coverImage = transform.Find("CoverImage").gameObject;
		titleText = transform.Find("TitleText").gameObject;
		authorText = transform.Find("AuthorText").gameObject;
		button = GetComponent<Button>();
	}

	/// <summary>
	/// A cover takes precedence; a null CoverImage falls back to title and author text.
	/// </summary>
	public void setBookData(BookItemData data){
		bookData = data;
		if(data.CoverImage != null)
			setCoverImage(data.CoverImage);
		else
			setTitleAndAuthor(data.SaveData.Title, data.SaveData.Author);
	}

	public void setCoverImage(Sprite sprite){
		// Text is cleared so only the cover shows; white at full alpha draws the sprite in its own
		// colors.
		titleText.GetComponent<Text>().text = string.Empty;
		authorText.GetComponent<Text>().text = string.Empty;
		coverImage.GetComponent<Image>().sprite = sprite;
		coverImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		coverImage.GetComponent<Image>().type = Image.Type.Simple;
		coverImage.GetComponent<Image>().preserveAspect = true;
	}

	public void setTitleAndAuthor(string title, string author){
		titleText.GetComponent<Text>().text = title;
		authorText.GetComponent<Text>().text = author;
		coverImage.GetComponent<Image>().sprite = null;
		// With no sprite, the image becomes a black tint at alpha 0.33 behind the text.
		coverImage.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.33f);
		coverImage.GetComponent<Image>().type = Image.Type.Simple;
		coverImage.GetComponent<Image>().preserveAspect = true;
	}

	/// <summary>
	/// The listener reads bookData when the click happens, so it reports whichever data was set
	/// last; each call adds another listener.
	/// </summary>
	public void AddCallback(ButtonClickHandler callback){
		button.onClick.AddListener(delegate{callback(bookData.SaveData.BookID);});
	}

	/// <summary>
	/// Needs setBookData to have run, since bookData is dereferenced.
	/// </summary>
	public string GetBookID()
	{
		return bookData.SaveData.BookID;
	}

	// Update is called once per frame
	void Update () {

	}
}
