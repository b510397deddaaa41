// The start: does what Unity's player does with a scene. It builds one scene that holds each script,
// with its inspector fields set as a scene file sets them, plays it, and passes on the player's input,
// a line each from standard input:
//   OBJECT METHOD [ARG]  a button's persistent call (SendMessage); ARG an int, a bool, an object's name or a string
//   key NAME             a key pressed for one frame
//   click X Y            a mouse click at a screen point
//   pause / resume       OnApplicationPause
//   wait SECONDS         plays that long, in real time
// At the end of input it plays one more second. Every Debug line is printed as it comes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;

static class Program
{
    static List<GameObject> roots = new List<GameObject>();

    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static GameObject Prefab(string name)
    {
        return Host.Asset(new GameObject(name));
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        return Add<Text>(Obj(name, parent), "m_Text", text);
    }

    static GameObject Box(string name, GameObject parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = position;
        Add<Collider>(go);
        return go;
    }

    static Renderer Model(GameObject go, Shader shader)
    {
        return Add<Renderer>(go, "sharedMaterial", new Material(shader), "bounds", new Bounds(Vector3.zero, new Vector3(1, 2, 1)));
    }

    static void BuildScene()
    {
        Shader shader = new Shader { name = "Character" }, dead = new Shader { name = "Dead" };

        foreach (string name in new[] { "StatsDisplay", "StoreKitEventListener", "TapControl", "ZombieGod" })
            Obj(name);
        Add<AudioSource>(Obj("Sound"));
        Add<AudioSource>(Obj("Music"));
        Add<Camera>(Obj("Main Camera"));
        Add<Camera>(Obj("PauseCamera"));
        Add<EventSystem>(Obj("EventSystem"));
        GameObject canvas = Obj("Canvas");
        Add<Canvas>(canvas);
        GraphicRaycaster raycaster = Add<GraphicRaycaster>(canvas);

        // Singletons and what needs no fields.
        Add<SplashHolder>(Obj("Splash"));
        Add<Notification>(Obj("Notification"));
        Add<CharactersHolder>(Obj("Characters"));
        Add<LocalizationController>(Obj("Localization"));
        Add<CommercialController>(Obj("Ads"), "adMobAndroidSID", "admob-interstitial", "unityAdsAndroidID", "unity-ads", "supersonicAndroidRewardedID", "supersonic");
        Add<InApp>(Obj("InApp"), "crossProductIds", new[] { "0", "1", "2", "3" }, "androidKey", "store-key");
        Add<DemoEnc>(Obj("DemoEnc"));
        GameObject misc = Obj("Misc");
        Add<FacebookLikeBtn>(misc);
        Add<GameCenterIOSManager>(misc);
        Add<Prime31.GameCenterEventListener>(misc);
        Add<IosAppChecker>(misc);
        Add<ResurectionMenuNewGui>(misc);

        // Pools: two prefabs, prewarmed under PoolHolder.
        AnyType[] prefabs = new AnyType[2];
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject prefab = Prefab(i == 0 ? "Crate" : "Barrel");
            prefabs[i] = Add<AnyType>(prefab);
            Model(prefab, shader);
        }
        Add<DemoPool>(Obj("DemoPool"), "manyPrefabs", prefabs, "poolTempHolder", Obj("PoolHolder"));

        // Localized texts.
        GameObject playLabel = Obj("PlayLabel");
        Add<LocalText>(playLabel, "m_Text", "play");
        GameObject titleLabel = Obj("TitleLabel");
        Label("TitleText", titleLabel, "title").gameObject.AddComponent<LocalTextWrap>();

