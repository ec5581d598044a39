/*
 * Sets SampleCallback as the menu's click handler and then calls AddBooks; the list it passes is
 * empty, so no pages are built and the next-page button is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuTester : MonoBehaviour {
	public MenuController menu;
	// Use this for initialization
	void Start () {
		menu.Callback = new ButtonClickHandler (SampleCallback);
		List<BookItemData> items = new List<BookItemData> ();
		Sprite s1 = Resources.Load<Sprite> ("dracula");
		Sprite s2 = Resources.Load<Sprite> ("lesmis");
		Sprite s3 = Resources.Load<Sprite> ("gatsby");

		menu.AddBooks (items);
	}

	public void SampleCallback(string id) {
		Debug.Log (id); 
	}

	// Update is called once per frame
	void Update () {
	
	}
}
