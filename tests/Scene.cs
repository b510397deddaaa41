/*
 * Provides the base the test classes derive from and the Receiver component that scene objects
 * message. The constructor gives each test a fresh host scene, empties the static message list and
 * popup count, and sends console output to a buffer; Dispose hands the console back. Tests run one
 * at a time because they share this static state. Root objects are built inactive so their fields
 * can be set before Start activates them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its own scene as a scene file would: objects inactive while their fields are set,
/// then started; the console, where Debug writes, is read back.
/// </summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// The console writer in place before the test, restored in Dispose so later tests write to it
    /// again.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Host.NewScene();
        Receiver.heard.Clear();
        NewGuiPopUp.IsMenuActive = 0;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // A root stays inactive until Start. A child stays active and starts with its root,
        // keeping local coordinates because SetParent gets false.
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    protected static GameObject Prefab(string name)
    {
        return Host.Asset(new GameObject(name));
    }

    protected static Text Label(GameObject parent, string text = "")
    {
        return Host.Add<Text>(Obj("Label", parent), "m_Text", text);
    }

    /// <summary>
    /// Title and description labels become children 0 and 1, which the tests read back by index.
    /// </summary>
    protected static NewGuiPopUp Popup()
    {
        GameObject go = Obj("Popup");
        return Host.Add<NewGuiPopUp>(go, "titleText", Label(go), "descrText", Label(go));
    }

    protected static void Start(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>
    /// Objects from Other are active at once, so they can receive messages before the scene under
    /// test starts.
    /// </summary>
    protected static GameObject Other(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<Receiver>();
        go.SetActive(true);
        return go;
    }

    protected static void Character(string name)
    {
        // The animated prefab is registered as a resource under its own name.
        GameObject character = Prefab(name);
        character.AddComponent<Animation>();
        Host.AddResource(name, character);
    }
}

/// <summary>
/// Stands for the other parts of the game that the scripts message: records what reaches it.
/// </summary>
public class Receiver : MonoBehaviour
{
    /// <summary>
    /// Static, so it gathers messages from every Receiver.
    /// </summary>
    public static List<string> heard = new List<string>();

    void Hear(string message, object arg = null)
    {
        // Each entry is object name, dot, message, then the argument after a space if there is
        // one, as in Music.SetSoundActive True.
        heard.Add(name + "." + message + (arg == null ? "" : " " + arg));
    }

    void OnPlay() { Hear("OnPlay"); }
    void OnObjective() { Hear("OnObjective"); }
    void OnStats() { Hear("OnStats"); }
    void OnStore() { Hear("OnStore"); }
    void AddLevel() { Hear("AddLevel"); }
    void AddSpiritLevel() { Hear("AddSpiritLevel"); }
    void EndTutorial() { Hear("EndTutorial"); }
    void UpdateMoney() { Hear("UpdateMoney"); }
    void PlayManuClick() { Hear("PlayManuClick"); }
    void SetSoundActive(bool active) { Hear("SetSoundActive", active); }
    void SetCharacter(Transform character) { Hear("SetCharacter", character.name); }
    void BuildList(string[] data) { Hear("BuildList", string.Join("|", data)); }
    void purchaseSuccessfulJc(string id) { Hear("purchaseSuccessfulJc", id); }
}
