/*
 * Builds a room name from word buttons: each AddWordN passes its Text field's text to AddWord,
 * which appends the word to a list and rebuilds RoomName and MainText from that list. RemoveWord
 * drops the last word the same way, and FullReset clears the list, the name and the count. Awake
 * stores the instance in a static singleton field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Handles the display of the name and word options for the custom names.

public class NameController : MonoBehaviour {
    /// <summary>
    /// Each of these eighteen fields is read only by its matching AddWordN method.
    /// </summary>
    public Text Word0, Word1, Word2, Word3, Word4, Word5, Word6, Word7, Word8,
                Word9, Word10, Word11, Word12, Word13, Word14, Word15, Word16, Word17;
    public Text MainText;
    public string RoomName;
    int currentCharacters;
    int maxCharacters = 60;

    List<string> words = new List<string>();

    public static NameController singleton = null;

    void Awake () {
        singleton = this;
    }

    void Start () {
    }

    void AddWord (string word) {
        // The word must fit strictly under maxCharacters, counted against the rebuilt name
        // including trailing spaces. With "The quick " (10 characters), a 50-character word fails
        // since 60 is not below 60, while a 49-character word passes and the name reaches 60.
        if (word.Length + currentCharacters < maxCharacters) {
            words.Add(word);
            RoomName = string.Empty;
            // The name is rebuilt from the whole list rather than appended to, and each word is
            // followed by one space, so the result always ends in a space.
            for (int i = 0; i < words.Count; i++) {
                RoomName = RoomName + words[i] + " ";
            }
            this.MainText.text = RoomName;
            // Taking the count from the rebuilt string keeps currentCharacters equal to RoomName's
            // length after every change.
            currentCharacters = RoomName.Length;
        }
    }

    public void RemoveWord () {
        // With no words left, nothing is removed and the text is left as it is.
        if (currentCharacters > 0 && words.Count > 0) {
            words.RemoveAt(words.Count-1);
            RoomName = string.Empty;
            for (int i = 0; i < words.Count; i++) {
                RoomName = RoomName + words[i] + " ";
            }
            this.MainText.text = RoomName;
            currentCharacters = RoomName.Length;
        }
    }

    public void AddWord0 () {
        AddWord(Word0.text);
    }

    public void AddWord1 () {
        AddWord(Word1.text);
    }

    public void AddWord2 () {
        AddWord(Word2.text);
    }

    public void AddWord3 () {
        AddWord(Word3.text);
    }

    public void AddWord4 () {
        AddWord(Word4.text);
    }

    public void AddWord5() {
        AddWord(Word5.text);
    }

    public void AddWord6 () {
        AddWord(Word6.text);
    }

    public void AddWord7 () {
        AddWord(Word7.text);
    }

    public void AddWord8 () {
        AddWord(Word8.text);
    }

    public void AddWord9 () {
        AddWord(Word9.text);
    }

    public void AddWord10 () {
        AddWord(Word10.text);
    }

    public void AddWord11 () {
        AddWord(Word11.text);
    }

    public void AddWord12 () {
        AddWord(Word12.text);
    }

    public void AddWord13 () {
        AddWord(Word13.text);
    }

    public void AddWord14 () {
        AddWord(Word14.text);
    }

    public void AddWord15 () {
        AddWord(Word15.text);
    }

    public void AddWord16 () {
        AddWord(Word16.text);
    }

    public void AddWord17 () {
        AddWord(Word17.text);
    }

    void Update () {
    }

    /* When name is removed from the "current name" stack, 
     * all the characters are removed from the name. Examples:
     * - "The quick brown fox" -hide pressed to go back to main menu-
     * - custom name state: "The quick brown fox"
     * */
    public void FullReset () {
        RoomName = string.Empty;
        words.Clear();
        MainText.text = string.Empty;
        // Zeroing the count restores the full character budget for the next AddWord.
        currentCharacters = 0;
    }
}
