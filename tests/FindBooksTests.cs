/*
 * Checks how the reader finds books: the bundled epubs copied to //sdcard on a first start, the
 * scan of the card by file extension, and how the book menu shows a scan error or an empty list.
 * Each test starts from Reader.Start or Reader.Clean, so //sdcard and the data folder are fresh,
 * and each reads its result from the text that Look returns.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// Job 2: the bundled books copied to //sdcard, the scan, and the book menu's messages.
public class FindBooksTests
{
    [Fact]
    public void BookMenuListsTheBundledBooksCopiedToSdcard()
    {
        Player player = Reader.Start();
        player.Run("call UIStateManager ChangeToBookMenu");

        string screen = player.Look();
        Assert.Contains("Frankenstein default", screen);
        Assert.Contains("TheBrothersKaramazov default", screen);
        Assert.True(File.Exists("//sdcard/epub/Frankenstein.epub"));
    }

    [Fact]
    public void BundledBooksAreCopiedOnlyWhenBothAreMissing()
    {
        Reader.Clean();
        // With one bundled book already on the card, the test expects nothing more to be copied,
        // so Frankenstein stays off the menu.
        Reader.CopyBundledBook("TheBrothersKaramazov", "TheBrothersKaramazov");
        Player player = Reader.Restart();
        player.Run("call UIStateManager ChangeToBookMenu");

        string screen = player.Look();
        Assert.Contains("TheBrothersKaramazov default", screen);
        Assert.DoesNotContain("Frankenstein", screen);
    }

    [Fact]
    public void ScanFindsNestedEpubFilesAndNothingElse()
    {
        Reader.Clean();
        Directory.CreateDirectory("//sdcard/epub/nested");
        // Only the two lower-case .epub names may be found: the .txt, the name ending in .bak
        // after .epub and the upper-case extension are all expected to be left out.
        foreach (string file in new[] { "//sdcard/top.epub", "//sdcard/epub/nested/deep.epub", "//sdcard/notes.txt", "//sdcard/epub/old.epub.bak", "//sdcard/UPPER.EPUB" })
        {
            File.WriteAllText(file, "x");
        }
        List<string> found = null;
        // found is read right after the scan, so the callback has to have run before
        // GetFilesFromRoot returns, or ConvertAll fails on null.
        Utils.m_sfCallback = (files, error, message) => found = files;

        Utils.GetFilesFromRoot(".epub");

        List<string> names = found.ConvertAll(Path.GetFileName);
        names.Sort();
        Assert.Equal(new[] { "deep.epub", "top.epub" }, names);
    }

    [Fact]
    public void ScanErrorIsShownWithTheBooksFoundElsewhere()
    {
        Reader.Clean();
        // A folder chain whose path is longer than the system allows: listing it fails.
        string name = new string('d', 250);
        // Eighteen levels of 250-character names plus their slashes make a path of 4518
        // characters, over the 4096 bytes that Linux allows for a path.
        Process.Start("bash", "-c 'mkdir -p /sdcard && cd /sdcard && for i in $(seq 18); do mkdir " + name + " && cd " + name + "; done'").WaitForExit();
        try
        {
            Player player = Reader.Restart();
            player.Run("call UIStateManager ChangeToBookMenu");

            string screen = player.Look();
            Assert.Contains("Error: 0x" + (int)BookController.ErrorCodes.LoadBooks + " ", screen);
            Assert.Contains("Frankenstein default", screen);
        }
        finally
        {
            Process.Start("rm", "-rf /sdcard").WaitForExit();
        }
    }

    [Fact]
    public void EmptyBookListSaysNoEpubFiles()
    {
        Player player = Reader.Start("BookTester");

        // An empty list is handed straight to the controller, so the message comes from the menu
        // itself rather than from a scan of //sdcard.
        BookController.singleton.AddBooks(new List<BookItemData>(), 0, string.Empty);
        BookController.singleton.SwitchToSmallBooks();

        Assert.Contains("No epub files found on device", player.Look());
    }
}
