// The program that starts the reader, doing Unity's part and no more: it builds the scene, runs
// the frames, and turns typed commands into the scene's button clicks and the headset's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    // Frames run after each command, so that what it started can go on.
    const int FRAMES_PER_COMMAND = 5;

    readonly Scene m_scene;
    readonly List<Button> m_buttons = new List<Button>();

    public Player(string sceneName, string dataDir)
    {
        Engine.Load(Path.Combine(dataDir, "persistent"), Path.Combine(dataDir, "cache"));
        m_scene = new Scene(sceneName);
        Frames(FRAMES_PER_COMMAND);
    }

    // Player.exe [--scene NAME] [DATA_DIR]; reads commands until the end of the input.
    public static int Main(string[] args)
    {
        string sceneName = "main";
        string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length) sceneName = args[++i];
            else dataDir = args[i];
        }
        Player player = new Player(sceneName, dataDir);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line));
        }
        return 0;
    }

    // Runs one command and returns what it shows.
    public string Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        try
        {
            switch (words[0])
            {
                case "frames":
                    Frames(int.Parse(words[1]));
                    break;
                case "look":
                    return Look();
                case "call":
                    Call(words[1], words[2]);
                    break;
                case "click":
                    Invoke(m_buttons[int.Parse(words[1]) - 1].onClick.Invoke);
                    break;
                case "swipe":
                    OVRTouchpad.Swipe((OVRTouchpad.TouchEvent)Enum.Parse(typeof(OVRTouchpad.TouchEvent), words[1], true));
                    break;
                case "press":
                    OVRGamepadController.Button button = (OVRGamepadController.Button)Enum.Parse(typeof(OVRGamepadController.Button), words[1], true);
                    OVRGamepadController.SetButton(button, true);
                    Frames(1);
                    OVRGamepadController.SetButton(button, false);
                    break;
                case "stick":
                    OVRGamepadController.SetAxis(OVRGamepadController.Axis.LeftYAxis, float.Parse(words[1], CultureInfo.InvariantCulture));
                    Frames(FRAMES_PER_COMMAND);
                    OVRGamepadController.SetAxis(OVRGamepadController.Axis.LeftYAxis, 0f);
                    return string.Empty;
                default:
                    return "unknown command: " + line + "\n";
            }
        }
        catch (Exception exception)
        {
            return "error: " + exception.Message + "\n";
        }
        if (words[0] != "frames") Frames(FRAMES_PER_COMMAND);
        return string.Empty;
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    // A public parameterless method of the scene's component of that type, as a scene button calls it.
    void Call(string type, string method)
    {
        foreach (Component component in Engine.components)
        {
            if (component.GetType().Name == type && Root(component.transform) != m_scene.Prefabs.transform)
            {
                MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (info == null) throw new ArgumentException(type + " has no public method " + method + "()");
                Invoke(() => info.Invoke(component, null));
                return;
            }
        }
        throw new ArgumentException("no " + type + " in the scene");
    }

    // An exception in the scripts is logged, as the engine's event system does.
    static void Invoke(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            Debug.LogException(exception is TargetInvocationException ? exception.InnerException : exception);
        }
    }

    static Transform Root(Transform transform)
    {
        return transform.parent == null ? transform : Root(transform.parent);
    }

    // The screen: the menu shown with its texts and numbered buttons, the book, the web view's page
    // and the music.
    public string Look()
    {
        StringBuilder screen = new StringBuilder();
        m_buttons.Clear();
        GameObject menu = m_scene.Menus.Find(candidate => candidate.activeInHierarchy);
        screen.AppendLine("menu: " + (menu ? menu.name : "none"));
        if (menu) Show(menu.transform, screen);
        foreach (Component component in Engine.components)
        {
            if (!component.gameObject.activeInHierarchy) continue;
            Book book = component as Book;
            TextMesh bookText = component as TextMesh;
            WebViewObject webView = component as WebViewObject;
            AudioSource music = component as AudioSource;
            Skybox skybox = component as Skybox;
            if (book) screen.AppendLine("book: " + (book.GetComponent<Renderer>().enabled ? "shown" : "hidden"));
            if (bookText) screen.AppendLine("book text: \"" + bookText.text + "\"");
            if (webView) screen.AppendLine("web view: page " + (webView.url ?? "none") + (webView.bookPath != null ? ", book " + webView.bookPath + ", location " + webView.location : string.Empty));
            if (music) screen.AppendLine("music: " + (music.isPlaying ? "playing" : "not playing") + (music.loop ? ", looped" : string.Empty));
            if (skybox) screen.AppendLine(skybox.gameObject.name + " skybox: " + (skybox.material ? skybox.material.name : "none"));
        }
        return screen.ToString();
    }

    // Active children in order; a page whose CanvasGroup is not interactable is hidden, and a
    // button shows as one numbered line with the texts under it.
    void Show(Transform node, StringBuilder screen)
    {
        for (int i = 0; i < node.childCount; i++)
        {
            GameObject child = node.GetChild(i).gameObject;
            CanvasGroup page = child.GetComponent<CanvasGroup>();
            Button button = child.GetComponent<Button>();
            Text text = child.GetComponent<Text>();
            Animator animator = child.GetComponent<Animator>();
            if (!child.activeSelf || (page && !page.interactable) || (button && !button.interactable)) continue;
            if (button)
            {
                m_buttons.Add(button);
                string label = Texts(child.transform).Trim();
                screen.AppendFormat("  [{0}] {1}{2}\n", m_buttons.Count, label.Length > 0 ? label : child.name, IsSelected(child.transform) ? " (selected)" : string.Empty);
                continue;
            }
            if (text && !string.IsNullOrEmpty(text.text)) screen.AppendLine("  " + text.text);
            if (animator && animator.lastTrigger != null) screen.AppendLine("  " + child.name + ": " + animator.lastTrigger);
            Show(child.transform, screen);
        }
    }

    static string Texts(Transform node)
    {
        Text text = node.GetComponent<Text>();
        string texts = text && !string.IsNullOrEmpty(text.text) ? " " + text.text : string.Empty;
        for (int i = 0; i < node.childCount; i++)
        {
            if (node.GetChild(i).gameObject.activeSelf) texts += Texts(node.GetChild(i));
        }
        return texts;
    }

    // An item is selected when the Animator of the item (not of a page) has Visible set.
    static bool IsSelected(Transform node)
    {
        for (; node != null; node = node.parent)
        {
            Animator animator = node.GetComponent<Animator>();
            if (animator && !node.GetComponent<CanvasGroup>()) return animator.GetBool("Visible");
        }
        return false;
    }
}
