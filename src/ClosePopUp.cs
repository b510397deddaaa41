/*
 * Close deactivates the object held in returnMenu, which may be the popup's own root.
 */
using UnityEngine;

public class ClosePopUp : MonoBehaviour
{
    public GameObject returnMenu;

    public void Close()
    {
        returnMenu.SetActive(false);
    }
}
