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
    /// <summary>
    /// Every root made by Obj, in creation order; the last loop of BuildScene activates from this
    /// list, so objects made by Prefab, which never enter it, are left as they are.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// A null parent makes an inactive root recorded in roots, so the scene stays switched off
    /// until BuildScene has set every field; a child keeps its local transform (worldPositionStays
    /// false) and follows its root's activity.
    /// </summary>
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

    /// <summary>
    /// The object goes through Host.Asset and is not added to roots, so the activation loop at the
    /// end of BuildScene leaves it alone.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return Host.Asset(new GameObject(name));
    }

    static Text Label(string name, GameObject parent, string text)
    {
        return Host.Add<Text>(Obj(name, parent), "m_Text", text);
    }

    /// <summary>
    /// The Collider's default size of 1 makes this a unit cube centred on position in the parent's
    /// space; a null parent makes it a root, as with the snakes.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = position;
        Host.Add<Collider>(go);
        return go;
    }

    /// <summary>
    /// Each call gets its own Material on the given shader, and bounds 1 by 2 by 1 centred on the
    /// object.
    /// </summary>
    static Renderer Model(GameObject go, Shader shader)
    {
        return Host.Add<Renderer>(go, "sharedMaterial", new Material(shader), "bounds", new Bounds(Vector3.zero, new Vector3(1, 2, 1)));
    }

    static void BuildScene()
    {
        Shader shader = new Shader { name = "Character" }, dead = new Shader { name = "Dead" };

        // Four empty roots; TapControl and ZombieGod are later looked up by name for MainMenuGUI46
        // and SkipTutor, so they must exist before those lines.
        foreach (string name in new[] { "StatsDisplay", "StoreKitEventListener", "TapControl", "ZombieGod" })
            Obj(name);
        Host.Add<AudioSource>(Obj("Sound"));
        Host.Add<AudioSource>(Obj("Music"));
        Host.Add<Camera>(Obj("Main Camera"));
        Host.Add<Camera>(Obj("PauseCamera"));
        Host.Add<EventSystem>(Obj("EventSystem"));
        GameObject canvas = Obj("Canvas");
        Host.Add<Canvas>(canvas);
        GraphicRaycaster raycaster = Host.Add<GraphicRaycaster>(canvas);

        // Singletons and what needs no fields.
        Host.Add<SplashHolder>(Obj("Splash"));
        Host.Add<Notification>(Obj("Notification"));
        Host.Add<CharactersHolder>(Obj("Characters"));
        Host.Add<LocalizationController>(Obj("Localization"));
        Host.Add<CommercialController>(Obj("Ads"), "adMobAndroidSID", "admob-interstitial", "unityAdsAndroidID", "unity-ads", "supersonicAndroidRewardedID", "supersonic");
        Host.Add<InApp>(Obj("InApp"), "crossProductIds", new[] { "0", "1", "2", "3" }, "androidKey", "store-key");
        Host.Add<DemoEnc>(Obj("DemoEnc"));
        GameObject misc = Obj("Misc");
        Host.Add<FacebookLikeBtn>(misc);
        Host.Add<GameCenterIOSManager>(misc);
        Host.Add<Prime31.GameCenterEventListener>(misc);
        Host.Add<IosAppChecker>(misc);
        Host.Add<ResurectionMenuNewGui>(misc);

        // Pools: two prefabs, prewarmed under PoolHolder.
        AnyType[] prefabs = new AnyType[2];
        // prefabs[0] is Crate and prefabs[1] Barrel, each an AnyType with a Character-shader
        // renderer; DemoPool gets both as manyPrefabs and the new PoolHolder root as
        // poolTempHolder, whose children Main counts after the first frame.
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject prefab = Prefab(i == 0 ? "Crate" : "Barrel");
            prefabs[i] = Host.Add<AnyType>(prefab);
            Model(prefab, shader);
        }
        Host.Add<DemoPool>(Obj("DemoPool"), "manyPrefabs", prefabs, "poolTempHolder", Obj("PoolHolder"));

        // Localized texts.
        GameObject playLabel = Obj("PlayLabel");
        Host.Add<LocalText>(playLabel, "m_Text", "play");
        GameObject titleLabel = Obj("TitleLabel");
        // AddComponent rather than Host.Add, so LocalTextWrap gets no fields set; it joins a Text
        // that already holds "title".
        Label("TitleText", titleLabel, "title").gameObject.AddComponent<LocalTextWrap>();

        // Dialogs.
        GameObject popup = Obj("Popup");
        // This one NewGuiPopUp, with empty title and description labels, is shared by Rate,
        // DataSender, CrossPromoPopUp and TryItBtn; its Popup root stays inactive at the end of
        // BuildScene.
        NewGuiPopUp dialog = Host.Add<NewGuiPopUp>(popup, "titleText", Label("Title", popup, ""), "descrText", Label("Description", popup, ""));
        Host.Add<RateCallBacks>(Obj("Rate"), "guiPopUp", dialog);
        GameObject popupCamera = Obj("PopupCamera");
        // The ray ScreenPointToRay builds from this camera starts 10 units back and runs along +z,
        // toward OldPopup's OkBtn and CancelBtn boxes at x -2 and 2.
        popupCamera.transform.position = new Vector3(0, 0, -10);
        GameObject oldPopup = Obj("OldPopup");
        Host.Add<PopUpBtn>(Box("OkBtn", oldPopup, new Vector3(-2, 0, 0)), "type", PopUpBtn.Type.OK_BTN);
        Host.Add<PopUpBtn>(Box("CancelBtn", oldPopup, new Vector3(2, 0, 0)), "type", PopUpBtn.Type.CANCEL_BTN);
        Host.Add<PopUp>(oldPopup, "titleText", Host.Add<TextMesh>(Obj("Title", oldPopup)), "descrText", Host.Add<TextMesh>(Obj("Description", oldPopup)), "popUpCamera", Host.Add<Camera>(popupCamera));

        // Sharing: the death-stats camera's DataSender, the share canvas, the seasonal share.
        GameObject deathCamera = Obj("DeathStatsCamera");
        Host.Add<Camera>(deathCamera);
        Host.Add<DataSender>(deathCamera, "dataSenderPopUp", dialog);
        Host.Add<Button>(Obj("FacebookButton"));
        GameObject shareCanvas = Obj("ShareCanvas");
        Host.Add<Canvas>(shareCanvas);
        Host.Add<ShareHelper>(shareCanvas);
        Host.Add<Button>(Obj("ShareButton", shareCanvas));
        Host.Add<ShareForSanta>(Obj("SantaShare"));

        // Main menu, the play button and the cross-promo popup.
        GameObject mainMenu = Obj("MainMenu");
        GameObject panel = Obj("MenuPanel", mainMenu);
        PlayButtonOver playButton = Host.Add<PlayButtonOver>(Obj("PlayButton", mainMenu));
        Host.Add<MainMenuController>(mainMenu, "mainMenu", panel, "playButton", playButton);
        GameObject soundToggle = Obj("SoundToggle");
        Host.Add<SoundToggleManager>(soundToggle);
        Host.Add<Animation>(soundToggle);
        GameObject crossPromo = Obj("CrossPromo");
        GameObject buttons = Obj("Buttons", crossPromo);
        Button[] characterBtns = { Host.Add<Button>(Obj("Knight", buttons)), Host.Add<Button>(Obj("Ghost", buttons)) };
        foreach (Button b in characterBtns)
            b.gameObject.AddComponent<Image>();
        // returnMenu is crossPromo itself, so Close hides the whole popup.
        Host.Add<ClosePopUp>(crossPromo, "returnMenu", crossPromo);
        Host.Add<TweenPosition>(crossPromo, "to", new Vector3(0, 10, 0));
        Host.Add<TweenPosition>(crossPromo, "to", new Vector3(0, -10, 0));
        Host.Add<CrossPromoPopUp>(crossPromo, "downloadColor", new Color(0, 1, 0, 1), "collectCollor", new Color(1, 1, 0, 1),
            "dText", Label("Download", crossPromo, "download"), "cText", Label("Collect", crossPromo, "collect"),
            "otherMenu", raycaster, "characterBtns", characterBtns, "nGuiPopUp", dialog);
        Button music = Host.Add<Button>(Obj("MusicButton", panel));
        music.gameObject.AddComponent<Image>();
        Button sound = Host.Add<Button>(Obj("SoundButton", panel));
        sound.gameObject.AddComponent<Image>();
        // crossPromoIconCheck is read back with GetComponent, so it relies on the CrossPromoPopUp
        // added just above.
        Host.Add<MainMenuGUI46>(panel, "TapControl", Host.Find("TapControl"), "musicBtn", music, "soundBtn", sound,
            "crossPromoIconCheck", crossPromo.GetComponent<CrossPromoPopUp>(), "freeChars", Host.Add<Button>(Obj("FreeChars", panel)));
        GameObject tryIt = Obj("TryIt");
        Host.Add<Image>(tryIt);
        Host.Add<TryItBtn>(tryIt, "OnNormalColor", new Color(1, 1, 1, 1), "OnPressedColor", new Color(0.5f, 0.5f, 0.5f, 1), "nGuiPopUp", dialog, "isStoreMenuBtn", true);

        // Tutorial skip, the character icons.
        GameObject skip = Obj("SkipButton", Obj("TutorPanel"));
        Host.Add<Animation>(skip);
        Host.Add<Button>(skip);
        Host.Add<SkipTutor>(skip, "ZombieGod", Host.Find("ZombieGod"));
        GameObject icons = Obj("CharIcons");
        // Three children, Icon0 to Icon2, under the object that then gets SortCharsIcon.
        for (int i = 0; i < 3; i++)
            Obj("Icon" + i, icons);
        Host.Add<SortCharsIcon>(icons);

        // The runner and its companion.
        GameObject dog = Prefab("Dog");
        // Dog is a prefab outside roots, with an Animation here and a renderer on its DogPelvis
        // child; ScoobySwitcher gets it with the Dead shader and three blank ones.
        Host.Add<Animation>(dog);
        Model(Obj("DogPelvis", dog), shader);
        GameObject hero = Obj("Hero", Obj("Runner"));
        Model(Obj("HeroPelvis", hero), shader);
        Host.Add<Animation>(hero);
        Host.Add<ScoobySwitcher>(hero, "scoobyCharacterPrefab", dog, "deadShader", dead, "previewShader", new Shader(), "blackShader", new Shader(), "gostShader", new Shader());

        // Potion snakes in the trigger.
        GameObject bottle = Prefab("Bottle");
        // SnakeSeer is a trigger unit box at the origin, and Snake1 and Snake2 sit at x 0.3 and
        // 0.6; since 0.3 * 2 and 0.6 * 2 do not exceed 1 + 1, each snake overlaps it, so
        // Physics.Triggers sends OnTriggerEnter to the seer and to each snake the first time it
        // runs, and OnTriggerStay after. The snakes also overlap each other, but neither is a
        // trigger, so that pair sends nothing.
        Host.Add<SeeUcubeSc>(Box("SnakeSeer", null, Vector3.zero)).GetComponent<Collider>().isTrigger = true;
        for (int i = 1; i <= 2; i++)
        {
            GameObject snake = Box("Snake" + i, null, new Vector3(i * 0.3f, 0, 0));
            snake.tag = "PothionSnake";
            Host.Add<PothionSnakeSc>(snake, "Bottle", bottle);
        }

        // The shop transition.
        GameObject shop = Obj("ShopTrans");
        Host.Add<Camera>(shop);
        Host.Add<ShopTransSceneSc>(shop, "TextHolder", Host.Add<GUITexture>(Obj("ShopText")).transform, "LoadingHolder", Host.Add<GUIText>(Obj("Loading")).transform);

        // What a build packs in Resources.
        foreach (string name in new[] { "12_Knight", "3_Ghost" })
        {
            // Knight and Ghost character prefabs, each with an Animation, registered by name with
            // Host.AddResource, as CharacterDonatPopUp is below.
            GameObject character = Prefab(name);
            Host.Add<Animation>(character);
            Host.AddResource(name, character);
        }
        GameObject donat = Prefab("CharacterDonatPopUp");
        Host.Add<ClosePopUp>(donat);
        Host.AddResource("CharacterDonatPopUp", donat);

        // Activated in creation order once every field is set; Popup and CrossPromo stay hidden
        // until something turns them on.
        foreach (GameObject root in roots)
        {
            if (root != popup && root != crossPromo)
                root.SetActive(true);
        }
    }

    /// <summary>
    /// Tries int, then bool (True and false both parse), then an object's name, so a word such as 5
    /// is never taken as an object named 5. For a name it looks on target for a component whose
    /// public method of that name takes one Component-typed parameter, and passes the named
    /// object's component of that type, null if it has none. Any other word, or a name with no such
    /// method, passes as the string itself.
    /// </summary>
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

    /// <summary>
    /// Steps one FrameTime at a time and sleeps as long between frames to keep real-time pace;
    /// Wait(0) runs no frame and any positive time runs at least one.
    /// </summary>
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
        // One frame runs before any input, and the PoolHolder count printed below reflects that
        // frame.
        Host.Run(Host.FrameTime);
        Transform holder = Host.Find("PoolHolder").transform;
        int active = 0;
        foreach (Transform copy in holder)
            active += copy.gameObject.activeSelf ? 1 : 0;
        Console.WriteLine("PoolHolder: " + holder.childCount + " copies, " + active + " active");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most three words, so the third keeps its inner spaces: "Popup Show hello world"
            // passes "hello world" as the argument; blank lines are skipped.
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Echoed before it runs, so the Debug lines it causes print under it.
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "key":
                    // Names must match KeyCode exactly (Space, not space); an unknown name makes
                    // Enum.Parse throw and ends the program.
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
                    // Any other first word names an object; SendMessage gets null when no third
                    // word is given.
                    GameObject target = Host.Find(words[0]);
                    if (target == null)
                        Console.WriteLine("no object " + words[0]);
                    else if (words.Length < 2)
                        Console.WriteLine("no method for " + words[0]);
                    else
                        target.SendMessage(words[1], words.Length > 2 ? Argument(target, words[1], words[2]) : null);
                    break;
            }
            // Every command, wait included, is followed by one more frame before the next line is
            // read.
            Host.Run(Host.FrameTime);
        }
        Wait(1);
    }
}
