using System.Collections.Generic;


//System for all reading settings
public class ReadingSettings
{
    /// <summary>
    /// The default distance matches NEUTRAL_BOOK_POS (0.9). The default font size matches
    /// SMALL_FONT_SIZE (0.25).
    /// </summary>
    public float cameraZLoc = 0.9f;
    public float fontSize = 0.25f;
    public bool musicEnabled = true;

    public List<BookItemSaveData> bookSettings = new List<BookItemSaveData>();
}

public class LibrarySetting
{
    /// <summary>
    /// Not initialised, so it stays null until it is assigned or loaded from a save.
    /// </summary>
    public List<string> bookList;
    public int themeId; //Unused in this version
    public string name;
    public string previousBookName;
}

public class LibrarySettings
{
    public List<LibrarySetting> librarySettings = new List<LibrarySetting>();
}
