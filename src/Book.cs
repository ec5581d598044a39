/*
 * Shows an EPUB book as a texture on this object's renderer by driving a web view. Start finds the
 * web view, unpacks the epub.js bundle into the temporary cache unless it is already there, copies
 * main.js and main.html there through CacheTemporaryFile and loads the page. Load is a coroutine
 * that copies or locates a book zip, extracts it into the persistent epub folder and records that
 * folder in m_loadString. FinishLoadingEpub must be called afterwards to hand that folder to the
 * page's script. Update pulls new page images from the web view each frame, while the page and
 * zoom methods send script calls to it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Ionic.Zip;

public class Book : MonoBehaviour {

   
    //Paths to cache file
    string EPUB_JS_CACHE_PATH { get { return Path.Combine(Application.temporaryCachePath, "epub.js"); } }
    string EPUB_JS_ZIP_ASSET_PATH { get { return Path.Combine(Application.streamingAssetsPath, "epub.js.zip"); } }
    string EPUB_JS_CACHE_ASSET_PATH { get { return Path.Combine(Application.temporaryCachePath, "epub.js.zip"); } }
    /// <summary>
    /// Every book is extracted into this one folder, and Load empties it first, so only the latest
    /// book's files are kept.
    /// </summary>
    string EPUB_BOOK_CACHE_ASSET_PATH { get { return Path.Combine(Application.persistentDataPath, "epub/"); } }

    WebViewObject m_webViewObject;

    int m_pageEndIndex;

    float m_pageWidth;
    float m_pageHeight;
    float m_totalPercentChanged;

    string m_name;
    string m_assetPath;

    bool m_isLoading;

    Texture2D m_currentTexture;

    bool m_didErrorOccur;

    string m_loadString;

    /// <summary>
    /// Last font size in em; FinishLoadingEpub sends it again after a book loads when it differs
    /// from 1.
    /// </summary>
    float m_zoomAmount = 1.0f;
   
    /// <summary>
    /// Gets the name of the book
    /// </summary>
    /// <value>Name</value>
    public string bookName
    {
        get
        {
            return m_name;
        }
    }

    public string assetPath
    {
        get
        {
            return m_assetPath;
        }
    }

    public bool isLoading
    {
        get
        {
            return m_isLoading;
        }
    }

    public bool didErrorOccur
    {
        get
        {
            return m_didErrorOccur;
      }
   }

    // Use this for initialization
    IEnumerator Start () {
        // Runs first so that m_webViewObject is set before main.html is loaded into it.
        InitializeWebView();
        //If we have already extracted the webview html file, just skip it
        if(Directory.Exists(EPUB_JS_CACHE_PATH)){
            print("Epub JS Zip Already Loaded!");
        }
        else {
            // Start waits here so the extracted files exist before the page that uses them is
            // cached and loaded.
            yield return StartCoroutine(ExtractEpubJSZip());
        }
           
        // Update's LoadImage later replaces both the size and the contents with each decoded page
        // image.
        m_currentTexture = new Texture2D(540, 720, TextureFormat.ETC2_RGBA8, true, true);
        m_currentTexture.filterMode = FilterMode.Trilinear;

        // main.js is copied before main.html so the script beside the page already exists when the
        // page loads; its callback does nothing.
        yield return StartCoroutine(CacheTemporaryFile(Path.Combine(Application.streamingAssetsPath, "main.js"), "main.js", false, dst  => {
        }));
        // The cache path reaches LoadMainHTML only after main.html has been written.
        yield return StartCoroutine(CacheTemporaryFile(Path.Combine(Application.streamingAssetsPath, "main.html"), "main.html", false, dst => {
            LoadMainHTML(dst);
        }));
    }

    void Update(){
        if (m_webViewObject != null)
        {
            // A new image is fetched only when the web view reports one, so frames with no change
            // do no decoding.
            bool updatedTexture = m_webViewObject.ShouldUpdateTexture();
            if(updatedTexture){
                // Any new image counts as the end of loading and clears the flag that Load set.
                m_isLoading = false;
                // The levels are raised for the decode and upload below, then dropped to 1 right
                // after.
                OVRPlugin.cpuLevel = 3;
                OVRPlugin.gpuLevel = 3;
                byte[] data = m_webViewObject.GetWebviewTexture();
                // LoadImage decodes PNG or JPG bytes and resizes the texture to match them.
                m_currentTexture.LoadImage(data);
                GetComponent<Renderer>().material.mainTexture = m_currentTexture;
                OVRPlugin.cpuLevel = 1;
                OVRPlugin.gpuLevel = 1;
            }
        }
    }

    //Loads a book
    public IEnumerator Load(string zipFileName, bool isPackaged){
        // isLoading stays true until Update shows the first page image or one of the error paths
        // clears it.
        m_isLoading = true;
        m_didErrorOccur = false;
        if (isPackaged)
        {
            // zipFileName is appended with no separator, so a packaged name must begin with one,
            // e.g. "/book.epub".
            WWW www = new WWW(Application.streamingAssetsPath + zipFileName);

            while (!www.isDone)
            {
                yield return null;
            }

            if (!Directory.Exists(EPUB_BOOK_CACHE_ASSET_PATH))
            {
                try
                {
                    Directory.CreateDirectory(EPUB_BOOK_CACHE_ASSET_PATH);
                } catch (IOException)
                {
                    print("Directory alreadyu exists");
                }
            }

            // The packaged copy is written into the same folder the book is then extracted into.
            m_assetPath = EPUB_BOOK_CACHE_ASSET_PATH + zipFileName;

            File.WriteAllBytes(assetPath, www.bytes);
        }
        else
        {
            // Unpackaged books are read in place from the given path.
            m_assetPath = zipFileName;
        }

        // A missing file, or one that is not a zip, only sets the error flag; the caller reads
        // didErrorOccur after the coroutine ends.
        if (!(File.Exists(assetPath)) || !ZipFile.IsZipFile(assetPath))
        {
            m_isLoading = false;
            m_didErrorOccur = true;
         
        } else
        {
            ZipFile currentFile = ZipFile.Read(m_assetPath);
          
            print("Epub book cache asset path: " + EPUB_BOOK_CACHE_ASSET_PATH);

            // Keeps the text from the last '/' on, slash included, e.g. "/books/a.epub" gives
            // "/a.epub"; it is only printed.
            string bookName = zipFileName.Substring(zipFileName.LastIndexOf('/'));
            print("Epub book path: " + bookName);
            string bookPath = EPUB_BOOK_CACHE_ASSET_PATH;


            // The folder is deleted with its contents and then recreated, so files from an earlier
            // book never mix with this one.
            if (Directory.Exists(bookPath))
            {
                Directory.Delete(bookPath, true);
                print("directory does not exist");
            }


            print("created directory at: " + bookPath);
            Directory.CreateDirectory(bookPath);
            try
            {
                foreach (ZipEntry entry in currentFile.Entries)
                {
                    // Entries that resolve outside bookPath, such as "../x", are skipped instead
                    // of extracted.
                    if (!IsWithinFolder(bookPath, entry.FileName))
                    {
                        print("Skipping entry outside book folder: " + entry.FileName);
                        continue;
                    }
                    entry.Extract(bookPath);
                }
            } catch (ZipException)
            {
                // A failed extraction sets the error flags, but m_loadString is still set below.
                UnityEngine.Debug.Log("Zip error");
                m_isLoading = false;
                m_didErrorOccur = true;
            }
            // Dispose runs after both the normal path and the ZipException path.
            currentFile.Dispose();

            // FinishLoadingEpub acts only once this is non-null.
            m_loadString = bookPath;
            print("Loading with: " + m_loadString);
        }
    }

    public void GetNextPage()
    {
        print("Book next page");
        // The raised levels cover the page render; Book.Update lowers them to 1 when the new image
        // arrives.
        OVRPlugin.gpuLevel = 3;
        OVRPlugin.cpuLevel = 3;
        m_webViewObject.EvaluateJS("Book.nextPage()");

    }

    public void GetPreviousPage()
    {
        print("Book prev page");
        OVRPlugin.gpuLevel = 3;
        OVRPlugin.cpuLevel = 3;
        m_webViewObject.EvaluateJS("Book.prevPage()");
    }

    public void Zoom(float zoomAmount)
    {
        m_zoomAmount = zoomAmount;
        // InvariantCulture keeps a '.' decimal point, so 0.25 becomes "0.25em" on any device
        // locale.
        m_webViewObject.EvaluateJS("Book.setStyle(\"font-size\", \"" + zoomAmount.ToString(System.Globalization.CultureInfo.InvariantCulture) + "em\")");
        OVRPlugin.cpuLevel = 3;
        OVRPlugin.gpuLevel = 3;
        print("zoom level: " + zoomAmount);
    }

    void InitializeWebView()
    {
        //Links our WebViewObject that makes webview calls
        m_webViewObject = WebViewWrapper.GetWebViewObject();
        if (m_webViewObject == null)
        {
            print("Is null");
        }
    }
    
    IEnumerator ExtractEpubJSZip()
    {
        string tempPath = null;
        // The zip is copied as bytes into the temporary cache, and the callback sets tempPath
        // before ZipFile.Read uses it.
        yield return StartCoroutine(CacheTemporaryFile(EPUB_JS_ZIP_ASSET_PATH, "epub.js.zip", true, dst => {
            tempPath = dst;
        }));

        print("Extracted path: " + tempPath);

        ZipFile currentFile = ZipFile.Read(tempPath);
        print("Zipfile entries: "  + currentFile.Entries.Count);
        try
        {
            
            // Existing files are overwritten, and a ZipException is only logged.
            currentFile.ExtractAll(EPUB_JS_CACHE_PATH, ExtractExistingFileAction.OverwriteSilently);
        } catch (ZipException)
        {
            print("Zip error");
        }
        currentFile.Dispose();
        
    }

    /// <summary>
    /// Resolves the entry against the base folder and accepts it only if the full path starts with
    /// the base. The separator added to root stops a sibling such as "epub2/x" from matching
    /// "epub". A path that GetFullPath rejects with ArgumentException counts as outside.
    /// </summary>
    private static bool IsWithinFolder(string baseFolder, string entryName)
    {
        try
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, System.StringComparison.Ordinal);
        } catch (System.ArgumentException)
        {
            return false;
        }
    }

    void LoadMainHTML(string htmlPath){
        // A missing file is only logged, and the web view is left without a page.
        if (File.Exists(htmlPath))
        {
            string htmlUrl = "file://" + htmlPath;
            print("File found at: " + htmlUrl);
            m_webViewObject.LoadURL(htmlUrl);
        } else
        {
            print("File not found at " + htmlPath);
        }
    }

    /// <summary>
    /// Reads startPath through WWW and writes it to temporaryCachePath under cacheName, as raw
    /// bytes or as text, then passes the written path to result. A later call with the same
    /// cacheName overwrites the file.
    /// </summary>
    IEnumerator CacheTemporaryFile(string startPath, string cacheName, bool isBytes, System.Action<string> result){
        string dst = Path.Combine(Application.temporaryCachePath, cacheName);
        WWW www = new WWW(startPath);
        while (!www.isDone)
        {
            yield return null;
        }

        if (isBytes)
        {
            File.WriteAllBytes(dst, www.bytes);
        } else
        {
            File.WriteAllText(dst, www.text);
        }

        //Return the destination path for further use in the calling method
        result(dst);
    }

    public void FinishLoadingEpub()
    {
        // m_loadString is null until Load has extracted a book, so this does nothing before then.
        if (m_loadString != null)
        {
            print("Talking to webview...");
            // The folder path is placed inside double quotes in the script text as it stands.
            m_webViewObject.EvaluateJS("loadEpub(\"" + m_loadString + "\")");
            print("epub stuff: " + "loadEpub(\"" + m_loadString + "\")");
            // The zoom is sent again, right after loadEpub, only when it differs from the default
            // 1.
            if (m_zoomAmount != 1.0f)
            {
                Zoom(m_zoomAmount);
            }
            m_webViewObject.EvaluateJS("epubBody()");
            m_webViewObject.SetVisibility(true);
        }
    }
}
