/*
 * Runs the menu system. At Start it briefly activates every menu so their controllers can be
 * reached, sets up the library, theme, music and book menus, hides them all, then opens the
 * library menu if any library is saved and the intro menu otherwise. One menu is shown at a time:
 * m_previousMenuState tracks it, and ToggleMenuStates hides that menu before showing the next.
 * Book discovery copies two bundled EPUBs to the device when neither is present, scans for .epub
 * files through Utils, and Update hands the list to BookController once the book menu is open.
 * Choosing or saving a library stores it through SaveManager, applies its theme to both eye
 * skyboxes and fills the main menu with its books.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIStateManager : MonoBehaviour
{

    public GameObject m_introMenu;
    public GameObject m_themeMenu;
    public GameObject m_libraryMenu;
    public GameObject m_musicMenu;
    public GameObject m_optionsMenu;
    public GameObject m_mainMenu;
    public GameObject m_bookMenu;
    public GameObject m_nameMenu;
    public Game m_mainGame;

    public Material m_theme0SkyboxLeft;
    public Material m_theme0SkyboxRight;
    public Material m_theme1SkyboxLeft;
    public Material m_theme1SkyboxRight;

    public Skybox m_cameraLeftSkybox;
    public Skybox m_cameraRightSkybox;

    public Transform m_cameraEyeLeft;
    public Transform m_cameraEyeRight;

    public Sprite m_theme0Sprite;
    public Sprite m_theme1Sprite;

    public enum MenuState
    {
        None,
        IntroMenu,
        LibraryMenu,
        ThemeMenu,
        MusicMenu,
        OptionsMenu,
        MainMenu,
        BookMenu,
        NameMenu
    }

    /// <summary>
    /// The menu currently shown, whatever the name suggests; None means no menu is up.
    /// </summary>
    private MenuState m_previousMenuState;

    /// <summary>
    /// Set by Callback_OnBookLoadComplete and cleared by UpdateBookMenuData after a single hand-off
    /// to BookController.
    /// </summary>
    private bool m_isBookListLoaded = false;
    private List<string> m_fileList;
    private BookController m_bookController;
    /// <summary>
    /// Starts at NotSet; a failed scan sets LoadBooks, and InitBookList turns a code still at
    /// NotSet into None after scanning.
    /// </summary>
    private int m_bookLoadErrorCode = (int)BookController.ErrorCodes.NotSet;
    private string m_bookErrorString = string.Empty;

    private int m_themeId;

    int counter = 0;



    void Start()
    {
        //activate all menus because they have to be alive to get the component controllers
        m_introMenu.SetActive(true);
        m_themeMenu.SetActive(true);
        m_libraryMenu.SetActive(true);
        m_musicMenu.SetActive(true);
        m_optionsMenu.SetActive(true);
        m_mainMenu.SetActive(true);
        m_bookMenu.SetActive(true);
        m_nameMenu.SetActive(true);

        //initialize the menus
        try
        {
            // A setup failure is only printed, so the menus are still hidden and a first menu is
            // still opened.
            Initialize();
        }
        catch(System.Exception e)
        {
            print("initialize ui failed: " + e.Message);
        }

        //deactive all menus after initialization
        m_introMenu.SetActive(false);
        m_themeMenu.SetActive(false);
        m_libraryMenu.SetActive(false);
        m_musicMenu.SetActive(false);
        m_optionsMenu.SetActive(false);
        m_mainMenu.SetActive(false);
        m_bookMenu.SetActive(false);
        m_nameMenu.SetActive(false);


        if (SaveManager.GetSaveManager().librarySettings != null && SaveManager.GetSaveManager().librarySettings.librarySettings.Count > 0)
        {
            //set the current menu to library menu
            ChangeToLibraryMenu();
        }
        else
        {
            //set the current menu to intro menu
            ToggleMenuStates(MenuState.IntroMenu);
        }
        
    }

    void Initialize() 
    {
        // SetupBookMenu starts a coroutine that may wait on file reads, so the book list can
        // arrive after Start returns.
        SetupLibraryMenu();
        SetupThemeMenu();
        SetupMusicMenu();
        SetupBookMenu();
        
    }

    void Update()
    {
        UpdateBookMenuData();
    }

    public MenuState GetMenuState()
    {
        return m_previousMenuState;
    }

    void UpdateBookMenuData()
    {
        //check if the book has been loaded
        if (m_isBookListLoaded && m_previousMenuState == MenuState.BookMenu)
        {
            m_isBookListLoaded = false;
            print("here");
            print(m_fileList.Count);

            List<BookItemData> bookDataList = new List<BookItemData>();

            
                foreach (string epubFilePath in m_fileList)
                {
                    // Each data item is a new component added to this GameObject.
                    BookItemData bookItemData = gameObject.AddComponent<BookItemData>();
                
                    // The title lies between the last '/' and the last '.': "/a/b/notes.epub"
                    // gives titleStart 5 and titleEnd 10, so the title is "notes"; the full path
                    // serves as BookID.
                    int titleStart = epubFilePath.LastIndexOf('/') + 1;
                    int titleEnd = epubFilePath.LastIndexOf('.');

                    bookItemData.SaveData.Title = epubFilePath.Substring(titleStart, titleEnd - titleStart);
                    bookItemData.SaveData.Author = "default";
                    bookItemData.SaveData.BookID = epubFilePath;
                    bookDataList.Add(bookItemData);
                }
            

            // The scan's error code and message are passed along with the list.
            BookController.singleton.AddBooks(bookDataList, m_bookLoadErrorCode, m_bookErrorString);
            
        }

    }

    /// <summary>
    /// Reset clears the shown libraries before SetupLibraryMenu rebuilds them from the saved
    /// settings.
    /// </summary>
    public void ChangeToLibraryMenu()
    {
        ToggleMenuStates(MenuState.LibraryMenu);
        LibraryController.singleton.Reset();
        SetupLibraryMenu();
    }

    /// <summary>
    /// Builds one data item per saved library, with LibraryID set to its list position;
    /// Callback_SelectLibrary and Callback_DeleteLibrary use that as the index into SaveManager's
    /// list.
    /// </summary>
    private void SetupLibraryMenu()
    {
        int id = 0;

        List<LibraryItemData> libList = new List<LibraryItemData>();

        if (SaveManager.GetSaveManager().librarySettings != null)
        {
            List<LibrarySetting> libSetList = SaveManager.GetSaveManager().librarySettings.librarySettings;

            if (libSetList != null)
            {
                foreach (LibrarySetting librarySetting in libSetList)
                {
                    LibraryItemData libData = gameObject.AddComponent<LibraryItemData>();
                    libData.LibraryName = librarySetting.name;
                    libData.NumBooks = librarySetting.bookList.Count;

                    // Theme 1 is labelled The Library; 0 and any other id fall back to The Study.
                    switch (librarySetting.themeId)
                    {
                        case 1:
                            libData.ThemeName = "The Library";
                            break;
                        case 0:
                        default:
                            libData.ThemeName = "The Study";
                            break;
                    }

                    libData.LibraryID = id;

                    libList.Add(libData);

                    ++id;
                }
            }
        }

        LibraryController.singleton.DeleteLibraryCallback += new DeleteLibraryClickHandler(Callback_DeleteLibrary);
        LibraryController.singleton.ClickLibraryCallback += new LibraryItemClickHandler(Callback_SelectLibrary);
        LibraryController.singleton.AddLibraries(libList);
    }

    public void ChangeToThemeMenu()
    {
        // The theme menu is reset to the last applied theme id before it is shown.
        ThemeController.singleton.FullReset(m_themeId);
        ToggleMenuStates(MenuState.ThemeMenu);
        ThemeController.singleton.ResetCurrentPage();
    }

    public void ChangeToMusicMenu()
    {
        ToggleMenuStates(MenuState.MusicMenu);
        MusicController.singleton.ResetCurrentPage();
    }

    public void ChangeToOptions()
    {
        ToggleMenuStates(MenuState.OptionsMenu);

        ReadingSettings readingSettings = SaveManager.GetSaveManager().readingSettings;

        // Sets the option selectors from the saved reading settings. A camera Z at or below
        // 0.70000005 picks far, a value of 1 or more picks close, and anything in between picks
        // neutral.
        if(readingSettings.musicEnabled)MusicSelectorController.singleton.onClickOn();
        else MusicSelectorController.singleton.onClickOff();

        if (readingSettings.fontSize <= 0.35f)SizeSelectorController.singleton.onClickSmallFont();
        else SizeSelectorController.singleton.onClickLargeFont();

        if (readingSettings.cameraZLoc <= 0.70000005f)PosSelectorController.singleton.onClickFarPos();
        else if (readingSettings.cameraZLoc > 0.70000005f && readingSettings.cameraZLoc < 1f)PosSelectorController.singleton.onClickNeutralPos();
        else PosSelectorController.singleton.onClickClosePos();

        
    }

    public void ChangeToMainMenu()
    {
        // Opens the main menu only when no menu is up or when leaving options, whose changes are
        // saved first; from any other menu the call does nothing.
        if (m_previousMenuState == MenuState.None || m_previousMenuState == MenuState.OptionsMenu)
        {
            if (m_previousMenuState == MenuState.OptionsMenu) m_mainGame.SaveSettings();

            ToggleMenuStates(MenuState.MainMenu);
            MenuController.singleton.Reset();
        }
    }

    public void ChangeToBookMenu()
    {
        ToggleMenuStates(MenuState.BookMenu);
        BookController.singleton.ResetCurrentPage();
    }

    public void ChangeToNameMenu()
    {
        ToggleMenuStates(MenuState.NameMenu);
    }

    /// <summary>
    /// With state None, ToggleState finds no object, so only the book is activated.
    /// </summary>
    public void RemoveMenu()
    {
        m_mainGame.SetBookActive();
        ToggleState(m_previousMenuState, false);
        m_previousMenuState = MenuState.None;
    }

    /// <summary>
    /// The old menu must be hidden before m_previousMenuState is overwritten, or its object would
    /// stay active.
    /// </summary>
    void ToggleMenuStates(MenuState newState)
    {
        ToggleState(m_previousMenuState, false);
        ToggleState(newState, true);
        m_previousMenuState = newState;
    }

    public void PullDownMenu()
    {
        // Only the options and main menus can be dismissed this way.
        if (m_previousMenuState == MenuState.OptionsMenu || m_previousMenuState == MenuState.MainMenu)
        {
            RemoveMenu();
        }
    }

    void ToggleState(MenuState state, bool isActive)
    {
        GameObject newMenuObject = GetCurrentMenuObject(state);

        if (newMenuObject != null)
        {
            newMenuObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// None and unknown states give null, which ToggleState ignores.
    /// </summary>
    GameObject GetCurrentMenuObject(MenuState state)
    {
        GameObject menuObject = null;

        switch (state)
        {
            case MenuState.IntroMenu:
                menuObject = m_introMenu;
                break;
            case MenuState.LibraryMenu:
                menuObject = m_libraryMenu;
                break;
            case MenuState.ThemeMenu:
                menuObject = m_themeMenu;
                break;
            case MenuState.MusicMenu:
                menuObject = m_musicMenu;
                break;
            case MenuState.MainMenu:
                menuObject = m_mainMenu;
                break;
            case MenuState.OptionsMenu:
                menuObject = m_optionsMenu;
                break;
            case MenuState.BookMenu:
                menuObject = m_bookMenu;
                break;
            case MenuState.NameMenu:
                menuObject = m_nameMenu;
                break;
            case MenuState.None:
            default:
                return null;
        }

        return menuObject;
    }


    /// <summary>
    /// Saves a new library from the current selections: the theme comes from ThemeController, the
    /// book IDs from BookController and the name from the NamePanel child. Because
    /// SaveLibrarySetting appends, the last index becomes the current library. The method then
    /// lists that library's books and clears the creation menus.
    /// </summary>
    public void Callback_SaveLibrary()
    {
        LibrarySetting librarySetting = new LibrarySetting();
        librarySetting.themeId = ThemeController.singleton.SelectedThemeID;
        
        // The selected IDs are copied into a new list, so the library does not share
        // BookController's collection.
        string[] selectedBooks = new string[BookController.singleton.SelectedBookIDs.Count];
        BookController.singleton.SelectedBookIDs.CopyTo(selectedBooks);
        librarySetting.bookList = new List<string>(selectedBooks);

        librarySetting.name = m_nameMenu.transform.FindChild("NamePanel").GetComponent<NameController>().RoomName;
        SaveManager.GetSaveManager().SaveLibrarySetting(librarySetting);
        // Gives every chosen book an entry in the book dictionary, which PopulateMainMenu reads by
        // ID.
        SaveManager.GetSaveManager().SaveSelectedBooks(BookController.singleton.GetSelectedBookItemData());
        
        SaveManager.GetSaveManager().currentLibrary = SaveManager.GetSaveManager().librarySettings.librarySettings.Count - 1;
        PopulateMainMenu();
        
        BookController.singleton.FullReset();
        NameController.singleton.FullReset();
        
        RemoveMenu();
    }

    /// <summary>
    /// Registers the two fixed themes, ids 0 and 1, which match the cases in Callback_OnThemeSelect
    /// and SetupLibraryMenu, and routes clicks on the theme page to Callback_OnThemeSelect.
    /// </summary>
    public void SetupThemeMenu()
    {
        ThemeController themeController = ThemeController.singleton;

        List<ThemeItemData> themeItemList = new List<ThemeItemData>();

        ThemeItemData themeData = gameObject.AddComponent<ThemeItemData>();
        themeData.Name = "The Study";
        themeData.Description = "The Classic Study. Perfect for Relaxation";
        themeData.ThemeID = 0;
        themeData.PreviewImage = m_theme0Sprite;
        themeItemList.Add(themeData);

        ThemeItemData theme1Data = gameObject.AddComponent<ThemeItemData>();
        theme1Data.Name = "The Library";
        theme1Data.Description = "A Quiet Japanese Library in the Mountains";
        theme1Data.ThemeID = 1;
        theme1Data.PreviewImage = m_theme1Sprite;
        themeItemList.Add(theme1Data);

        themeController.AddThemes(themeItemList);

        themeController.currentPage.OnThemeClickedHandler += new ThemeClickHandler(Callback_OnThemeSelect);
    }

    public void SetupMusicMenu()
    {
        MusicController musicController = MusicController.singleton;

        List<MusicItemData> musicItemList = new List<MusicItemData>();

        // The loop runs once, giving a single item with id "0_default0", and that item becomes the
        // selected music.
        for (int i = 0; i < 1; ++i)
        {
            MusicItemData musicItem = gameObject.AddComponent<MusicItemData>();
            musicItem.Name = "Classical Mix";
            musicItem.Description = "A mix of Bach to relax while reading";
            musicItem.MusicID = "0_default" + i;
            musicItemList.Add(musicItem);
        }


        musicController.AddMusicItems(musicItemList);
        musicController.SelectedMusicID = musicItemList[0].MusicID;
        
    }

    public void SetupBookMenu()
    {
        StartCoroutine(CopyInitialBooks());
        print("getting epubs");
    }

    /// <summary>
    /// Only stores the results; UpdateBookMenuData passes them on in a later Update.
    /// </summary>
    public void Callback_OnBookLoadComplete(List<string> epubFileList, bool errorOccurred, string errorString)
    {
        m_fileList = epubFileList;
        m_isBookListLoaded = true;

        if (errorOccurred)
        {
            m_bookLoadErrorCode = (int)BookController.ErrorCodes.LoadBooks;
            m_bookErrorString = errorString;
        }

        print("book load complete");
    }

    /// <summary>
    /// Rebuilding afterwards makes LibraryID values match positions in the shortened saved list
    /// again.
    /// </summary>
    void Callback_DeleteLibrary(int libId)
    {
        SaveManager.GetSaveManager().DeleteLibrarySetting(libId);
        LibraryController.singleton.Reset();
        SetupLibraryMenu();
    }

    /// <summary>
    /// libId is the list index from SetupLibraryMenu; it becomes currentLibrary before
    /// PopulateMainMenu reads the book list at that index.
    /// </summary>
    void Callback_SelectLibrary(int libId)
    {
        LibrarySetting libSetting = SaveManager.GetSaveManager().librarySettings.librarySettings[libId];

        m_mainGame.LoadLibrary(libSetting);
        SaveManager.GetSaveManager().currentLibrary = libId;

        Callback_OnThemeSelect(libSetting.themeId);

        PopulateMainMenu();
        RemoveMenu();

    }

    void Callback_NewBookSelected(string bookId)
    {

        m_mainGame.LoadBook(bookId, false);
        RemoveMenu();
    }

    /// <summary>
    /// An unknown id leaves both skyboxes unchanged but is still stored in m_themeId.
    /// </summary>
    public void Callback_OnThemeSelect(int themeId)
    {
        switch (themeId)
        {
            case 0:

                m_cameraLeftSkybox.material = m_theme0SkyboxLeft;
                m_cameraRightSkybox.material = m_theme0SkyboxRight;

                break;
            case 1:

                m_cameraLeftSkybox.material = m_theme1SkyboxLeft;
                m_cameraRightSkybox.material = m_theme1SkyboxRight;

                break;
            default:
                print("Theme not found");
                break;
        }

        m_themeId = themeId;
    }

    /// <summary>
    /// Each book ID in the current library must have an entry in the book dictionary or the lookup
    /// throws; picking a book calls Callback_NewBookSelected.
    /// </summary>
    public void PopulateMainMenu()
    {
        MenuController menuController = MenuController.singleton;

        menuController.FullReset();

        List<string> bookList = SaveManager.GetSaveManager().librarySettings.librarySettings[SaveManager.GetSaveManager().currentLibrary].bookList;
        Dictionary<string, BookItemSaveData> bookSettingsDictionary = SaveManager.GetSaveManager().bookSettingsDictionary;
        List<BookItemData> selectedBookList = new List<BookItemData>(bookList.Count);

        foreach (string bookId in bookList)
        {

            BookItemData bookItemData = menuController.gameObject.AddComponent<BookItemData>();
            
            bookItemData.SaveData = bookSettingsDictionary[bookId];

            selectedBookList.Add(bookItemData);
        }

        MenuController.singleton.Callback = Callback_NewBookSelected;
        menuController.AddBooks(selectedBookList);
        
    }

    /// <summary>
    /// Copies the two bundled books only when neither file exists on the device, reading each
    /// through WWW and yielding until it finishes.
    /// </summary>
    IEnumerator CopyInitialBooks()
    {
        string savePathFrankenstein = "//sdcard/epub/Frankenstein.epub";
        string savePathBrothers = "//sdcard/epub/TheBrothersKaramazov.epub";

        if (!File.Exists(savePathFrankenstein) && !File.Exists(savePathBrothers))
        {
            string frankensteinPath = Path.Combine(Application.streamingAssetsPath, "epub/Frankenstein.epub");
            string brothersPath = Path.Combine(Application.streamingAssetsPath, "epub/TheBrothersKaramazov.epub");

            WWW wwwFrankenstein = new WWW(frankensteinPath);
            yield return wwwFrankenstein;

            WWW wwwBrothers = new WWW(brothersPath);
            yield return wwwBrothers;

            print(wwwFrankenstein.bytes.Length);
            print(wwwBrothers.bytes.Length);

            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory("//sdcard/epub/");

            // A failed read writes no file, so the next launch copies the books again.
            if (string.IsNullOrEmpty(wwwFrankenstein.error) && string.IsNullOrEmpty(wwwBrothers.error))
            {
                using (FileStream fileStream = File.Create(savePathFrankenstein))
                using (FileStream otherFileStream = File.Create(savePathBrothers))
                {
                    var valueResult = wwwFrankenstein.bytes;
                    fileStream.Write(valueResult, 0, valueResult.Length);

                    valueResult = wwwBrothers.bytes;
                    otherFileStream.Write(valueResult, 0, valueResult.Length);

                    fileStream.Close();
                    otherFileStream.Close();
                }
            }
        }

        // The scan runs whether or not a copy happened, so EPUBs already on the device are still
        // found.
        InitBookList();
    }

    void InitBookList()
    {
        // The scan runs without a thread here, so Callback_OnBookLoadComplete has already run when
        // GetFilesFromRoot returns.
        Utils.m_sfCallback += Callback_OnBookLoadComplete;
        Utils.GetFilesFromRoot(".epub");



        // A code still at NotSet means the scan reported no error, so it becomes None; LoadBooks
        // set by the callback is kept.
        if (m_bookLoadErrorCode == (int)BookController.ErrorCodes.NotSet)
        {
            m_bookLoadErrorCode = (int)BookController.ErrorCodes.None;
        }
    }
}
