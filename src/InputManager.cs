using UnityEngine;

/// <summary>
/// Lazily created singleton. Game.Update calls Update once per frame, so the state follows the web
/// view's touch flag.
/// </summary>
public class InputManager {
    private enum MouseState {
        Released,
        Pressed,
        JustReleased,
        JustPressed
    }

    //MouseState give us states for buttons. Intended to mimick Unity crappy-ass Input manager a bit better 
    private MouseState m_mouseState;

    //[0,0] is the top left corner of the webview, [100, 100] is the bottom right corner of the webview
    private Vector3 m_mousePos = new Vector3(0f,0f,0f);
    private static InputManager m_inputManager = null;

    public static InputManager GetInputManager()
    {
        if (m_inputManager == null)
        {
            m_inputManager = new InputManager();
        }
        return m_inputManager;
    }

    public bool MouseDown()
    {
        return m_mouseState == MouseState.JustPressed;
    }

    public bool MouseUp()
    {
        return m_mouseState == MouseState.JustReleased;
    }

    public Vector3 GetMousePos()
    {
        return m_mousePos;
    }

    //Used to update the state of buttons on state change. Keeps everything working when a screen is
    //left or touched
    public void Update()
    {
        WebViewObject wvo = WebViewWrapper.GetWebViewObject();

        bool touchHappened = wvo.TouchHappened();

        // Just* states last a single frame: Released, JustPressed, Pressed, JustReleased, then
        // Released.
        if ((m_mouseState == MouseState.Released || m_mouseState == MouseState.JustReleased) && touchHappened)
        {
            m_mouseState = MouseState.JustPressed;
        } else if (m_mouseState == MouseState.JustPressed && touchHappened)
        {
            m_mouseState = MouseState.Pressed;
        } else if ((m_mouseState == MouseState.Pressed || m_mouseState == MouseState.JustPressed) && !touchHappened)
        {
            m_mouseState = MouseState.JustReleased;
        } else if (m_mouseState == MouseState.JustReleased && !touchHappened)
        {
            m_mouseState = MouseState.Released;
        }
        // The position updates only while pressed, so after release it keeps the last touch. The
        // sign is inverted from the web view's values.
        if (m_mouseState == MouseState.Pressed || m_mouseState == MouseState.JustPressed)
        {
            m_mousePos.x = -wvo.GetTouchXPosition();
            m_mousePos.y = -wvo.GetTouchYPosition();
        }
        
    }
}
