/*
 * Drives the main menu, both pop-up kinds, the rate prompt, the try-it button and the
 * skip-tutorial button in built scenes. It checks saved preferences, image colours, audio state
 * and the messages recorded by Receiver objects. Menu builds the scene most tests share: Sound and
 * Music objects with audio sources, a panel with two image buttons, and a TapControl receiver, all
 * wired into MainMenuGUI46 before the panel starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// White marks a toggle that is on, and Grey, at half alpha, one that is off.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1, 1), Grey = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    MainMenuGUI46 Menu(out Button music, out Button sound)
    {
        // The audio objects are started before the panel, so they are active in the scene when the
        // menu starts.
        foreach (string name in new[] { "Sound", "Music" })
            Other(name).AddComponent<AudioSource>();
        GameObject panel = Obj("Menu");
        music = Host.Add<Image>(Obj("MusicButton", panel)).gameObject.AddComponent<Button>();
        sound = Host.Add<Image>(Obj("SoundButton", panel)).gameObject.AddComponent<Button>();
        // Host.Add sets each named field from the name and value pairs before the object starts.
        MainMenuGUI46 menu = Host.Add<MainMenuGUI46>(panel, "TapControl", Other("TapControl"), "musicBtn", music, "soundBtn", sound);
        Start(panel);
        return menu;
    }

    [Fact]
    public void MusicAndSoundTogglesSaveGreyAndSwitchTheAudio()
    {
        Button music, sound;
        MainMenuGUI46 menu = Menu(out music, out sound);
        AudioSource musicAudio = GameObject.Find("Music").audio;
        // With no MusicOn saved, the menu starts with music off: the button is grey and the audio
        // source is disabled.
        Assert.Equal(Grey, music.GetComponent<Image>().color);
        Assert.False(musicAudio.enabled);

        // Each OnMusic flips the saved flag, 0 to 1 and back, recolours the button, switches the
        // source and sends SetSoundActive to Music.
        menu.OnMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Assert.Equal(White, music.GetComponent<Image>().color);
        Assert.True(musicAudio.isPlaying);
        Assert.Contains("Music.SetSoundActive True", Receiver.heard);
        menu.OnMusic();
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        Assert.False(musicAudio.enabled);

        // OnSound works the same way for the Sound object and the SoundOn flag.
        menu.OnSound();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal(White, sound.GetComponent<Image>().color);
        Assert.True(GameObject.Find("Sound").audio.enabled);
        menu.OnSound();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal(Grey, sound.GetComponent<Image>().color);
    }

    [Fact]
    public void OnEnableAppliesTheSavedStateWithoutChangingIt()
    {
        // Saved flags of 1 are applied when the menu is enabled, and the flag reads back
        // unchanged.
        PlayerPrefs.SetInt("MusicOn", 1);
        PlayerPrefs.SetInt("SoundOn", 1);
        Button music, sound;
        MainMenuGUI46 menu = Menu(out music, out sound);
        Assert.Equal(White, music.GetComponent<Image>().color);
        Assert.Equal(White, sound.GetComponent<Image>().color);
        Assert.True(GameObject.Find("Music").audio.isPlaying && GameObject.Find("Sound").audio.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));

        // With 5 saved, OnMusic(false) leaves the button white, and the plain OnMusic that follows
        // saves 1.
        PlayerPrefs.SetInt("MusicOn", 5);
        menu.OnMusic(false);
        Assert.Equal(White, music.GetComponent<Image>().color);
        menu.OnMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
    }

    [Fact]
    public void MenuButtonsClickShowAdsAndTellTapControl()
    {
        Button music, sound;
        MainMenuGUI46 menu = Menu(out music, out sound);
        // Clearing here keeps only the clicks below, not anything sent while the menu started.
        Receiver.heard.Clear();
        menu.OnPlay();
        menu.OnObjective();
        menu.OnStats();
        menu.OnStore();
        menu.OnCrossPromoShow();

        // Play, Objective, Stats and Store each send the menu click to Sound and then message
        // TapControl. The cross-promo handler sends no message and only logs a more-games display.
        Assert.Equal(new[] { "Sound.PlayManuClick", "TapControl.OnPlay", "Sound.PlayManuClick", "TapControl.OnObjective",
            "Sound.PlayManuClick", "TapControl.OnStats", "Sound.PlayManuClick", "TapControl.OnStore" }, Receiver.heard);
        // Three of the handlers show a full-screen ad, and each location is looked for in the log
        // in any order.
        foreach (string location in new[] { "13", "11", "15" })
            Assert.Contains("AdUnion: full-screen ad shown at " + location, Log);
        Assert.Contains("AdUnion: more games shown", Log);
    }

    [Fact]
    public void NewGuiPopUpCallsBackAndHides()
    {
        NewGuiPopUp popup = Popup();
        List<string> calls = new List<string>();
        popup.popOkCallback = () => calls.Add("ok " + popup.gameObject.activeSelf);
        popup.popCancellCallback = () => calls.Add("cancel " + popup.gameObject.activeSelf);
        popup.popCloseCallback = () => calls.Add("close " + popup.gameObject.activeSelf);

        // ShowMe activates the popup, fills the description label (child 1), moves it to the given
        // height and raises the shared open count.
        popup.ShowMe("Title", "Text", 7);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Text", popup.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(7f, popup.transform.GetChild(1).localPosition.y);
        Assert.Equal(1, NewGuiPopUp.IsMenuActive);
        // The OK callback runs while the popup is still active, and the popup hides between 0.06
        // and 0.12 seconds later.
        popup.OnOkPress();
        Host.Run(0.06f);
        Assert.True(popup.gameObject.activeSelf);
        Host.Run(0.06f);
        Assert.False(popup.gameObject.activeSelf);

        popup.ShowMe("Title", "Text");
        // Cancel, and Escape for close, hide the popup before calling back, which is why those
        // entries read False.
        popup.OnCancellPress();
        popup.ShowMe("Title", "Text");
        Host.PressKey(KeyCode.Escape);
        Host.Run(Host.FrameTime);
        Assert.Equal(new[] { "ok True", "cancel False", "close False" }, calls);
        // Every show was matched by a close, so the count is back to zero.
        Assert.Equal(0, NewGuiPopUp.IsMenuActive);
    }

    [Fact]
    public void IsMenuActiveCountsOpenPopupsNeverBelowZero()
    {
        NewGuiPopUp first = Popup(), second = Popup();
        first.ShowMe("", "");
        second.ShowMe("", "");
        Assert.Equal(2, NewGuiPopUp.IsMenuActive);
        // With the count forced to zero, a close leaves it at zero instead of going negative, and
        // the next show counts on from there.
        NewGuiPopUp.IsMenuActive = 0;
        first.OnClosePress();
        Assert.Equal(0, NewGuiPopUp.IsMenuActive);
        first.ShowMe("", "");
        Assert.Equal(1, NewGuiPopUp.IsMenuActive);
    }

    [Fact]
    public void PopUpHearsAClickOnItsOkOrCancelButton()
    {
        GameObject cameraObject = Obj("PopupCamera");
        // Clicks become rays from this camera, placed ten units in front of the buttons.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        GameObject go = Obj("PopUp");
        foreach (float x in new[] { -2f, 2f })
        {
            GameObject button = Obj(x < 0 ? "Ok" : "Cancel", go);
            // Ok sits two units left of centre and Cancel two units right. Each gets a collider so
            // a click can hit it.
            button.transform.localPosition = new Vector3(x, 0, 0);
            button.AddComponent<Collider>();
            Host.Add<PopUpBtn>(button, "type", x < 0 ? PopUpBtn.Type.OK_BTN : PopUpBtn.Type.CANCEL_BTN);
        }
        PopUp popup = Host.Add<PopUp>(go, "titleText", Obj("Title", go).AddComponent<TextMesh>(), "descrText", Obj("Text", go).AddComponent<TextMesh>(),
            "popUpCamera", cameraObject.AddComponent<Camera>());
        Start(cameraObject);
        List<string> calls = new List<string>();
        popup.popOkCallback = () => calls.Add("ok");
        popup.popCancellCallback = () => calls.Add("cancel");
        popup.popCloseCallback = () => calls.Add("close");

        // 2 units are 144 pixels for an orthographic size of 5 on a 720 pixel screen.
        foreach (float x in new[] { 496f, 784f, 640f })
        {
            // The clicks land on Ok, then Cancel, then the empty centre, which calls nothing and
            // leaves the popup shown. The description is child 3, after the two buttons and the
            // title.
            popup.ShowMe("Title", "Text");
            Assert.Equal("Text", go.transform.GetChild(3).GetComponent<TextMesh>().text);
            Host.Click(x, 360);
            // A frame runs after each click so the popup handles it before the next ShowMe.
            Host.Run(Host.FrameTime);
        }
        Assert.True(go.activeSelf);
        // Escape closes the popup the centre click left open, calling close and hiding it.
        Host.PressKey(KeyCode.Escape);
        Host.Run(Host.FrameTime);
        Assert.Equal(new[] { "ok", "cancel", "close" }, calls);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void RatePromptOpensTheLinkOrResetsTheCall()
    {
        NewGuiPopUp popup = Popup();
        GameObject rate = Obj("Rate");
        // Starting the Rate object shows the prompt through the popup set in guiPopUp.
        Host.Add<RateCallBacks>(rate, "guiPopUp", popup);
        Start(rate);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Please, help your zombie\nto rate this game!", popup.transform.GetChild(1).GetComponent<Text>().text);

        // OK opens the rate link, saves Rated as 1 and hides the prompt.
        popup.OnOkPress();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Contains("OpenURL: " + CharactersHolder.rateLink, Log);
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));

        PlayerPrefs.SetInt("RatePopUpCall", 5);
        rate.SetActive(false);
        rate.SetActive(true);
        // Cancel on the prompt resets RatePopUpCall, here from 5 to 0.
        popup.OnCancellPress();
        Assert.Equal(0, PlayerPrefs.GetInt("RatePopUpCall"));

        rate.SetActive(false);
        rate.SetActive(true);
        // Deactivating the Rate object leaves its popup hidden.
        rate.SetActive(false);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TryItColourEasesPressAddsALevelAndResumeSetsCharacters()
    {
        // StatsDisplay receives the level messages sent when the app resumes.
        Other("StatsDisplay");
        GameObject go = Obj("TryIt");
        Image image = go.AddComponent<Image>();
        TryItBtn button = Host.Add<TryItBtn>(go, "OnNormalColor", new Color(1, 1, 1, 1), "isStoreMenuBtn", true);
        Start(go);
        Host.Run(Host.FrameTime);
        // After a frame the material colour matches OnNormalColor.
        Assert.Equal(new Color(1, 1, 1, 1), image.material.GetColor("_Color"));

        // Pressing eases the colour down frame by frame, and after ten frames red has reached
        // 0.349.
        button.OnPressed();
        Host.Run(Host.FrameTime * 10);
        Assert.Equal(0.349f, image.material.GetColor("_Color").r, 3);

        // OnTryItPress saves nothing while the app is paused. On resume it sets Ch_17 and Ch_18
        // and sends AddLevel, then AddSpiritLevel, to StatsDisplay.
        button.OnTryItPress();
        Host.Pause(true);
        Assert.Equal(0, PlayerPrefs.GetInt("Ch_17"));
        Host.Pause(false);
        Assert.Equal(1, PlayerPrefs.GetInt("Ch_17"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ch_18"));
        Assert.Equal(new[] { "StatsDisplay.AddLevel", "StatsDisplay.AddSpiritLevel" }, Receiver.heard);
    }

    [Fact]
    public void SkipTutorShowsAtSevenSecondsAndHidesAtFourteen()
    {
        GameObject panel = Obj("Tutor");
        GameObject skip = Obj("Skip", panel);
        Animation animation = skip.AddComponent<Animation>();
        Button button = skip.AddComponent<Button>();
        SkipTutor skipTutor = Host.Add<SkipTutor>(skip, "ZombieGod", Other("ZombieGod"));
        Start(panel);
        // The button is hidden at 6.9 seconds and showing by 7.1. At 14.1 it plays the hide
        // animation and stops taking clicks, and by 15.6 the whole panel is inactive.
        Host.Run(6.9f);
        Assert.False(skip.activeSelf);
        Host.Run(0.2f);
        Assert.True(skip.activeSelf && animation.IsPlaying("showBtnSkipTut"));
        Host.Run(7);
        Assert.True(animation.IsPlaying("hideBtnSkipTut"));
        Assert.False(button.interactable);
        Assert.True(panel.activeSelf);
        Host.Run(1.5f);
        Assert.False(panel.activeSelf);

        // A skip press tells ZombieGod to end the tutorial.
        skipTutor.OnSkipPress();
        Assert.Equal(new[] { "ZombieGod.EndTutorial" }, Receiver.heard);
    }

    [Fact]
    public void SkipTutorStaysHiddenOnceTheTutorialIsDone()
    {
        // A TutorialState of 6 keeps the button hidden and the panel active, even past the
        // 14-second mark.
        PlayerPrefs.SetInt("TutorialState", 6);
        GameObject panel = Obj("Tutor");
        GameObject skip = Obj("Skip", panel);
        skip.AddComponent<SkipTutor>();
        Start(panel);
        Host.Run(16);
        Assert.False(skip.activeSelf);
        Assert.True(panel.activeSelf);
    }
}
