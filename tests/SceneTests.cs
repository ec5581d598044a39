/*
 * Checks the first start, InputManager's touch tracking, the helper components OculusSettings,
 * FPSDisplay and IgnoreRaycast, and the tester scenes started by name. Frames are stepped one at a
 * time where a flag must be true for exactly one frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1, 16, 17 and 18: the start, InputManager, the scene helpers and the test scenes.
public class SceneTests
{
    [Fact]
    public void FirstStartShowsTheIntroMenuAndLoadsThePage()
    {
        Player player = Reader.Start();

        string screen = player.Look();
        Assert.Contains("menu: IntroMenu", screen);
        Assert.Contains("book: hidden", screen);
        // The page is loaded from main.html in temporaryCachePath, next to the epub.min.js copied
        // there.
        Assert.Contains("web view: page file://" + Path.Combine(Application.temporaryCachePath, "main.html"), screen);
        Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "epub.js/epub.min.js")));
    }

    [Fact]
    public void InputManagerFollowsTheTouchAndKeepsItsPosition()
    {
        Player player = Reader.Start();
        InputManager input = InputManager.GetInputManager();
        WebViewObject webView = Reader.Find<WebViewObject>();

        // Down and up each read true only on the frame after the touch changes. The position is
        // stored negated, so a touch at (10, 20) reads (−10, −20) and is still held after release.
        webView.SetTouch(true, 10f, 20f);
        player.Frames(1);
        Assert.True(input.MouseDown());
        player.Frames(1);
        Assert.False(input.MouseDown());
        webView.SetTouch(false, 0f, 0f);
        player.Frames(1);
        Assert.True(input.MouseUp());
        player.Frames(1);
        Assert.False(input.MouseUp());
        Assert.Equal(-10f, input.GetMousePos().x);
        Assert.Equal(-20f, input.GetMousePos().y);
    }

    [Fact]
    public void SceneHelpersSetClockLevelsLogFrameTimeAndIgnoreRaycasts()
    {
        Player player = Reader.Start();
        player.MakeRoom("Quiet", 0, "Frankenstein");
        Assert.Equal(1, OVRPlugin.cpuLevel);
        player.Run("swipe up");
        Assert.Equal(2, OVRPlugin.gpuLevel);

        // With OculusSettings present, setting the CPU level to 3 and stepping one frame brings it
        // back to 1. The console is captured for that frame to find FPSDisplay's bracketed value
        // of deltaTime × 0.1.
        OVRPlugin.cpuLevel = 3;
        GameObject helpers = new GameObject("Helpers");
        helpers.AddComponent<OculusSettings>();
        helpers.AddComponent<FPSDisplay>();
        TextWriter output = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        player.Frames(1);
        System.Console.SetOut(output);

        Assert.Equal(1, OVRPlugin.cpuLevel);
        Assert.Contains("[" + Time.deltaTime * 0.1f + "]", log.ToString());
        Assert.False(helpers.AddComponent<IgnoreRaycast>().IsRaycastLocationValid(new Vector2(), null));
    }

    [Fact]
    public void MusicMenuTesterFillsThreePages()
    {
        Player player = Reader.Start("MusicMenuTester");
        // The grid shows three playlist items per page. Two clicks reach the third page, which
        // holds one item and has no right arrow.
        Assert.Equal(3, Reader.Count(player.Look(), "Classical Playlist"));

        player.Click(">");
        player.Click(">");

        string screen = player.Look();
        Assert.Equal(1, Reader.Count(screen, "Classical Playlist"));
        Assert.DoesNotContain("] >", screen);

        // Built again after paging: the first page alone, and the arrow on.
        MusicController.singleton.AddMusicItems(Engine.components.OfType<MusicItemData>().ToList());
        Assert.Equal(3, Reader.Count(player.Look(), "Classical Playlist"));
        player.Click(">");
        Assert.Equal(3, Reader.Count(player.Look(), "Classical Playlist"));
        Assert.Contains("] <", player.Look());
    }

    [Fact]
    public void OtherTestersShowTheirMenusEmpty()
    {
        // These scenes open a menu but draw no bracketed button, while BookTester opens BookMenu.
        foreach (string scene in new[] { "LibraryTester", "MenuTester", "ThemeMenuTester" })
        {
            string screen = Reader.Start(scene).Look();
            Assert.Contains("menu: ", screen);
            Assert.DoesNotContain("[", screen);
        }
        Assert.Contains("menu: BookMenu", Reader.Start("BookTester").Look());
    }
}
