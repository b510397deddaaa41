/*
 * Holds main-menu references set from the scene, plus a static record of the current gamer's type
 * and id that UpdateGamer overwrites and all instances share.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public enum mainMenuKey
    {
        NONE,
        MENU,
        FROMNULLMENU
    }

    public struct Gamer
    {
        public int type;
        public int id;
    }

    public static Gamer CurrentGamer;

    public mainMenuKey _currentMainMenu;
    public GameObject mainMenu;
    public PlayButtonOver playButton;

    public static void UpdateGamer(int type, int id)
    {
        CurrentGamer.type = type;
        CurrentGamer.id = id;
    }
}
