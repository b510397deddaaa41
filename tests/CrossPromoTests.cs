/*
 * Builds a main menu with its controller, play button and sound toggle, a disabled canvas
 * raycaster and a CrossPromo popup with two position tweens, then checks what CrossPromoPopUp's
 * handlers do to that scene. Build starts everything but the popup, so tests that need the popup's
 * start-up call Start(promo) themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class CrossPromoTests : SceneTest
{
    static readonly Color Download = new Color(0, 1, 0, 1);
    GameObject menu, panel, promo;
    PlayButtonOver playButton;
    MainMenuController controller;
    GraphicRaycaster raycaster;
    Image[] images;
    TweenPosition tween;

    CrossPromoPopUp Build(bool forceDownloaded, params string[] characters)
    {
        foreach (string character in characters)
            Character(character);
        GameObject donat = Prefab("CharacterDonatPopUp");
        donat.AddComponent<ClosePopUp>();
        Host.AddResource("CharacterDonatPopUp", donat);
        menu = Obj("MainMenu");
        panel = Obj("Panel", menu);
        playButton = Obj("PlayButton", menu).AddComponent<PlayButtonOver>();
        controller = Host.Add<MainMenuController>(menu, "mainMenu", panel, "playButton", playButton);
        GameObject canvas = Obj("Canvas");
        raycaster = canvas.AddComponent<GraphicRaycaster>();
        // The raycaster starts off so that the forceDownloaded case can be seen switching it on.
        raycaster.enabled = false;
        GameObject toggle = Obj("SoundToggle");
        toggle.AddComponent<SoundToggleManager>();
        toggle.AddComponent<Animation>();
        Start(menu, canvas, toggle);

        promo = Obj("CrossPromo");
        GameObject buttons = Obj("Buttons", promo);
        // One image is a direct child of Buttons and one sits inside Group, so the colour test
        // shows that nested images are reached too.
        images = new[] { Obj("Knight", buttons).AddComponent<Image>(), Obj("Icon", Obj("Group", buttons)).AddComponent<Image>() };
        Host.Add<ClosePopUp>(promo, "returnMenu", promo);
        // Only this first tween is enabled and has a finish message; the second is added disabled.
        tween = Host.Add<TweenPosition>(promo, "to", new Vector3(0, 10, 0), "duration", 0.5f, "callWhenFinished", "OnFadeEnd");
        promo.AddComponent<TweenPosition>().enabled = false;
        return Host.Add<CrossPromoPopUp>(promo, "downloadColor", Download, "forceDownloaded", forceDownloaded, "otherMenu", raycaster,
            "dText", Obj("Text", promo).AddComponent<Text>());
    }

    [Fact]
    public void CharacterButtonSavesTheSelectionAndOpensADonationPopup()
    {
        CrossPromoPopUp popup = Build(false, "12_Knight");
        popup.OnCharacterBtnPress(12);

        Assert.Equal(12, GameProgress.selectedCharacter);
        Assert.Equal(12, PlayerPrefs.GetInt("ActiveChar"));
        Assert.False(promo.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.Equal(MainMenuController.mainMenuKey.FROMNULLMENU, controller._currentMainMenu);
        Assert.Same(menu, playButton.returnMenu);
        // The index is 2 because Panel and PlayButton, made in Build, are children 0 and 1.
        Transform donat = menu.transform.GetChild(2);
        Assert.Equal("CharacterDonatPopUp(Clone)", donat.name);
        Assert.Same(donat.gameObject, donat.GetComponent<ClosePopUp>().returnMenu);
    }

    [Fact]
    public void DownloadAndCloseShowTheCharacterOverThePlayButtonWhenNoMenuWasOpen()
    {
        GameProgress.selectedCharacter = 12;
        CrossPromoPopUp popup = Build(false, "12_Knight");
        Start(promo);
        popup.DownloadSpiritRun();

        Assert.Contains("OpenURL: " + CharactersHolder.promoLink, Log);
        // Child 1 is the Text made last in Build, after Buttons at index 0.
        Assert.Equal(Download, promo.transform.GetChild(1).GetComponent<Text>().color);
        Assert.False(promo.activeSelf);
        Assert.Equal("12_Knight(Clone)", playButton.transform.GetChild(0).name);
        Assert.Equal(MainMenuController.mainMenuKey.MENU, controller._currentMainMenu);

        // Closing removes the character clone from the play button again.
        popup.OnClose();
        Assert.Equal(0, playButton.transform.childCount);
    }

    [Fact]
    public void OnEnableColoursTheButtonsAndForceDownloadedClosesWithOneCharacter()
    {
        Build(false, "12_Knight");
        Start(promo);
        Assert.Equal(Download, images[0].color);
        Assert.Equal(Download, images[1].color);
        Assert.True(promo.activeSelf);

        Host.NewScene();
        Build(true, "12_Knight");
        Start(promo);
        // With one character, forceDownloaded closes the popup and turns the menu's raycaster on;
        // with two characters, below, the popup stays open and the raycaster stays off.
        Assert.False(promo.activeSelf);
        Assert.True(raycaster.enabled);

        Host.NewScene();
        Build(true, "12_Knight", "3_Ghost");
        Start(promo);
        Assert.True(promo.activeSelf);
        Assert.False(raycaster.enabled);
    }

    [Fact]
    public void OnPlaySoundPlaysTapButtonAtDoubleSpeed()
    {
        Build(false).OnPlaySound();
        Animation animation = GameObject.Find("SoundToggle").GetComponent<Animation>();
        Assert.Equal(2f, animation["tapButton"].speed);
        Assert.True(animation.IsPlaying("tapButton"));
    }

    [Fact]
    public void FadeEndResetsTheTweens()
    {
        Build(false);
        Start(promo);
        // The tween moves from its default zero to y 10 over 0.5 s, so after 0.3 s it is about 0.6
        // of the way, near y 6.
        Host.Run(0.3f);
        Assert.True(promo.transform.localPosition.y > 0);
        // 0.6 s in total passes the 0.5 s duration, so the tween finishes and sends OnFadeEnd.
        Host.Run(0.3f);

        Assert.True(promo.activeSelf);
        Assert.False(tween.enabled);
        Assert.Null(tween.callWhenFinished);
        Assert.Equal(tween.to, tween.from);
        Assert.Equal(0f, promo.transform.localPosition.y);
    }
}
