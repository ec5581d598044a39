/*
 * Drives the reader through the Reader and Player helpers and checks what Player.Look reports, the
 * files on disk and the XML saved in PlayerPrefs under "book" and "library". Each test sets up its
 * own start, acts with swipes, presses, clicks and named calls, and sometimes steps frames by
 * hand. Restart is used where a result must hold at the next start. The raw epub files under
 * /sdcard/epub are changed between steps to make a load fail.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// Jobs 10, 11, 13 and 15: opening a book, reading it, keeping the settings and the touchpad menus.
public class ReadingTests
{
    [Fact]
    public void OpeningABookUnzipsItAndLoadsItInTheWebView()
    {
        Player player = Reader.OpenBook();

        // The book is unpacked under persistentDataPath/epub/ and the web view is pointed at that
        // folder at location 0. The text overlay stays empty once loading succeeds.
        string folder = Path.Combine(Application.persistentDataPath, "epub/");
        Assert.True(File.Exists(Path.Combine(folder, "OEBPS/chapter1.xhtml")));
        string screen = player.Look();
        Assert.Contains("book: shown", screen);
        Assert.Contains("book text: \"\"", screen);
        Assert.Contains("book " + folder + ", location 0", screen);
    }

    [Fact]
    public void ZipEntryLeavingTheBookFolderIsSkipped()
    {
        Reader.Clean();
        Reader.CopyBundledBook("TheBrothersKaramazov", "TheBrothersKaramazov");
        // Writing this archive to Frankenstein.epub replaces that book with a two-entry zip: one
        // entry whose path climbs out of the extraction folder and one that stays inside it.
        using (ZipArchive zip = ZipFile.Open("/sdcard/epub/Frankenstein.epub", ZipArchiveMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("../escaped.txt").Open())) writer.Write("x");
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("inside.txt").Open())) writer.Write("x");
        }
        Player player = Reader.Restart();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        player.Run("swipe up");
        player.Click("Frankenstein");

        // The inside entry must land in epub/. The climbing entry would have landed one level up,
        // directly in persistentDataPath, so only the first file may exist.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "epub/inside.txt")));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "escaped.txt")));
    }

    [Fact]
    public void AMissingBookShowsTheMessageAndLeavesTheRoom()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein", "TheBrothersKaramazov");
        player.Run("swipe up");
        // Deleting the file after the room is saved makes the click below fail when the book
        // loads, not when it is chosen. The message quotes the path with its leading double slash.
        File.Delete("/sdcard/epub/Frankenstein.epub");

        player.Click("Frankenstein");

        Assert.Contains("book text: \"Book load of: //sdcard/epub/Frankenstein.epub failed. Removing book from current library\"", player.Look());
        // After swiping up, the saved library XML no longer holds the path, and the restarted room
        // lists only TheBrothersKaramazov.
        player.Run("swipe up");
        Assert.DoesNotContain("<string>//sdcard/epub/Frankenstein.epub</string>", PlayerPrefs.GetString("library"));
        player = Reader.Restart();
        player.Click("Quiet");
        player.Run("swipe up");
        string screen = player.Look();
        Assert.Contains("TheBrothersKaramazov default", screen);
        Assert.DoesNotContain("Frankenstein default", screen);
    }

    [Fact]
    public void ABookThatIsNotAZipShowsTheMessageAndLeavesTheRoom()
    {
        Reader.Clean();
        Reader.CopyBundledBook("Frankenstein", "Frankenstein");
        // A file with the epub extension but plain-text content is listed like any book and fails
        // only when unzipped. It is then dropped from the room the same way a missing file is.
        File.WriteAllText("/sdcard/epub/Broken.epub", "not a zip");
        Player player = Reader.Restart();
        player.MakeRoom("Quiet", 0, "Broken", "Frankenstein");
        player.Run("swipe up");

        player.Click("Broken");

        Assert.Contains("book text: \"Book load of: //sdcard/epub/Broken.epub failed. Removing book from current library\"", player.Look());
        Assert.DoesNotContain("//sdcard/epub/Broken.epub", SaveManager.GetSaveManager().librarySettings.librarySettings[0].bookList);
    }

    [Fact]
    public void ASecondLoadWhileOneRunsIsRefused()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein", "TheBrothersKaramazov");
        Game game = Reader.Find<Game>();

        // The first load gets one frame to start, so the second call arrives while it is still
        // running. Five more frames let both settle before the checks.
        game.LoadBook("//sdcard/epub/TheBrothersKaramazov.epub", false);
        player.Frames(1);
        game.LoadBook("//sdcard/epub/Frankenstein.epub", false);
        player.Frames(5);

        Assert.Contains("book text: \"Cannot load book while another book is loading\"", player.Look());
        // The refused load changes nothing: the Book keeps the first path and the room's book list
        // still holds it.
        Assert.EndsWith("/TheBrothersKaramazov.epub", Reader.Find<Book>().assetPath);
        Assert.Contains("//sdcard/epub/TheBrothersKaramazov.epub", SaveManager.GetSaveManager().librarySettings.librarySettings[0].bookList);
    }

    [Fact]
    public void SwipesAndButtonsTurnPagesAndNewFramesReachThePage()
    {
        Player player = Reader.OpenBook();
        Material page = Reader.Find<Book>().GetComponent<Renderer>().material;
        // Clearing the texture first means the equality below can pass only if turning the page
        // assigned a new texture built from the web view's current bytes.
        page.mainTexture = null;

        player.Run("swipe left");
        Assert.Contains(", location 1", player.Look());
        Assert.Equal(Reader.Find<WebViewObject>().GetWebviewTexture(), ((Texture2D)page.mainTexture).imageBytes);
        player.Run("press A");
        Assert.Contains(", location 2", player.Look());
        // B steps back from 2 to 1 and the swipe right goes on to 0. A further swipe right at 0
        // leaves the location at 0.
        player.Run("press B");
        player.Run("swipe right");
        Assert.Contains(", location 0", player.Look());
        player.Run("swipe right");
        Assert.Contains(", location 0", player.Look());
    }

    [Fact]
    public void TheStickMovesTheBookAndItsText()
    {
        Reader.OpenBook().Run("stick 1");

        // One stick input is expected to move the book and its TextMesh together by 5 × 0.05 =
        // 0.25 along z from NEUTRAL_BOOK_POS, compared to three decimals.
        Assert.Equal(Game.NEUTRAL_BOOK_POS + 5 * 0.05f, Reader.Find<Book>().transform.position.z, 3);
        Assert.Equal(Game.NEUTRAL_BOOK_POS + 5 * 0.05f, Reader.Find<TextMesh>().transform.position.z, 3);
    }

    [Fact]
    public void SettingsAndTheBookLocationAreAppliedAtTheNextStart()
    {
        Player player = Reader.OpenBook();
        player.Run("swipe left");
        player.Run("swipe left");
        player.Run("call Game SetSizeLarge");
        player.Run("call Game SetBookClose");
        player.Run("call MusicPlayer OnPlayOffClick");
        // Swiping up after the changes and then restarting checks three things at start: music is
        // off, the book is at the close position and the font is large. Reopening the room must
        // also return to location 2, reached by the two swipes left.
        player.Run("swipe up");

        player = Reader.Restart();
        Assert.Contains("music: not playing", player.Look());
        Assert.Equal(Game.CLOSE_BOOK_POS, Reader.Find<Book>().transform.position.z);
        Assert.Equal(Game.LARGE_FONT_SIZE, SaveManager.GetSaveManager().readingSettings.fontSize);
        player.Click("Quiet");
        Assert.Contains(", location 2", player.Look());
    }

    [Fact]
    public void LeavingOptionsSavesTheSettings()
    {
        Player player = Reader.OpenBook();
        player.Run("swipe up");
        player.Run("call UIStateManager ChangeToOptions");
        player.Run("call Game SetSizeLarge");
        // While still in options, the stored fontSize keeps its earlier value of 0.25. Only
        // leaving options writes 0.75.
        Assert.Contains("<fontSize>0.25</fontSize>", PlayerPrefs.GetString("book"));

        player.Run("call UIStateManager ChangeToMainMenu");

        Assert.Contains("<fontSize>0.75</fontSize>", PlayerPrefs.GetString("book"));
    }

    [Fact]
    public void TheLocationIsSavedEvery900Frames()
    {
        Player player = Reader.OpenBook();
        player.Run("swipe left");
        // Right after the page turn the saved location is not yet 1, so the later write must come
        // from the 900-frame timer and not from the turn itself.
        Assert.DoesNotContain("<saveLocation>1</saveLocation>", PlayerPrefs.GetString("book"));

        player.Run("frames 900");

        Assert.Contains("<saveLocation>1</saveLocation>", PlayerPrefs.GetString("book"));
    }

    [Fact]
    public void SwipeUpOpensTheMainMenuAndSwipeDownClosesIt()
    {
        Player player = Reader.OpenBook();

        player.Run("swipe up");
        string screen = player.Look();
        Assert.Contains("menu: MainMenu", screen);
        Assert.Contains("book: hidden", screen);

        player.Run("swipe down");
        screen = player.Look();
        Assert.Contains("menu: none", screen);
        Assert.Contains("book: shown", screen);

        player.Run("swipe up");
        player.Run("call UIStateManager ChangeToOptions");
        // Swipe down closes the options menu as well as the main menu.
        player.Run("swipe down");
        Assert.Contains("menu: none", player.Look());
    }

    [Fact]
    public void SwipesDoNotLeaveOtherMenus()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToBookMenu");

        // From BookMenu, neither swipe changes the menu.
        player.Run("swipe down");
        Assert.Contains("menu: BookMenu", player.Look());
        player.Run("swipe up");
        Assert.Contains("menu: BookMenu", player.Look());
    }
}
