/*
 * Runs the reading scene: it places the book and its text mesh in front of the first camera,
 * applies the saved distance and font size, and turns gamepad, stick and touchpad input into page
 * turns, moves and menu changes. LoadBook starts the _LoadBook coroutine, which runs Book.Load and
 * then marks the shared static status Finished, with m_errorText set on failure. Update sees
 * Finished once, resets it, and either shows the error and drops the book from the current library
 * or calls FinishLoadingEpub and jumps to the saved location. Settings are saved when the book is
 * shown or hidden and every 900 frames while the book is active.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

public class Game : MonoBehaviour {
    //Book variables
    private Vector3 m_cameraPosition;
    /// <summary>
    /// LoadBook refuses a new load while the status is Running, and Update acts only on Finished
    /// before setting NotStarted again.
    /// </summary>
    private enum BookLoadStatus {
        NotStarted,
        Running,
        Finished
    }

    private enum TurnPageEnum {
        Forward,
        Refresh,
        Backwards
    }


    //Static variables used to describe the position of the book
    private static readonly Vector3 POSITION_VECTOR = new Vector3(-0.011f, -0.02f, 1f);
    private static readonly Quaternion ROTATION_VECTOR = Quaternion.Euler(new Vector3(0, 0, 0));
    /// <summary>
    /// Font sizes in em passed to Book.Zoom; the SetSize methods compare against these values
    /// exactly.
    /// </summary>
    public const float SMALL_FONT_SIZE = 0.25f;
    public const float NEUTRAL_FONT_SIZE = 0.5f;
    public const float LARGE_FONT_SIZE = 0.75f;
    /// <summary>
    /// Book z positions for the distance presets, applied to both the book and the text.
    /// </summary>
    public const float CLOSE_BOOK_POS = 1.2f;
    public const float NEUTRAL_BOOK_POS = 0.9f;
    public const float FAR_BOOK_POS = 0.6f;

    //Book offsets for convenience
    private const float BOOK_X_OFFSET = -0.277f;
    private const float BOOK_Y_OFFSET = 0.4f;
    //---------------------------------------

    public UIStateManager m_uiStateManager;

    //The volatile keyword is used to keep the book loading state atomic across threads.
    private static volatile BookLoadStatus m_bookLoadStatus = BookLoadStatus.NotStarted;
    //Described any exceptions that occurred during book loading. If not-null, we display it at the end of the book's load in the update method.
    private static volatile string m_errorText = null;

    //Initially, the b ook has not been loaded.
    private bool m_bookLoaded = false;

    bool m_isDown = false;

    //Book we are examining
    private Book m_book;
    //Object containing the 3D book mesh
    private GameObject m_bookObject;
    //Contains 3D book text
    private GameObject m_bookTextObject;

    //Packaged asset path
    private string m_assetPath;
    //Whether asset is in StreamingAssets or is local

    bool m_isPackaged = true;


    //Atomic book loading thread
    private Thread m_thread;

    //Used to keep track of the game running state for atomicity
    private bool m_isThreadDone = false;

    //Current book zoom level
    private float m_zoomLevel = 1f;

    //Text content of the pre-loaded 3D text mesh.
    private TextMesh m_textComponent;

    //Used to keep track of when books are switched so state can be changed on the book prefab
    private bool m_isBookActive = false;
    
    /// <summary>
    /// Records whether each button was already handled as down. A press acts once, and the button
    /// is armed again only after it is seen up.
    /// </summary>
    Dictionary<OVRGamepadController.Button, bool> m_previousButton = new Dictionary<OVRGamepadController.Button, bool>(){
            {OVRGamepadController.Button.A, false },
            {OVRGamepadController.Button.B, false },
            {OVRGamepadController.Button.X, false },
            {OVRGamepadController.Button.Y, false }
    };

    // Use this for initialization
    IEnumerator Start () {
        
        // From here on, touchpad events reach OVRTouchpad_TouchHandler.
        InitializeOculus();

        //Wait to initialize our book until we know our camera view
        if (Camera.allCameras[0])
        {
            // LoadSettings needs m_book and both objects, so it waits for InitializeBook to
            // finish.
            yield return StartCoroutine(InitializeBook());

            LoadSettings();
        }
    }

    void InitializeOculus()
    {
        OVRTouchpad.TouchHandler += OVRTouchpad_TouchHandler;
        OVRPlugin.cpuLevel = 2;
        OVRPlugin.gpuLevel = 2;
    }

    IEnumerator InitializeBook(){
        //Load our prefabs
        m_cameraPosition = Camera.allCameras[0].gameObject.transform.position;

        Debug.Log(m_cameraPosition);

        // The prefab carries the Book component that is fetched into m_book below.
        m_bookObject = (GameObject)Instantiate(Resources.Load("prefab_book"), POSITION_VECTOR, ROTATION_VECTOR);
        m_bookObject.transform.localScale = new Vector3(0.4947802f, 0.6597071f, 0.6597071f);
        // false skips SaveSettings, which would use m_book before it is assigned below.
        SetBookInactive(false);

        // The text mesh takes the book's z, and later moves keep the two at the same depth.
        m_bookTextObject = (GameObject)Instantiate(Resources.Load("prefab_bookText"), new Vector3(-0.2528f, 0.3022f, m_bookObject.transform.position.z), ROTATION_VECTOR);
        m_textComponent = m_bookTextObject.GetComponent<TextMesh>();
        m_textComponent.fontSize = 12;
        m_textComponent.text = string.Empty; 
        m_textComponent.color = Color.black;
        // TEXT_SCALE of 0.015 shrinks the 12-point mesh text down to book size.
        m_bookTextObject.transform.localScale = new Vector3(TEXT_SCALE, TEXT_SCALE, 1f);
        m_bookTextObject.SetActive(true);

        m_book = m_bookObject.GetComponent<Book>();

        // Yielding a plain object makes the coroutine resume one frame later and then end.
        yield return m_book;
        
    }

    private void LoadSettings()
    {
        // Only z is restored; x and y keep their spawn values, and the text object is moved to the
        // same z.
        m_bookObject.transform.position = new Vector3(m_bookObject.transform.position.x, m_bookObject.transform.position.y, SaveManager.GetSaveManager().readingSettings.cameraZLoc);
        m_bookTextObject.transform.position = new Vector3(m_bookTextObject.transform.position.x, m_bookTextObject.transform.position.y, m_bookObject.transform.position.z);
        m_zoomLevel = SaveManager.GetSaveManager().readingSettings.fontSize;
        m_book.Zoom(m_zoomLevel);
    }

    public void SaveSettings(){
        Debug.Log("Save");
        // Reading settings are always saved, but the library records the current book only when
        // one exists and is not mid-load.
        SaveManager.GetSaveManager().SaveReadingSettings(m_book, m_bookObject.transform.position.z, m_zoomLevel);

        if (m_book && !m_book.isLoading){
            SaveManager.GetSaveManager().SaveLibraryWithCurrentBook(m_book.assetPath);
        }
    }

    private const int LOCATION_CACHE_SIZE = 200;
	// Update is called once per frame
    private const float TEXT_SCALE = 0.015f;
    private const int SAVE_FRAMES = 900; //Save frame roughly every 15 seconds

	void Update () {
        int time = Time.frameCount;
        // Settings are saved on frames divisible by 900, and the saveBook script runs on frames
        // divisible by 899, e.g. 899 then 900, 1798 then 1800. A frame divisible by both only
        // saves.
        if (time % SAVE_FRAMES == 0 && m_isBookActive)
        {
            SaveSettings();
        } else if (time % (SAVE_FRAMES - 1) == 0 && m_isBookActive)
        {
            WebViewWrapper.GetWebViewObject().EvaluateJS("javascript:alert(saveBook())");
        }

        // Touch state is refreshed before ProcessInput reads input.
        InputManager.GetInputManager().Update();
        ProcessInput();
        //If the book is loaded and we are not yet out of the book load thread, we can finish loading our book
        if (m_bookLoadStatus == BookLoadStatus.Finished)
        {
            // The status is reset first so that each finished load is handled only once.
            m_bookLoadStatus = BookLoadStatus.NotStarted;
            //If we have an error, display it.
            if (m_errorText != null){
                m_textComponent.text = m_errorText;
                // The failed path is removed from the current library's list and cleared as its
                // last book, so it is not reopened.
                SaveManager.GetSaveManager().librarySettings.librarySettings[SaveManager.GetSaveManager().currentLibrary].bookList.Remove(m_assetPath);
                SaveManager.GetSaveManager().librarySettings.librarySettings[SaveManager.GetSaveManager().currentLibrary].previousBookName = null;
                OVRPlugin.cpuLevel = 1;
                OVRPlugin.gpuLevel = 1;
                // NotLoaded lets LoadBook accept the next request.
                WebViewWrapper.loadState = WebViewWrapper.LoadState.NotLoaded;
            } else
            {
                //Else, read out behavior

                m_book.FinishLoadingEpub();
            
                // Any saved location for this path is sent to Book.goto after loadEpub has been
                // issued.
                var loadLocation = SaveManager.GetSaveManager().GetBookLoadLocation(m_book.assetPath);
            
                Debug.Log("load location " + m_book.assetPath + ": " + loadLocation);
                if (loadLocation != null)
                {
                    string cmd = "Book.goto(" + "\"" + loadLocation + "\");";
                    print(cmd);
                    WebViewWrapper.GetWebViewObject().EvaluateJS(cmd);
                } else
                {
                    print("loadlocation is null");
                }
            }
            // Cleared on both paths so an old message cannot show again after a later load.
            m_errorText = null;
        }
    }

    /// <summary>
    /// The else-if chain handles at most one new press per frame, in the order A, B, X, Y. A turns
    /// forward and B turns back, while X and Y only set their flags. A held button that lost to an
    /// earlier one keeps its flag false, so it acts on a later frame.
    /// </summary>
    void ProcessInput(){
        // Compare the current state of gamepad button A with the state it had during the last Update call
        if (OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.A) && !m_previousButton[OVRGamepadController.Button.A])
        {
            m_previousButton[OVRGamepadController.Button.A] = true;
            m_book.GetNextPage();
        } else if (OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.B) && !m_previousButton[OVRGamepadController.Button.B])
        {
            m_previousButton[OVRGamepadController.Button.B] = true;
            m_book.GetPreviousPage();
        }
        else if (OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.X) && !m_previousButton[OVRGamepadController.Button.X])
        {
            m_previousButton[OVRGamepadController.Button.X] = true;
        }
        else if (OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.Y) && !m_previousButton[OVRGamepadController.Button.Y])
        {
            m_previousButton[OVRGamepadController.Button.Y] = true;
        }
        
        // A button is armed again only when it is seen up, so holding A turns one page, not one
        // page per frame.
        if (!OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.A))
        {
            m_previousButton[OVRGamepadController.Button.A] = false;
        }

        if (!OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.B))
        {
            m_previousButton[OVRGamepadController.Button.B] = false;
        }

        if (!OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.X))
        {
            m_previousButton[OVRGamepadController.Button.X] = false;
        }

        if (!OVRGamepadController.GPC_GetButtonDown(OVRGamepadController.Button.Y))
        {
            m_previousButton[OVRGamepadController.Button.Y] = false;
        }

        // Stick values within ±0.1 are ignored. Outside that range the book and text move by 0.05
        // times the deflection each frame, e.g. yAxis 0.5 moves z by 0.025.
        float yAxis = OVRGamepadController.GPC_GetAxis(OVRGamepadController.Axis.LeftYAxis);

        if (yAxis > 0.1f || yAxis < -0.1f)
        {
            m_bookObject.transform.position = new Vector3(m_bookObject.transform.position.x, m_bookObject.transform.position.y, (m_bookObject.transform.position.z + 0.05f * yAxis));
            m_bookTextObject.transform.position = new Vector3(m_bookTextObject.transform.position.x, m_bookTextObject.transform.position.y, (m_bookTextObject.transform.position.z + 0.05f * yAxis));
        }
    }

    void OVRTouchpad_TouchHandler(object sender, System.EventArgs e)
    {
        OVRTouchpad.TouchArgs touchArgs = e as OVRTouchpad.TouchArgs;
        // Left and right swipes turn pages, an up swipe opens the main menu and hides the book
        // with a save, and a down swipe opens the pull-down menu.
        switch (touchArgs.TouchType)
        {
            case OVRTouchpad.TouchEvent.Left:
                m_book.GetNextPage();
                break;

            case OVRTouchpad.TouchEvent.Right:
                m_book.GetPreviousPage();
                break;

            case OVRTouchpad.TouchEvent.Up:
                
                m_uiStateManager.ChangeToMainMenu();
                SetBookInactive(true);
                break;

            case OVRTouchpad.TouchEvent.Down:
                m_uiStateManager.PullDownMenu();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Loads a book into the game view
    /// </summary>
    /// <param name="assetPath">The path to the packaged asset</param>
    public void LoadBook(string assetPath, bool isPackaged){
        // A running load can be detected three ways: the shared status, the book's own flag and
        // the web view's load state. Any one of them blocks a new load and shows the message on
        // the text mesh.
        if (m_bookLoadStatus == BookLoadStatus.Running || m_book.isLoading || WebViewWrapper.loadState == WebViewWrapper.LoadState.Loading){
            string error = "Cannot load book while another book is loading";
            print(error);
            m_textComponent.text = error;
            return;
        }

        // The outgoing book's settings and place are saved before m_assetPath changes.
        SaveSettings();

        // Kept so that Update can remove a failed book from the library by its path.
        m_assetPath = assetPath;
        WebViewWrapper.GetWebViewObject().ResetDataString();
        // Set before the coroutine starts, so a second call in the same frame is refused.
        m_bookLoadStatus = BookLoadStatus.Running;
        
        WebViewWrapper.loadState = WebViewWrapper.LoadState.Loading;

        // The levels stay raised until Book.Update lowers them on the first page image, or until
        // Update lowers them on an error.
        OVRPlugin.cpuLevel = 3;
        OVRPlugin.gpuLevel = 3;

        // The load runs as a coroutine on the main thread. isPackaged is not passed on; false is
        // always used.
        StartCoroutine(_LoadBook(assetPath, false));
    }




    /// <summary>
    /// Factorized editor function. 
    /// </summary>
    public IEnumerator _LoadBook(string assetPath, bool isPackaged)
    {
        // Waits one frame, so the caller has closed its menu before the book's text is cleared.
        yield return null;
        m_textComponent.text = string.Empty;
        // The book's coroutine runs to its end before its error flag is read.
        yield return StartCoroutine(m_book.Load(assetPath, isPackaged));

        if (m_book.didErrorOccur)
        {
            m_errorText = "Book load of: " + assetPath + " failed. Removing book from current library";
        }

        // m_errorText is written before this, so Update never sees Finished without the message.
        m_bookLoadStatus = BookLoadStatus.Finished;
    }

    public void LoadLibrary(LibrarySetting librarySetting)
    {
        print("Previous book name: " + librarySetting.previousBookName);
        // Reopens the library's last book by its stored path.
        LoadBook(librarySetting.previousBookName, false);
    }

    public void SetBookActive()
    {
        // The current library's entry is looked up by SaveManager's currentLibrary index.
        LibrarySetting currentLibrary = SaveManager.GetSaveManager().librarySettings.librarySettings[SaveManager.GetSaveManager().currentLibrary];

        // When the library has no last book, the text mesh prompts the user to pick one.
        if (currentLibrary.previousBookName == null || currentLibrary.previousBookName == string.Empty)
        {
            m_textComponent.text = "Swipe up to select a book";
        }

        // The levels are lowered only when no load is running, so a load keeps its raised levels.
        if (!m_book.isLoading)
        {
            OVRPlugin.cpuLevel = 1;
            OVRPlugin.gpuLevel = 1;
        }

        SaveSettings();
        // While this is true, Update runs the periodic saves.
        m_isBookActive = true;
        m_bookObject.GetComponent<Renderer>().enabled = true;
    }

    public void SetBookInactive(bool shouldSave = true)
    {
        // Hiding the book restores level 2, the same level InitializeOculus sets at startup.
        OVRPlugin.cpuLevel = 2;
        OVRPlugin.gpuLevel = 2;

        if (shouldSave)
        {
            SaveSettings();
        }
        m_isBookActive = false;
        // Only the renderer is turned off; the text mesh stays active.
        m_bookObject.GetComponent<Renderer>().enabled = false;
    }

    private void ZoomIn(){
        // The bound is checked before the step, so the level can end one step past 2, e.g. 1.95
        // goes to 2.05.
        if (m_zoomLevel < 2f)
        {
            m_zoomLevel += 0.1f;
            m_book.Zoom(m_zoomLevel);
        }

    }

    private void ZoomOut()
    {
        // In the same way, 0.05 steps down to -0.05 here.
        if (m_zoomLevel > 0f)
        {
            m_zoomLevel -= 0.1f;
            m_book.Zoom(m_zoomLevel);
        }

    }

    public void SetSizeSmall()
    {
        // The script call is skipped when the sizes are equal; the float comparison is exact.
        if (m_zoomLevel != SMALL_FONT_SIZE)
        {
            m_zoomLevel = SMALL_FONT_SIZE;
            m_book.Zoom(m_zoomLevel);
        }
    }

    public void SetSizeNeutral()
    {
        if (m_zoomLevel != NEUTRAL_FONT_SIZE)
        {
            m_zoomLevel = NEUTRAL_FONT_SIZE;
            m_book.Zoom(m_zoomLevel);
        }
    }

    public void SetSizeLarge()
    {
        if (m_zoomLevel != LARGE_FONT_SIZE)
        {
            m_zoomLevel = LARGE_FONT_SIZE;
            m_book.Zoom(m_zoomLevel);
        }
    }

    public void SetBookClose()
    {
        // The book and then the text take the preset z, and a book already at that z is left as it
        // is.
        if (m_bookObject.transform.position.z != CLOSE_BOOK_POS)
        {
            m_bookObject.transform.position = new Vector3(m_bookObject.transform.position.x, m_bookObject.transform.position.y, CLOSE_BOOK_POS);
            m_bookTextObject.transform.position = new Vector3(m_bookTextObject.transform.position.x, m_bookTextObject.transform.position.y, m_bookObject.transform.position.z);
        }
    }

    public void SetBookNeutral()
    {
        if (m_bookObject.transform.position.z != NEUTRAL_BOOK_POS)
        {
            m_bookObject.transform.position = new Vector3(m_bookObject.transform.position.x, m_bookObject.transform.position.y, NEUTRAL_BOOK_POS);
            m_bookTextObject.transform.position = new Vector3(m_bookTextObject.transform.position.x, m_bookTextObject.transform.position.y, m_bookObject.transform.position.z);
        }
    }

    public void SetBookFar()
    {
        if (m_bookObject.transform.position.z != FAR_BOOK_POS)
        {
            m_bookObject.transform.position = new Vector3(m_bookObject.transform.position.x, m_bookObject.transform.position.y, FAR_BOOK_POS);
            m_bookTextObject.transform.position = new Vector3(m_bookTextObject.transform.position.x, m_bookTextObject.transform.position.y, m_bookObject.transform.position.z);
        }
    }


}
