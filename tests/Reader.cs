using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tests share the scripts' statics and //sdcard, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the reader as the player does, from a clean state, and drives it as its user would.
static class Reader
{
    public static string DataDir;

    // A first start: no //sdcard, a new data folder.
    public static Player Start(string scene = "main")
    {
        Clean();
        return Restart(scene);
    }

    public static void Clean()
    {
        if (Directory.Exists("/sdcard")) Directory.Delete("/sdcard", true);
        if (DataDir != null && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        DataDir = Path.Combine(Path.GetTempPath(), "reader-tests", Guid.NewGuid().ToString("N"));
    }

    // A new run of the program on the same data, with the scripts' statics as a new process has them.
    public static Player Restart(string scene = "main")
    {
        Reset(typeof(SaveManager), "m_saveManager");
        Reset(typeof(WebViewWrapper), "m_webViewObject", "m_loadState");
        Reset(typeof(InputManager), "m_inputManager");
        Reset(typeof(Game), "m_bookLoadStatus", "m_errorText");
        Reset(typeof(Utils), "m_sfCallback", "m_sThread");
        return new Player(scene, DataDir);
    }

    static void Reset(Type type, params string[] fields)
    {
        foreach (string name in fields)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
    }

    public static string Look(this Player player)
    {
        return player.Run("look");
    }

    // Clicks the button shown with this label (the nth such button).
    public static void Click(this Player player, string label, int nth = 1)
    {
        string screen = player.Look();
        MatchCollection buttons = Regex.Matches(screen, @"\[(\d+)\] " + Regex.Escape(label));
        Assert.True(buttons.Count >= nth, label + " is not on the screen:\n" + screen);
        player.Run("click " + buttons[nth - 1].Groups[1].Value);
    }

    // Puts a copy of a bundled book on /sdcard/epub under the given name.
    public static void CopyBundledBook(string bundled, string name)
    {
        Directory.CreateDirectory("/sdcard/epub");
        File.Copy(Path.Combine(Application.streamingAssetsPath, "epub/" + bundled + ".epub"), "/sdcard/epub/" + name + ".epub");
    }

    // The active component of that type in the scene.
    public static T Find<T>() where T : Component
    {
        return Engine.components.OfType<T>().First(component => component.gameObject.activeInHierarchy);
    }

    // Makes a room through the menus: a word of its name, a theme (0 or 1) and books, then saves it.
    public static void MakeRoom(this Player player, string word, int theme, params string[] books)
    {
        player.Run("call UIStateManager ChangeToNameMenu");
        if (word != null) player.Click(word);
        player.Run("call UIStateManager ChangeToThemeMenu");
        player.Click("BackingButton", theme + 1);
        player.Run("call UIStateManager ChangeToBookMenu");
        foreach (string book in books)
        {
            player.Click(book);
        }
        player.Run("call UIStateManager Callback_SaveLibrary");
    }

    // Makes a room with Frankenstein and opens the book from the main menu.
    public static Player OpenBook()
    {
        Player player = Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        player.Run("swipe up");
        player.Click("Frankenstein");
        return player;
    }

    public static int Count(string screen, string text)
    {
        return Regex.Matches(screen, Regex.Escape(text)).Count;
    }
}
