/*
 * Tests DataSender, ShareHelper and ShareForSanta, whose sharing shows up as Android intent calls
 * in the log, a screenshot file, saved preferences and popup text. Sender builds a camera object
 * whose DataSender gets its own popup, then runs one frame; the popup is kept in a field so tests
 * can read its description. The like tests measure real time spent while the host is paused.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class ShareTests : SceneTest
{
    NewGuiPopUp popup;

    DataSender Sender(string name = "DeathStatsCamera")
    {
        popup = Popup();
        GameObject go = Obj(name);
        go.AddComponent<Camera>();
        DataSender sender = Host.Add<DataSender>(go, "dataSenderPopUp", popup);
        Start(go);
        Host.Run(Host.FrameTime);
        return sender;
    }

    Button LikeButton()
    {
        GameObject go = Obj("Like");
        Start(go);
        return go.AddComponent<Button>();
    }

    [Fact]
    public void FacebookLikeIsRewardedAfterSevenSecondsAway()
    {
        Other("StatsDisplay");
        DataSender sender = Sender();
        Button like = LikeButton();
        // Opening the like page sets TryFB and logs a view intent for the page.
        sender.FaceBookLikePage(like);
        Assert.Equal(1, PlayerPrefs.GetInt("TryFB"));
        Assert.Contains("startActivity: android.content.Intent().setAction(android.content.Intent.ACTION_VIEW).setData(android.net.Uri.parse(https://www.facebook.com/", Log);

        // The reward depends on real time away, so the thread sleeps while paused, here 7.1
        // seconds.
        Host.Pause(true);
        Thread.Sleep(7100);
        Host.Pause(false);
        // On return, 2000 goes into Cpu_Serial, the like is saved and TryFB cleared. The button is
        // hidden, the popup shows the amount and StatsDisplay is told to update money.
        Assert.Equal(2000, PlayerPrefs.GetInt("Cpu_Serial"));
        Assert.Equal(1, PlayerPrefs.GetInt("FaceBookLiked"));
        Assert.Equal(0, PlayerPrefs.GetInt("TryFB"));
        Assert.False(like.gameObject.activeSelf);
        Assert.Equal("Facebook Page Was Liked\n+2000 potions", popup.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new[] { "StatsDisplay.UpdateMoney" }, Receiver.heard);
    }

    [Fact]
    public void FacebookLikeFailsWhenBackSoonerAndIsGrantedAtAStartAfterTrying()
    {
        DataSender sender = Sender();
        Button like = LikeButton();
        sender.FaceBookLikePage(like);
        Host.Pause(true);
        // Only 0.2 seconds away: the failure text shows, nothing is paid and the button stays.
        Thread.Sleep(200);
        Host.Pause(false);
        Assert.Equal("Facebook Page Failed", popup.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(0, PlayerPrefs.GetInt("Cpu_Serial"));
        Assert.True(like.gameObject.activeSelf);

        // A TryFB of 1 left from before is granted when a DataSender starts. The flag clears at
        // once, and the 2000 arrive between 1.9 and 2.1 seconds later.
        PlayerPrefs.SetInt("TryFB", 1);
        Sender("Restarted");
        Assert.Equal(0, PlayerPrefs.GetInt("TryFB"));
        Host.Run(1.9f);
        Assert.Equal(0, PlayerPrefs.GetInt("Cpu_Serial"));
        Host.Run(0.2f);
        Assert.Equal(2000, PlayerPrefs.GetInt("Cpu_Serial"));
    }

    [Fact]
    public void ShareHelperButtonSharesTheScreenshotWithTheScore()
    {
        PlayerPrefs.SetInt("Chal_LastScore", 321);
        GameObject main = Obj("Main Camera");
        main.AddComponent<Camera>();
        GameObject pause = Obj("PauseCamera");
        Camera pauseCamera = pause.AddComponent<Camera>();
        Start(main, pause);
        Sender();
        GameObject canvas = Obj("ShareCanvas");
        Canvas c = canvas.AddComponent<Canvas>();
        canvas.AddComponent<ShareHelper>();
        Button button = Obj("Share", canvas).AddComponent<Button>();
        Start(canvas);
        Host.Run(0.6f);
        // The canvas gets PauseCamera within 0.6 seconds; with no pause camera, as in the next
        // test, it gets Main Camera.
        Assert.Same(pauseCamera, c.worldCamera);

        string png = Path.Combine(Application.persistentDataPath, "screen.png");
        File.Delete(png);
        // A click writes screen.png, checked by its PNG signature, and logs an intent carrying the
        // text, a hashtag and the file URI.
        button.onClick.Invoke();
        Assert.Equal("\x89PNG", System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(png), 0, 4));
        Assert.Contains(".putExtra(android.content.Intent.EXTRA_TEXT, ", Log);
        Assert.Contains("#zombierun", Log);
        Assert.Contains("android.net.Uri.parse(file:///" + png, Log);

        // With the DeathStatsCamera sender gone, a DataSender on Main Camera serves the second
        // canvas, which still writes the file.
        UnityEngine.Object.Destroy(GameObject.Find("DeathStatsCamera"));
        Host.Add<DataSender>(main);
        GameObject pauseScreen = Obj("PauseCanvas");
        pauseScreen.AddComponent<Canvas>();
        pauseScreen.AddComponent<ShareHelper>();
        Button pauseButton = Obj("Share", pauseScreen).AddComponent<Button>();
        Start(pauseScreen);
        Host.Run(0.6f);
        File.Delete(png);
        pauseButton.onClick.Invoke();
        Assert.True(File.Exists(png));
    }

    [Fact]
    public void ShareToTwitterRendersTheCameraAndHearsFalseAfterASecondAndAHalf()
    {
        GameObject main = Obj("Main Camera");
        Camera mainCamera = main.AddComponent<Camera>();
        Start(main);
        DataSender sender = Sender();
        GameObject canvas = Obj("Canvas");
        Canvas c = canvas.AddComponent<Canvas>();
        Host.Add<ShareHelper>(canvas, "isUseShare", false);
        Start(canvas);

        // A half-height viewport, with the final assertion showing no out-of-bounds message was
        // logged while rendering it.
        sender._camera.rect = new Rect(0, 0.5f, 1, 0.5f);
        // The render texture is kept in lastPreMakeRenderTex while the camera's target returns to
        // null. ShareToTwitter then uses the texture and clears it.
        sender.PreMakeScreenShoot(true);
        Assert.NotNull(sender.lastPreMakeRenderTex);
        Assert.Null(sender._camera.targetTexture);
        bool? shared = null;
        // The callback is called with false between 1.4 and 1.6 seconds after sharing.
        sender.ShareToTwitter("hello there", ok => shared = ok);
        Assert.Null(sender.lastPreMakeRenderTex);
        Assert.Contains("EXTRA_TEXT, hello there)", Log);
        Host.Run(1.4f);
        Assert.Null(shared);
        Host.Run(0.2f);
        Assert.False(shared);
        Assert.Same(mainCamera, c.worldCamera);
        Assert.DoesNotContain("out of bounds", Log);
    }

    GameObject Santa()
    {
        // Builds the sender scene plus a started ShareForSanta, which decides on start whether to
        // show itself.
        GameObject main = Obj("Main Camera");
        main.AddComponent<Camera>();
        Start(main);
        Sender();
        GameObject santa = Obj("Santa");
        santa.AddComponent<ShareForSanta>();
        Start(santa);
        return santa;
    }

    [Fact]
    public void SantaShareIsOfferedInSeasonOnEveryTenthCall()
    {
        int month = DateTime.Now.Month;
        // The test expects the season to run from November through January.
        bool season = month >= 11 || month <= 1;
        GameObject santa = Santa();
        ShareForSanta share = santa.GetComponent<ShareForSanta>();
        Assert.Equal(season, santa.activeSelf);
        // Each round closes the panel and asks again, and only the tenth call shows it. In season,
        // start plus ten calls leave santaForShare at 11; out of season it stays 0.
        for (int call = 1; call <= 10; call++)
        {
            share.CloseBtn();
            share.ShowSantaShare();
            Assert.Equal(season && call == 10, santa.activeSelf);
        }
        Assert.Equal(season ? 11 : 0, PlayerPrefs.GetInt("santaForShare"));

        // Once Ch_13 is set, a call resets the counter to 0.
        PlayerPrefs.SetInt("Ch_13", 1);
        share.ShowSantaShare();
        Assert.Equal(0, PlayerPrefs.GetInt("santaForShare"));
    }

    [Fact]
    public void SantaShareButtonSharesThenLoadsTheStatScene()
    {
        GameObject santa = Santa();
        santa.SetActive(true);
        // ShareBtn sets Ch_13, makes 12 the active character and opens a chooser intent. Between
        // 1.4 and 1.6 seconds later it hides the panel and loads StatScene.
        santa.GetComponent<ShareForSanta>().ShareBtn();
        Assert.Equal(1, PlayerPrefs.GetInt("Ch_13"));
        Assert.Equal(12, PlayerPrefs.GetInt("ActiveChar"));
        Assert.Contains("startActivity: android.content.Intent.createChooser(", Log);
        Host.Run(1.4f);
        Assert.True(santa.activeSelf);
        Host.Run(0.2f);
        Assert.False(santa.activeSelf);
        Assert.Equal("StatScene", Application.loadedLevelName);

        UnityEngine.Object.Destroy(GameObject.Find("DeathStatsCamera"));
        // A second share through a sender on Main Camera adds one more chooser call, so splitting
        // the log gives three parts.
        Host.Add<DataSender>(GameObject.Find("Main Camera"));
        GameObject pauseSanta = Obj("PauseSanta");
        Start(pauseSanta);
        Host.Run(Host.FrameTime);
        pauseSanta.AddComponent<ShareForSanta>().ShareBtn();
        Assert.Equal(3, Log.Split("createChooser(").Length);
    }
}
