using UnityEngine;

public class GameProgress
{
    /// <summary>
    /// Kept under "ActiveChar".
    /// </summary>
    public static int selectedCharacter
    {
        get { return PlayerPrefs.GetInt("ActiveChar"); }
        set { PlayerPrefs.SetInt("ActiveChar", value); }
    }

    /// <summary>
    /// The characters the game holds: the Animations under Resources.
    /// </summary>
    public static Animation[] characters
    {
        get { return Resources.LoadAll<Animation>(string.Empty); }
    }
}
