/*
 * A scene-wide singleton with two jobs. It reports whether the first touch lies over a UI element.
 * It also maps numeric character ids to the transforms of Animation assets loaded from Resources.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class CharactersHolder : Singleton<CharactersHolder>
{
    public static string promoLink = "market://details?id=com.examplestudio.promogame";
    public static string rateLink = "market://details?id=com.examplestudio.mainapp";

    private Animation[] charcaters;
    private Dictionary<int, Transform> characterById = new Dictionary<int, Transform>();
    public bool isFromSubMenu;
    public DateTime dateToStartCheckBtn;

    public bool IsPointOverGUI()
    {
        if (EventSystem.current != null
                && Input.touches.Length > 0
                && EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
            return true;
        return false;
    }

    public Transform GetCharacter(int charID)
    {
        // The first call loads every Animation under Resources once and keys each by the digits
        // before the first underscore; for example, a name like "12_runner" becomes id 12. A name
        // with no underscore, a non-numeric prefix or a repeated id (Add throws) is skipped by the
        // empty catch.
        if (charcaters == null)
        {
            charcaters = Resources.LoadAll<Animation>(string.Empty);
            foreach (var cha in charcaters)
            {
                string name = cha.name;
                int idx = name.IndexOf("_", 0);
                if (idx != -1)
                {
                    string idStr = name.Substring(0, idx);
                    Debug.Log("c_id=" + idStr);
                    try
                    {
                        int c_id = int.Parse(idStr);
                        characterById.Add(c_id, cha.GetComponent<Transform>());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        Transform mainTr = null;

        // An unknown id leaves mainTr null, so callers get null rather than an exception.
        characterById.TryGetValue(charID, out mainTr);

        return mainTr;
    }

    public bool IsIosAwailable()
    {
        return true;
    }

    public override void AfterInitInstance()
    {
    }

    void Awake()
    {
        InitInstance();
    }
}
