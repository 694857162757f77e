/*
 * Exercises the marketing button and screen, and the Android expansion-file loader, against a
 * local MarketingServer and files in the save folder. The button tests check what is enabled,
 * stored in PlayerPrefs and saved to disk when the server answers or is absent. The loader test
 * walks the title scene from the download prompt to the next level.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class MarketingTests : FlowTest
{
    /// <summary>
    /// Maps a file name into the save folder.
    /// </summary>
    string Saved(string file) { return Path.Combine(saveFolder, file); }

    static MarketingButtonViewController BuildButton()
    {
        return Host.Build(() => { FlowScenes.AddUICamera(); return FlowScenes.MarketingButton(MarketingServer.Url); });
    }

    [Fact]
    public void ButtonFetchesTheRecordAndImageAndItsScreenShowsTheImageAndOpensTheLink()
    {
        MarketingButtonViewController marketing;
        // The server is disposed at the end of the using block, so the button has to load within
        // that one second.
        using (new MarketingServer())
        {
            marketing = BuildButton();
            Assert.True(Host.RunUntil(() => marketing.hasLoaded, 1f));
        }
        Assert.True(marketing.button.isEnabled);
        Assert.Equal("marketing-button-g02", marketing.buttonBackground.spriteName);
        // The saved texture must match the server's image byte for byte.
        Assert.Equal(File.ReadAllBytes(Path.Combine(MarketingServer.Folder, "marketing.png")), File.ReadAllBytes(Saved("marketing-texture.png")));
        // After a successful fetch, the prefs hold status "true", id "1English" and the button's
        // default URI.
        Assert.Equal(new[] { "true", "1English", marketing.marketingURIDefault }, new[] { PlayerPrefs.GetString("marketing-status"), PlayerPrefs.GetString("marketing-id"), PlayerPrefs.GetString("marketing-url") });

        FlowScenes.Click(marketing);
        // Clicking the button must arrive at the Marketing level within 4 s.
        Assert.True(Host.RunUntil(() => FlowScenes.Arrived(GameLevel.Marketing), 4f));
        MarketingScreenViewController screen = FlowScenes.Find<MarketingScreenViewController>("Marketing Screen");
        Assert.Equal(1f, screen.screen.alpha);
        Assert.Equal(new[] { 4, 2 }, new[] { screen.screen.mainTexture.width, screen.screen.mainTexture.height });
        FlowScenes.Click(screen);
        // Clicking the screen opens the default URI exactly once.
        Assert.Equal(new[] { marketing.marketingURIDefault }, Host.OpenedUrls);
    }

    [Theory]
    [InlineData(false, true, "true", true)]    // offline: the saved image
    [InlineData(false, true, "false", false)]  // offline: the last status said no
    [InlineData(false, false, "true", false)]  // offline: no image saved
    [InlineData(true, true, "true", false)]    // online, but the server is down
    public void ButtonWithoutTheServerShowsOnlyASavedImageWhoseLastStatusWasNotFalse(bool reachable, bool imageSaved, string status, bool enabled)
    {
        // The unreachable rows simulate an offline device; the reachable row runs with no server
        // at all.
        if (!reachable) Host.Reachability = NetworkReachability.NotReachable;
        if (imageSaved) File.Copy(Path.Combine(MarketingServer.Folder, "marketing.png"), Saved("marketing-texture.png"));
        // This status stands for what the last run stored, read back by the button when it starts.
        PlayerPrefs.SetString("marketing-status", status);
        MarketingButtonViewController marketing = BuildButton();
        Host.Step(4);
        // The button is enabled only offline, with an image saved and a last status other than
        // "false".
        Assert.Equal(enabled, marketing.button.isEnabled);
        // One log entry is expected when the network is reachable but no server answers, and none
        // offline.
        Assert.Equal(reachable ? 1 : 0, Host.Log.Count);
    }

    [Fact]
    public void ExpansionLoaderOnAndroidAsksToDownloadThenLoadsTheFileAndLetsTheTitleGoOn()
    {
        Host.Platform = RuntimePlatform.Android;
        // The expansion path points into the save folder. The finally block sets it back to null
        // for the tests that follow.
        GooglePlayDownloader.ExpansionFilePath = Saved("obb");
        try
        {
            Host.LoadScene((int)GameLevel.TitleScreen_G2);
            Host.Step(2);
            AndroidObbLoader loader = Object.FindObjectOfType<AndroidObbLoader>();
            Assert.StartsWith("The game needs to download", loader.feedbackText.text);
            Assert.True(loader.downloadButton.gameObject.activeSelf);
            Assert.False(GameData.Instance.AndroidObbFilesLoaded);

            FlowScenes.Click(loader.downloadButton);
            // Unity's bool conversion makes !loader true once the loader object is destroyed,
            // which is expected within 2 s of the download.
            Assert.True(Host.RunUntil(() => !loader, 2f));
            Assert.True(File.Exists(GooglePlayDownloader.GetMainOBBPath(Saved("obb"))));
            Assert.True(GameData.Instance.AndroidObbFilesLoaded);
            Assert.True(GameData.Instance.AndroidDidDownloadObb);

            TitleScreenViewController title = FlowScenes.Find<TitleScreenViewController>("Title Screen");
            // After 4.5 s, a click on the title loads GameIntroduction and leaves no transition
            // controller behind.
            Host.RunSeconds(4.5f);
            FlowScenes.Click(title);
            Assert.Equal("GameIntroduction", Application.loadedLevelName);
            Assert.Null(Object.FindObjectOfType<SceneTransitionController>());
        }
        finally { GooglePlayDownloader.ExpansionFilePath = null; }
    }
}
