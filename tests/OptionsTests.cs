/*
 * Drives the options menu and the background music through method calls and swipes, then checks
 * what Look prints for the three selectors and the music state. Settings are changed first and the
 * options menu opened afterwards, so each test checks that the menu reflects settings already
 * made, not its own clicks.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 12 and 14: the options menu and the background music.
public class OptionsTests
{
    [Fact]
    public void OptionsChangeSizeDistanceAndMusicAndShowThem()
    {
        Player player = Reader.Start();
        player.Run("call Game SetSizeLarge");
        player.Run("call Game SetBookClose");
        player.Run("call MusicPlayer OnPlayOffClick");
        player.Run("swipe up");

        player.Run("call UIStateManager ChangeToOptions");

        string screen = player.Look();
        // A close book shows as SelectSmall on the distance selector, while the rows below show
        // far as SelectLarge and neutral as SelectMedium.
        Assert.Contains("SizeSelector: SelectLarge", screen);
        Assert.Contains("PosSelector: SelectSmall", screen);
        Assert.Contains("MusicSelector: SelectOff", screen);
        Assert.Contains("music: not playing", screen);
        Assert.Equal(Game.CLOSE_BOOK_POS, Reader.Find<Book>().transform.position.z);
    }

    // Size: 0.35 or less is small. Distance: 0.7 or less is far, below 1 neutral, else close.
    [Theory]
    [InlineData("SetSizeSmall", "SetBookFar", "SelectSmall", "SelectLarge")]
    [InlineData("SetSizeNeutral", "SetBookNeutral", "SelectLarge", "SelectMedium")]
    public void OptionsShowEachSavedSizeAndDistance(string size, string distance, string sizeShown, string distanceShown)
    {
        // In the second row SetSizeNeutral is shown as SelectLarge, since only 0.35 or less counts
        // as small.
        Player player = Reader.Start();
        player.Run("call Game " + size);
        player.Run("call Game " + distance);
        player.Run("swipe up");

        player.Run("call UIStateManager ChangeToOptions");

        string screen = player.Look();
        Assert.Contains("SizeSelector: " + sizeShown, screen);
        Assert.Contains("PosSelector: " + distanceShown, screen);
    }

    [Fact]
    public void MusicPlaysLoopedAndTurnsOffAndOn()
    {
        Player player = Reader.Start();
        Assert.Contains("music: playing, looped", player.Look());

        player.Run("frames 60");
        player.Run("call MusicPlayer OnPlayOffClick");
        Assert.Contains("music: not playing", player.Look());
        float pausedAt = Reader.Find<AudioSource>().time;
        player.Run("call MusicPlayer OnPlayOnClick");
        Assert.Contains("music: playing", player.Look());
        Assert.True(Reader.Find<AudioSource>().time > pausedAt, "the music starts again from the beginning");
    }

    [Fact]
    public void MusicThatFailsToLoadIsNotPlayed()
    {
        string music = Path.Combine(Application.streamingAssetsPath, "OldTimes.mp3");
        // The music file is moved aside rather than deleted, and the finally block moves it back
        // so that later tests still find it.
        File.Move(music, music + ".hidden");
        try
        {
            Assert.Contains("music: not playing", Reader.Start().Look());
        }
        finally
        {
            File.Move(music + ".hidden", music);
        }
    }
}
