/*
 * Covers building a room through the book, name, theme and music menus, saving it, and then using
 * the LibraryMenu and MainMenu that result. Some tests write their own epub files under
 * /sdcard/epub before Restart, so the lists hold a known count. Each grid page is measured by
 * counting " default" and "(selected)" in Player.Look. Saved rooms are checked in the XML under
 * the "library" key, and Restart shows what carries over to the next start.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 3 to 9: choosing books, naming the room, its theme and music, saving it, the library menu
// and the main menu.
public class RoomTests
{
    [Fact]
    public void ChoosingABookSelectsItAndShowsTheNextButton()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToBookMenu");
        // The Save room button appears only once a book is selected. A second click on the same
        // book clears both its marker and the button.
        Assert.DoesNotContain("Save room", player.Look());

        player.Click("Frankenstein");
        string screen = player.Look();
        Assert.Contains("Frankenstein default (selected)", screen);
        Assert.Contains("Save room", screen);

        player.Click("Frankenstein");
        Assert.DoesNotContain("(selected)", player.Look());
    }

    // 20 books: 7 big pages of 3 (the last with 2), 3 medium of 8, 2 small of 18.
    [Fact]
    public void BookGridsPageBySizeWithArrowsAtBothEnds()
    {
        // The 18 numbered files plus the two named ones give the 20 books that the page counts
        // above assume. Restart then lists them.
        Reader.Clean();
        Directory.CreateDirectory("/sdcard/epub");
        for (int i = 0; i < 18; i++)
        {
            File.WriteAllText("/sdcard/epub/Book" + i.ToString("00") + ".epub", "x");
        }
        File.WriteAllText("/sdcard/epub/Frankenstein.epub", "x");
        File.WriteAllText("/sdcard/epub/TheBrothersKaramazov.epub", "x");
        Player player = Reader.Restart();
        player.Run("call UIStateManager ChangeToBookMenu");
        Assert.Equal(3, Reader.Count(player.Look(), " default"));
        // The first page draws no left arrow.
        Assert.DoesNotContain("[1] <", player.Look());

        // Six clicks move from page 1 to page 7, which holds the remaining 20 − 18 = 2 books and
        // shows only the left arrow.
        for (int page = 1; page < 7; page++)
        {
            player.Click(">");
        }
        string screen = player.Look();
        Assert.Equal(2, Reader.Count(screen, " default"));
        Assert.DoesNotContain("] >", screen);
        Assert.Contains("] <", screen);

        // Medium shows 8 books at once and Small shows 18. One click on Small reaches its second
        // page with 20 − 18 = 2.
        player.Click("Medium");
        Assert.Equal(8, Reader.Count(player.Look(), " default"));
        player.Click("Small");
        Assert.Equal(18, Reader.Count(player.Look(), " default"));
        player.Click(">");
        Assert.Equal(2, Reader.Count(player.Look(), " default"));

        player.Click("Big");
        Assert.Equal(2, Reader.Count(player.Look(), " default"));

        // The list built again: its first page alone, and paging from there.
        player.Click("Select all");
        // After Select all, GetSelectedBookItemData returns every book, so AddBooks rebuilds the
        // grid from all 20.
        BookController.singleton.AddBooks(BookController.singleton.GetSelectedBookItemData(), 0, string.Empty);
        Assert.Equal(3, Reader.Count(player.Look(), " default"));
        // The second page is full at 3, unlike before the rebuild, when paging had reached the
        // two-book last page.
        player.Click(">");
        Assert.Equal(3, Reader.Count(player.Look(), " default"));
        Assert.Contains("] <", player.Look());
    }

    [Fact]
    public void SelectAllTogglesEveryBook()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToBookMenu");
        player.Click("Frankenstein");

        // With Frankenstein already selected, Select all marks both books instead of flipping each
        // one. A second press clears every mark and hides Save room.
        player.Click("Select all");
        Assert.Equal(2, Reader.Count(player.Look(), "(selected)"));

        player.Click("Select all");
        string screen = player.Look();
        Assert.DoesNotContain("(selected)", screen);
        Assert.DoesNotContain("Save room", screen);
    }

    [Fact]
    public void WordButtonsNameTheRoomAndRemoveWordTakesTheLast()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToNameMenu");
        player.Click("Quiet");
        player.Click("Room");
        // Each word is added with a trailing space, so two words read "Quiet Room " and removing
        // the last leaves "Quiet ".
        Assert.Contains("  Quiet Room \n", player.Look());

        player.Run("call NameController RemoveWord");
        Assert.Contains("  Quiet \n", player.Look());
    }

    // "Library " is 8 characters: seven fit (56), an eighth would reach 63.
    [Fact]
    public void NameStaysUnderSixtyCharacters()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToNameMenu");
        // Nine clicks go past the limit, so both the eighth and the ninth must be refused.
        for (int i = 0; i < 9; i++)
        {
            player.Click("Library");
        }

        Assert.Equal(56, NameController.singleton.RoomName.Length);
    }

    [Fact]
    public void ASecondRoomSavedWithoutWordsHasAnEmptyName()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        // Passing null as the word is expected to leave the second room, stored at index 1, with
        // an empty name.
        player.MakeRoom(null, 0, "Frankenstein");

        Assert.Equal(string.Empty, SaveManager.GetSaveManager().librarySettings.librarySettings[1].name);
    }

    [Fact]
    public void ChoosingAThemeHighlightsItAndChangesTheSkyboxes()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 1, "Frankenstein");
        player.Run("call UIStateManager ChangeToThemeMenu");

        string screen = player.Look();
        // Theme 1 is expected to put the library skyboxes on both eye anchors, mark its button in
        // the theme list and be saved as themeId 1.
        Assert.Contains("LeftEyeAnchor skybox: LibrarySkyboxLeft", screen);
        Assert.Contains("RightEyeAnchor skybox: LibrarySkyboxRight", screen);
        Assert.Contains("A Quiet Japanese Library in the Mountains\n  [2] BackingButton (selected)", screen);
        Assert.Contains("<themeId>1</themeId>", PlayerPrefs.GetString("library"));
    }

    [Fact]
    public void MusicIsHighlightedAndNoneClearsIt()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToMusicMenu");
        // The music menu opens with a button already selected. None clears it, and clicking that
        // button selects it again.
        Assert.Contains("BackingButton (selected)", player.Look());

        player.Click("None");
        Assert.DoesNotContain("(selected)", player.Look());

        player.Click("BackingButton");
        Assert.Contains("BackingButton (selected)", player.Look());
    }

    [Fact]
    public void SavedRoomIsStoredAndItsBooksAreInTheMainMenu()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");

        string screen = player.Look();
        Assert.Contains("book: shown", screen);
        Assert.Contains("book text: \"Swipe up to select a book\"", screen);
        // The saved name keeps the trailing space added by the word button.
        Assert.Contains("<name>Quiet </name>", PlayerPrefs.GetString("library"));
        Assert.Contains("Frankenstein.epub</string>", PlayerPrefs.GetString("library"));

        player.Run("swipe up");
        screen = player.Look();
        Assert.Contains("menu: MainMenu", screen);
        Assert.Contains("Frankenstein default", screen);
        // The main menu lists only the books chosen for this room.
        Assert.DoesNotContain("TheBrothersKaramazov", screen);
    }

    [Fact]
    public void LibraryMenuShowsRoomsTwoAPageAndOpensOne()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        player.MakeRoom("Red", 0, "TheBrothersKaramazov");
        player.MakeRoom("Green", 1, "Frankenstein", "TheBrothersKaramazov");

        // After a restart with saved rooms, the LibraryMenu opens first with two rooms per page,
        // so the third room is reached only through the right arrow.
        player = Reader.Restart();
        string screen = player.Look();
        Assert.Contains("menu: LibraryMenu", screen);
        Assert.Contains("Quiet  1 books The Study", screen);
        Assert.Contains("Red  1 books The Study", screen);
        Assert.DoesNotContain("Green", screen);

        player.Click(">");
        player.Click("Green");
        screen = player.Look();
        Assert.Contains("menu: none", screen);
        Assert.Contains("LeftEyeAnchor skybox: LibrarySkyboxLeft", screen);
        player.Run("swipe up");
        screen = player.Look();
        Assert.Contains("Frankenstein default", screen);
        Assert.Contains("TheBrothersKaramazov default", screen);
    }

    [Fact]
    public void DeletedRoomStaysDeletedAfterARestart()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        player.MakeRoom("Red", 0, "Frankenstein");
        player = Reader.Restart();

        // Delete on the first row removes Quiet. A second restart checks that the removal was
        // saved and Red remains.
        player.Click("Delete");
        Assert.DoesNotContain("Quiet", player.Look());

        string screen = Reader.Restart().Look();
        Assert.Contains("Red  1 books", screen);
        Assert.DoesNotContain("Quiet", screen);
    }

    [Fact]
    public void MainMenuShowsFourBooksAPageAndOpensTheOneClicked()
    {
        Reader.Clean();
        foreach (string name in new[] { "A", "B", "C", "D" })
        {
            // Four renamed copies of Frankenstein are added to the books Restart lists. The main
            // menu shows four per page, and the second page holds two, one of them
            // TheBrothersKaramazov.
            Reader.CopyBundledBook("Frankenstein", name);
        }
        Player player = Reader.Restart();
        player.Run("call UIStateManager ChangeToBookMenu");
        player.Click("Select all");
        player.Run("call UIStateManager Callback_SaveLibrary");
        player.Run("swipe up");
        Assert.Equal(4, Reader.Count(player.Look(), " default"));

        player.Click(">");
        Assert.Equal(2, Reader.Count(player.Look(), " default"));
        player.Click("TheBrothersKaramazov");
        Assert.EndsWith("/TheBrothersKaramazov.epub", Reader.Find<Book>().assetPath);
        Assert.Contains(", location 0", player.Look());

        // A second room after the first one's last page: its arrow is on again.
        player.Run("call UIStateManager ChangeToBookMenu");
        player.Click("Select all");
        player.Run("call UIStateManager Callback_SaveLibrary");
        player.Run("swipe up");
        Assert.Contains("] >", player.Look());
    }

    [Fact]
    public void MainMenuOfARoomWithNoBooksLeftHidesTheBook()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        player.Run("swipe up");
        // Deleting the room's only book and clicking it removes it from the room. After the
        // restart the room has no books, and its main menu hides the book.
        File.Delete("/sdcard/epub/Frankenstein.epub");
        player.Click("Frankenstein");
        player.Run("swipe up");
        player = Reader.Restart();
        player.Click("Quiet");

        player.Run("swipe up");

        string screen = player.Look();
        Assert.Contains("menu: MainMenu", screen);
        Assert.Contains("book: hidden", screen);
    }
}
