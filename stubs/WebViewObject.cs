// Stand-in for the web view plugin (a renderer that cannot be had here): it keeps what the scripts
// set, acts on their JS calls as main.js and epub.js would, and renders nothing: each frame is a
// blank placeholder image.
using System;
using System.IO;
using UnityEngine;

public static class DeviceBridgeWebView
{
    // The ids that the page sends through Unity.call.
    public enum JSMessageId
    {
        PageFinishedLoading = 1
    }
}

public class WebViewObject : MonoBehaviour
{
    // A 1x1 white PNG.
    static readonly byte[] BLANK_FRAME = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    Action<string> m_callback;
    bool m_newFrame;
    int m_finishedFrame;
    string m_dataString;
    bool m_touching;
    float m_touchX;
    float m_touchY;

    // The page loaded, the book shown and its location.
    public string url { get; private set; }

    public string bookPath { get; private set; }

    public string location { get; private set; }

    public bool visibility { get; private set; }

    public int[] margins { get; private set; }

    public void Init(Action<string> callback)
    {
        m_callback = callback;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        margins = new[] { left, top, right, bottom };
    }

    public void SetVisibility(bool visible)
    {
        visibility = visible;
    }

    public void LoadURL(string url)
    {
        if (File.Exists(url.StartsWith("file://") ? url.Substring("file://".Length) : url))
        {
            this.url = url;
        }
        else
        {
            Debug.Log("WebView: no page at " + url);
        }
    }

    // Every script evaluated gives one new frame; before the page is loaded, or before loadEpub
    // makes its Book, the page runs nothing.
    public void EvaluateJS(string js)
    {
        Debug.Log("EvaluateJS: " + js);
        m_newFrame = true;
        int page;
        int.TryParse(location, out page);
        if (url == null)
        {
            return;
        }
        else if (js.StartsWith("loadEpub("))
        {
            bookPath = Argument(js);
            location = "0";
            m_finishedFrame = Time.frameCount + 1;
        }
        else if (bookPath == null)
        {
            return;
        }
        else if (js.StartsWith("Book.nextPage("))
        {
            location = (page + 1).ToString();
        }
        else if (js.StartsWith("Book.prevPage("))
        {
            location = Math.Max(0, page - 1).ToString();
        }
        else if (js.StartsWith("Book.goto("))
        {
            location = Argument(js);
        }
        else if (js.Contains("alert(saveBook())"))
        {
            m_dataString = location;
        }
    }

    // The text between the first and the last double quote.
    static string Argument(string js)
    {
        int start = js.IndexOf('"') + 1;
        return js.Substring(start, js.LastIndexOf('"') - start);
    }

    // The book shown sends PageFinishedLoading on the frame after loadEpub, as main.js does.
    void Update()
    {
        if (m_finishedFrame != 0 && Time.frameCount >= m_finishedFrame)
        {
            m_finishedFrame = 0;
            m_callback(((int)DeviceBridgeWebView.JSMessageId.PageFinishedLoading).ToString());
        }
    }

    public bool ShouldUpdateTexture()
    {
        bool newFrame = m_newFrame;
        m_newFrame = false;
        return newFrame;
    }

    public byte[] GetWebviewTexture()
    {
        return BLANK_FRAME;
    }

    public string GetDataString()
    {
        return m_dataString;
    }

    public void ResetDataString()
    {
        m_dataString = null;
    }

    // The touch on the page, which tests set.
    public void SetTouch(bool touching, float x, float y)
    {
        m_touching = touching;
        m_touchX = x;
        m_touchY = y;
    }

    public bool TouchHappened()
    {
        return m_touching;
    }

    public float GetTouchXPosition()
    {
        return m_touchX;
    }

    public float GetTouchYPosition()
    {
        return m_touchY;
    }
}
