/*
 * Keeps one lazily created web view and a static load state that other code checks before asking
 * the page for data. The first GetWebViewObject call builds the object and registers a message
 * handler that sets the state to Loaded when the page sends the PageFinishedLoading id.
 */
using UnityEngine;

public class WebViewWrapper {

	public enum LoadState
	{
		NotLoaded,
		Loading,
		Loaded
	}
	static LoadState m_loadState;

	static private WebViewObject m_webViewObject = null;
	static public LoadState loadState { get{ return m_loadState; } set { m_loadState = value; }}

	static public WebViewObject GetWebViewObject()
	{
        if (m_webViewObject == null)
        {
            m_webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();

            // Call init before opening the page.
            m_webViewObject.Init(
                (msg) =>
                {
                    try
                    {
                        // A message that is not an integer throws here and is dropped by the empty
                        // catch.
                        int id = int.Parse(msg);

                        if (id == (int)DeviceBridgeWebView.JSMessageId.PageFinishedLoading)
                        {
                            WebViewWrapper.loadState = WebViewWrapper.LoadState.Loaded;
                            Debug.Log("loaded");
						
                        }

                    }
                    catch (System.Exception)
                    {


                    }

                });

            // Set margin, if you want full size, do not call SetMargins.
            m_webViewObject.SetMargins(0, 0, 2045, 770);
        }


		return m_webViewObject;
	}


}
