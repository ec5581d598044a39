/*
 * Plain data read through SaveManager: the reading defaults use Game's neutral book distance and
 * small font size with music on, and the library classes hold the book lists.
 */
using System.Collections.Generic;


//System for all reading settings
public class ReadingSettings
{
    public float cameraZLoc = Game.NEUTRAL_BOOK_POS;
    public float fontSize = Game.SMALL_FONT_SIZE;
    public bool musicEnabled = true;

    public List<BookItemSaveData> bookSettings = new List<BookItemSaveData>();
}

public class LibrarySetting
{
    public List<string> bookList;
    public int themeId; //Unused in this version
    public string name;
    /// <summary>
    /// Null or empty means the library has no last book.
    /// </summary>
    public string previousBookName;
}

public class LibrarySettings
{
    public List<LibrarySetting> librarySettings = new List<LibrarySetting>();
}
