/*
 * Builds small scenes for CharactersHolder, the Singleton instance lookup, SortCharsIcon,
 * ScoobySwitcher, the snake and bottle pair, and the shop transition. It then plays game time with
 * Host.Run and checks positions, messages, Log lines and component state. Bottle counts Awake
 * calls across all its instances; this is how the snake test counts the bottles made, and that
 * test resets the static count before use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class Bottle : MonoBehaviour
{
    public static int made;

    void Awake()
    {
        made++;
    }
}

public class GameTests : SceneTest
{
    [Fact]
    public void GetCharacterFindsTheResourceById()
    {
        Character("12_Knight");
        Character("Boss");
        GameObject go = Obj("Characters");
        CharactersHolder holder = go.AddComponent<CharactersHolder>();
        Start(go);

        Assert.Equal("12_Knight", holder.GetCharacter(12).name);
        // Id 99 has no matching resource, so null is expected.
        Assert.Null(holder.GetCharacter(99));
    }

    [Fact]
    public void IsPointOverGUIReadsTheFirstTouch()
    {
        GameObject ui = Obj("Canvas");
        ui.AddComponent<EventSystem>();
        GraphicRaycaster raycaster = ui.AddComponent<GraphicRaycaster>();
        Start(ui);
        // No holder was added here, so Instance is expected to supply one.
        CharactersHolder holder = CharactersHolder.Instance;

        Assert.False(holder.IsPointOverGUI());
        Host.SetTouches(new Touch { fingerId = 3 });
        // Any touch counts once the raycaster is enabled, since this scene has no layout;
        // disabling the raycaster makes the same touch miss.
        Assert.True(holder.IsPointOverGUI());
        raycaster.enabled = false;
        Assert.False(holder.IsPointOverGUI());
    }

    [Fact]
    public void SingletonInstanceIsTheRegisteredElseTheFoundElseANewOne()
    {
        GameObject splash = Obj("Splash");
        SplashHolder holder = splash.AddComponent<SplashHolder>();
        GameObject notify = Obj("Notification");
        Notification notification = notify.AddComponent<Notification>();
        Start(splash, notify);

        Assert.Same(holder, SplashHolder.Instance);
        Assert.Same(notification, Singleton<Notification>.Instance);
        // No InApp exists in this scene, so the lookup is expected to create one named InApp, and
        // both accessors must return it.
        Assert.Equal("InApp", InApp.Instance.name);
        Assert.Same(InApp.Instance, Singleton<InApp>.Instance);
    }

    [Fact]
    public void SortCharsIconLaysChildrenAlongX()
    {
        GameObject icons = Obj("Icons");
        for (int i = 0; i < 3; i++)
            Obj("Icon" + i, icons).transform.localPosition = new Vector3(9, i, 1);
        icons.AddComponent<SortCharsIcon>();
        Start(icons);

        for (int i = 0; i < 3; i++)
        {
            Vector3 position = icons.transform.GetChild(i).localPosition;
            // Positions run from x -1.2 in steps of 0.4 (-1.2, -0.8, -0.4) and are checked to four
            // decimals; y keeps its value.
            Assert.Equal(-1.2f + 0.4f * i, position.x, 4);
            Assert.Equal(i, position.y);
        }
    }

    [Fact]
    public void CompanionMountsSwitchesAndCopiesTheShader()
    {
        Shader normal = new Shader(), dead = new Shader();
        GameObject dog = Prefab("Dog");
        dog.AddComponent<Animation>();
        Host.Add<Renderer>(Obj("DogPelvis", dog), "sharedMaterial", new Material(normal));
        GameObject runner = Other("Runner");
        GameObject hero = Obj("Hero", runner);
        hero.SetActive(false);
        Renderer heroRenderer = Host.Add<Renderer>(Obj("HeroPelvis", hero), "sharedMaterial", new Material(normal));
        Animation heroAnim = hero.AddComponent<Animation>();
        ScoobySwitcher switcher = Host.Add<ScoobySwitcher>(hero, "scoobyCharacterPrefab", dog, "deadShader", dead);
        Start(hero);
        Host.Run(Host.FrameTime);

        Transform companion = switcher.scoobyCharacter.transform;
        Assert.Equal("Dog(Clone)", companion.name);
        // The clone hangs from the hero's pelvis renderer at local x 0.679 and plays Hug.
        Assert.Same(heroRenderer.transform, companion.parent);
        Assert.Equal(0.679f, companion.localPosition.x);
        Assert.True(companion.GetComponent<Animation>().IsPlaying("Hug"));

        heroRenderer.material.shader = dead;
        heroRenderer.material.SetFloat("_Pow", 3);
        Host.Run(Host.FrameTime);
        Renderer dogRenderer = companion.GetComponentInChildren<Renderer>();
        Assert.Same(dead, dogRenderer.material.shader);
        Assert.Equal(3f, dogRenderer.material.GetFloat("_Pow"));
        // After a frame, the dog's own material copies the new shader and _Pow, while its shared
        // material keeps the normal shader.
        Assert.Same(normal, dogRenderer.sharedMaterial.shader);

        switcher.SwitchCharatcer();
        Assert.Equal(1, switcher.currentChar);
        Assert.True(heroAnim.IsPlaying("Hug"));
        switcher.Jump();
        Assert.True(heroAnim.IsPlaying("Jump"));
        switcher.SwitchCharatcer();
        Assert.Equal(0, switcher.currentChar);
        // Switching hands the runner the dog clone first, then the hero by name.
        Assert.Equal(new[] { "Runner.SetCharacter Dog(Clone)", "Runner.SetCharacter Hero" }, Receiver.heard);
    }

    [Fact]
    public void FirstSnakeBecomesTheTargetAndOthersWithinHalfASecondAreDestroyed()
    {
        Bottle.made = 0;
        GameObject bottle = Prefab("Bottle");
        bottle.AddComponent<Bottle>();
        GameObject seer = Obj("Seer");
        Host.Add<Collider>(seer, "isTrigger", true, "size", new Vector3(2, 2, 2));
        seer.AddComponent<SeeUcubeSc>();
        GameObject[] snakes = new GameObject[3];
        for (int i = 0; i < snakes.Length; i++)
        {
            snakes[i] = Obj("Snake" + i);
            snakes[i].tag = "PothionSnake";
            snakes[i].AddComponent<Collider>();
            Host.Add<PothionSnakeSc>(snakes[i], "Bottle", bottle);
        }
        Start(seer, snakes[0]);
        Host.Run(0.2f);
        Assert.True(snakes[0].GetComponent<PothionSnakeSc>().Active);
        // One bottle is made for the target snake.
        Assert.Equal(1, Bottle.made);

        Start(snakes[1]);
        Host.Run(Host.FrameTime);
        // Snake 1 starts while snake 0 is the target and less than 0.5 s later, so it is expected
        // to be destroyed.
        Assert.True(snakes[1] == null);

        snakes[0].transform.position = new Vector3(10, 0, 0);
        // Snake 0 is moved away and more than 0.5 s passes before snake 2 starts, so snake 2
        // becomes the new target and a second bottle is made.
        Host.Run(0.6f);
        Start(snakes[2]);
        Host.Run(Host.FrameTime);
        Assert.True(snakes[2].GetComponent<PothionSnakeSc>().Active);
        Assert.Equal(2, Bottle.made);
    }

    [Fact]
    public void ShopTransitionShowsTheAdASquareAndCyclesLoading()
    {
        GameObject shop = Obj("Shop");
        shop.AddComponent<Camera>();
        GUITexture texture = Obj("Text").AddComponent<GUITexture>();
        GUIText loading = Obj("Loading").AddComponent<GUIText>();
        Host.Add<ShopTransSceneSc>(shop, "TextHolder", texture.transform, "LoadingHolder", loading.transform);
        Start(shop, texture.gameObject, loading.gameObject);
        Host.Run(Host.FrameTime);

        Assert.Contains("AdUnion: full-screen ad shown at 21", Log);
        // The texture is a 640 square centred on the 1280x720 screen: x is (1280 - 640) / 2 = 320
        // and y is (720 - 640) / 2 = 40.
        Assert.Equal(new Rect(320, 40, 640, 640), texture.pixelInset);
        Assert.Equal("StoreKitTestScene33", Application.loadedLevelName);

        string seen = "";
        float changed = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            Host.Run(Host.FrameTime);
            // A frame whose text differs from the last recorded one appends it. Each change after
            // the first must come more than 0.3 s after the previous one.
            if (!seen.EndsWith("|" + loading.text))
            {
                Assert.True(seen == "" || Time.time - changed > 0.3f);
                seen += "|" + loading.text;
                changed = Time.time;
            }
        }
        // The leading empty entry is the text before the first change; after it the dots drop from
        // three to none and then start over.
        Assert.StartsWith("||Loading...|Loading..|Loading.|Loading|Loading...|Loading..", seen);
        Assert.InRange(texture.color.a, 0.4f, 0.5f);
    }
}