        // Dialogs.
        GameObject popup = Obj("Popup");
        NewGuiPopUp dialog = Add<NewGuiPopUp>(popup, "titleText", Label("Title", popup, ""), "descrText", Label("Description", popup, ""));
        Add<RateCallBacks>(Obj("Rate"), "guiPopUp", dialog);
        GameObject popupCamera = Obj("PopupCamera");
        popupCamera.transform.position = new Vector3(0, 0, -10);
        GameObject oldPopup = Obj("OldPopup");
        Add<PopUpBtn>(Box("OkBtn", oldPopup, new Vector3(-2, 0, 0)), "type", PopUpBtn.Type.OK_BTN);
        Add<PopUpBtn>(Box("CancelBtn", oldPopup, new Vector3(2, 0, 0)), "type", PopUpBtn.Type.CANCEL_BTN);
        Add<PopUp>(oldPopup, "titleText", Add<TextMesh>(Obj("Title", oldPopup)), "descrText", Add<TextMesh>(Obj("Description", oldPopup)), "popUpCamera", Add<Camera>(popupCamera));

        // Sharing: the death-stats camera's DataSender, the share canvas, the seasonal share.
        GameObject deathCamera = Obj("DeathStatsCamera");
        Add<Camera>(deathCamera);
        Add<DataSender>(deathCamera, "dataSenderPopUp", dialog);
        Add<Button>(Obj("FacebookButton"));
        GameObject shareCanvas = Obj("ShareCanvas");
        Add<Canvas>(shareCanvas);
        Add<ShareHelper>(shareCanvas);
        Add<Button>(Obj("ShareButton", shareCanvas));
        Add<ShareForSanta>(Obj("SantaShare"));

        // Main menu, the play button and the cross-promo popup.
        GameObject mainMenu = Obj("MainMenu");
        GameObject panel = Obj("MenuPanel", mainMenu);
        PlayButtonOver playButton = Add<PlayButtonOver>(Obj("PlayButton", mainMenu));
        Add<MainMenuController>(mainMenu, "mainMenu", panel, "playButton", playButton);
        GameObject soundToggle = Obj("SoundToggle");
        Add<SoundToggleManager>(soundToggle);
        Add<Animation>(soundToggle);
        GameObject crossPromo = Obj("CrossPromo");
        GameObject buttons = Obj("Buttons", crossPromo);
        Button[] characterBtns = { Add<Button>(Obj("Knight", buttons)), Add<Button>(Obj("Ghost", buttons)) };
        foreach (Button b in characterBtns)
            b.gameObject.AddComponent<Image>();
        Add<ClosePopUp>(crossPromo, "returnMenu", crossPromo);
        Add<TweenPosition>(crossPromo, "to", new Vector3(0, 10, 0));
        Add<TweenPosition>(crossPromo, "to", new Vector3(0, -10, 0));
        Add<CrossPromoPopUp>(crossPromo, "downloadColor", new Color(0, 1, 0, 1), "collectCollor", new Color(1, 1, 0, 1),
            "dText", Label("Download", crossPromo, "download"), "cText", Label("Collect", crossPromo, "collect"),
            "otherMenu", raycaster, "characterBtns", characterBtns, "nGuiPopUp", dialog);
        Button music = Add<Button>(Obj("MusicButton", panel));
        music.gameObject.AddComponent<Image>();
        Button sound = Add<Button>(Obj("SoundButton", panel));
        sound.gameObject.AddComponent<Image>();
        Add<MainMenuGUI46>(panel, "TapControl", Host.Find("TapControl"), "musicBtn", music, "soundBtn", sound,
            "crossPromoIconCheck", crossPromo.GetComponent<CrossPromoPopUp>(), "freeChars", Add<Button>(Obj("FreeChars", panel)));
        GameObject tryIt = Obj("TryIt");
        Add<Image>(tryIt);
        Add<TryItBtn>(tryIt, "OnNormalColor", new Color(1, 1, 1, 1), "OnPressedColor", new Color(0.5f, 0.5f, 0.5f, 1), "nGuiPopUp", dialog, "isStoreMenuBtn", true);

