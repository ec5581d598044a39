/*
 * Holds saved libraries and per-book reading state in memory and stores both as XML strings in
 * PlayerPrefs under the keys "library" and "book". The shared instance from GetSaveManager loads
 * both keys when it is first created. Book entries live in a dictionary keyed by book path, which
 * SaveReadingSettings copies into the reading settings list before writing. currentLibrary is an
 * index into the library list that must be set before SaveLibraryWithCurrentBook runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class SaveManager
{
    /* Singleton */
    static SaveManager m_saveManager;

    /* Internal Data */
    LibrarySettings m_librarySettings;
    ReadingSettings m_readingSettings;
    Dictionary<string, BookItemSaveData> m_bookSettingsDictionary = new Dictionary<string, BookItemSaveData>();
    /// <summary>
    /// -1 means no library has been chosen; once set, it indexes librarySettings.librarySettings.
    /// </summary>
    int m_currentLibrary = -1;

    /* Accessors */
    public LibrarySettings librarySettings { get { return m_librarySettings; } }

    public ReadingSettings readingSettings { get { return m_readingSettings; } }

    public Dictionary<string, BookItemSaveData> bookSettingsDictionary { get { return m_bookSettingsDictionary; } }

    public int currentLibrary { get { return m_currentLibrary; } set { m_currentLibrary = value; } }

    public static SaveManager GetSaveManager()
    {
        if (m_saveManager == null) m_saveManager = new SaveManager();

        return m_saveManager;
    }

    public SaveManager()
    {
        LoadSaveData();
    }

    /* Private */
    void LoadSaveData()
    {
        // If the "library" key is absent, m_librarySettings stays null; callers check for that,
        // and SaveLibrarySetting creates it on the first save.
        LoadLibraryData();
        LoadReadingSettings();
    }


    void LoadLibraryData()
    {
        if (PlayerPrefs.HasKey("library"))
        {
            string temp = PlayerPrefs.GetString("library");
            XmlSerializer serializer = new XmlSerializer(typeof(LibrarySettings));
            MemoryStream memStm = new MemoryStream();
            // The stored string goes into a memory stream so an XmlReader can parse it, and the
            // writer must be flushed or the stream holds nothing to read.
            StreamWriter streamWriter = new StreamWriter(memStm);
            streamWriter.Write(temp);
            streamWriter.Flush();

            memStm.Position = 0;   // rewind
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // A null resolver stops the reader from loading external DTDs or entities named in the
            // stored XML.
            readerSettings.XmlResolver = null;
            m_librarySettings = (LibrarySettings)serializer.Deserialize(XmlReader.Create(memStm, readerSettings));
        }
    }

    void LoadReadingSettings()
    {
        // These defaults remain when no "book" key has been saved.
        m_readingSettings = new ReadingSettings();

        if (PlayerPrefs.HasKey("book"))
        {
            string temp = PlayerPrefs.GetString("book");
            XmlSerializer serializer = new XmlSerializer(typeof(ReadingSettings));
            MemoryStream memStm = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(memStm);
            streamWriter.Write(temp);
            streamWriter.Flush();

            memStm.Position = 0;   // rewind
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.XmlResolver = null;
            m_readingSettings = (ReadingSettings)serializer.Deserialize(XmlReader.Create(memStm, readerSettings));


            // Rebuilds the lookup by BookID; a repeated ID keeps its first entry and logs the
            // clash.
            foreach (BookItemSaveData bookItemSaveData in m_readingSettings.bookSettings)
            {
                try
                {
                    m_bookSettingsDictionary.Add(bookItemSaveData.BookID, bookItemSaveData);
                }
                catch (System.ArgumentException e)
                {
                    Debug.Log("Key already exists in dictionary" + e);
                }
            }
        }
    }

    /* Public */

    public void SaveLibrarySetting(LibrarySetting librarySetting)
    {
        if (m_librarySettings == null) m_librarySettings = new LibrarySettings();

        m_librarySettings.librarySettings.Add(librarySetting);

        SaveAllLibraryData();
    }

    /// <summary>
    /// An index outside the list is logged and nothing is written; on success the whole list is
    /// saved again.
    /// </summary>
    public void DeleteLibrarySetting(int librarySettingIndex)
    {
        try
        {
            m_librarySettings.librarySettings.RemoveAt(librarySettingIndex);
            SaveAllLibraryData();
        }
        catch (System.ArgumentOutOfRangeException)
        {
            Debug.Log("Error: index out of range");
        }
    }

    public void SaveLibraryWithCurrentBook(string currentBook)
    {
        // Records the open book on the library at currentLibrary; a null name skips that and only
        // rewrites the existing data.
        if (currentBook != null)m_librarySettings.librarySettings[m_currentLibrary].previousBookName = currentBook;
        
        SaveAllLibraryData();
    }


    /// <summary>
    /// Serializes the whole library settings object to an in-memory XML string, stores it under
    /// "library", and Save writes PlayerPrefs to disk.
    /// </summary>
    public void SaveAllLibraryData()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LibrarySettings));  
        MemoryStream memStm = new MemoryStream();

        serializer.Serialize(memStm, m_librarySettings);
        memStm.Position = 0;

        StreamReader reader = new StreamReader(memStm);

        string text = reader.ReadToEnd();

        PlayerPrefs.SetString("library", text);
        PlayerPrefs.Save();
        
    }

    public void SaveReadingSettings(Book book, float cameraZLoc, float fontSize)
    {
        // A reading position is captured only for a loaded book while the web view reports Loaded;
        // otherwise the method still rewrites the stored list and the camera and font values.
        if(book!=null && book.assetPath!=null && !book.isLoading && WebViewWrapper.loadState == WebViewWrapper.LoadState.Loaded)
        {
            Debug.Log("saving books");
            List<string> bookToDelete = new List<string>(m_readingSettings.bookSettings.Count);
            

            if (!m_bookSettingsDictionary.ContainsKey(book.assetPath))
            {
                BookItemSaveData bookData = new BookItemSaveData();
                // For "//sdcard/epub/Frankenstein.epub", titleStart 14 and titleEnd 26 give the
                // title "Frankenstein"; a path with no '.' after the last '/' throws.
                int titleStart = book.assetPath.LastIndexOf('/') + 1;
                int titleEnd = book.assetPath.LastIndexOf('.');
                bookData.Title = book.assetPath.Substring(titleStart, titleEnd - titleStart);
                m_bookSettingsDictionary[book.assetPath] = bookData;
            }


            // Asks the page script for the reading position and reads the result straight
            // afterwards; an empty result leaves the previous saveLocation in place.
            WebViewWrapper.GetWebViewObject().EvaluateJS("javascript:alert(saveBook())");
            string data = WebViewWrapper.GetWebViewObject().GetDataString();
            if (data != null && data.Length > 0)
            {
                m_bookSettingsDictionary[book.assetPath].saveLocation = data;
            }

            Debug.Log("save location " + book.assetPath + ": " + data);
        }

        // The list is rebuilt from the dictionary, so entries added by SaveSelectedBooks or
        // created above are written as well.
        m_readingSettings.bookSettings.Clear();
        m_readingSettings.bookSettings.Capacity = m_bookSettingsDictionary.Count;

        foreach(KeyValuePair<string, BookItemSaveData> pair in m_bookSettingsDictionary)
        {
            m_readingSettings.bookSettings.Add(pair.Value);
        }

        XmlSerializer serializer = new XmlSerializer(typeof(ReadingSettings));
        MemoryStream memStm = new MemoryStream();

        m_readingSettings.cameraZLoc = cameraZLoc;
        m_readingSettings.fontSize = fontSize;

        serializer.Serialize(memStm, m_readingSettings);
        memStm.Position = 0;

        StreamReader reader = new StreamReader(memStm);

        string text = reader.ReadToEnd();

        PlayerPrefs.SetString("book", text);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds only IDs that are not yet known and writes nothing; these entries reach PlayerPrefs on
    /// the next SaveReadingSettings.
    /// </summary>
    public void SaveSelectedBooks(List<BookItemData> selectedBookList)
    {
        foreach (BookItemData bookData in selectedBookList)
        {
            if (!m_bookSettingsDictionary.ContainsKey(bookData.SaveData.BookID))
            {
                m_bookSettingsDictionary.Add(bookData.SaveData.BookID, bookData.SaveData);
            }
        }
    }

    public string GetBookLoadLocation(string bookPath)
    {
        // The dictionary indexer throws KeyNotFoundException for a path with no entry.
        return m_bookSettingsDictionary[bookPath].saveLocation;
    }
}