        // Tutorial skip, the character icons.
        GameObject skip = Obj("SkipButton", Obj("TutorPanel"));
        Add<Animation>(skip);
        Add<Button>(skip);
        Add<SkipTutor>(skip, "ZombieGod", Host.Find("ZombieGod"));
        GameObject icons = Obj("CharIcons");
        for (int i = 0; i < 3; i++)
            Obj("Icon" + i, icons);
        Add<SortCharsIcon>(icons);

        // The runner and its companion.
        GameObject dog = Prefab("Dog");
        Add<Animation>(dog);
        Model(Obj("DogPelvis", dog), shader);
        GameObject hero = Obj("Hero", Obj("Runner"));
        Model(Obj("HeroPelvis", hero), shader);
        Add<Animation>(hero);
        Add<ScoobySwitcher>(hero, "scoobyCharacterPrefab", dog, "deadShader", dead, "previewShader", new Shader(), "blackShader", new Shader(), "gostShader", new Shader());

        // Potion snakes in the trigger.
        GameObject bottle = Prefab("Bottle");
        Add<SeeUcubeSc>(Box("SnakeSeer", null, Vector3.zero)).GetComponent<Collider>().isTrigger = true;
        for (int i = 1; i <= 2; i++)
        {
            GameObject snake = Box("Snake" + i, null, new Vector3(i * 0.3f, 0, 0));
            snake.tag = "PothionSnake";
            Add<PothionSnakeSc>(snake, "Bottle", bottle);
        }

        // The shop transition.
        GameObject shop = Obj("ShopTrans");
        Add<Camera>(shop);
        Add<ShopTransSceneSc>(shop, "TextHolder", Add<GUITexture>(Obj("ShopText")).transform, "LoadingHolder", Add<GUIText>(Obj("Loading")).transform);

        // What a build packs in Resources.
        foreach (string name in new[] { "12_Knight", "3_Ghost" })
        {
            GameObject character = Prefab(name);
            Add<Animation>(character);
            Host.AddResource(name, character);
        }
        GameObject donat = Prefab("CharacterDonatPopUp");
        Add<ClosePopUp>(donat);
        Host.AddResource("CharacterDonatPopUp", donat);

        foreach (GameObject root in roots)
        {
            if (root != popup && root != crossPromo)
                root.SetActive(true);
        }
    }

    static object Argument(GameObject target, string method, string arg)
    {
        int i;
        bool b;
        if (int.TryParse(arg, out i))
            return i;
        if (bool.TryParse(arg, out b))
            return b;
        GameObject named = Host.Find(arg);
        if (named != null)
        {
            foreach (Component c in target.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethod(method);
                if (m != null && m.GetParameters().Length == 1 && typeof(Component).IsAssignableFrom(m.GetParameters()[0].ParameterType))
                    return named.GetComponent(m.GetParameters()[0].ParameterType);
            }
        }
        return arg;
    }

    static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            Host.Run(Host.FrameTime);
            Thread.Sleep((int)(Host.FrameTime * 1000));
        }
    }

    static void Main()
    {
        BuildScene();
        Host.Run(Host.FrameTime);
        Transform holder = Host.Find("PoolHolder").transform;
        int active = 0;
        foreach (Transform copy in holder)
            active += copy.gameObject.activeSelf ? 1 : 0;
        Console.WriteLine("PoolHolder: " + holder.childCount + " copies, " + active + " active");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "key":
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "click":
                    Host.Click(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "pause":
                case "resume":
                    Host.Pause(words[0] == "pause");
                    break;
                case "wait":
                    Wait(float.Parse(words[1]));
                    break;
                default:
                    GameObject target = Host.Find(words[0]);
                    if (target == null)
                        Console.WriteLine("no object " + words[0]);
                    else if (words.Length < 2)
                        Console.WriteLine("no method for " + words[0]);
                    else
                        target.SendMessage(words[1], words.Length > 2 ? Argument(target, words[1], words[2]) : null);
                    break;
            }
            Host.Run(Host.FrameTime);
        }
        Wait(1);
    }
}
