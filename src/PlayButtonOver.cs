/*
 * Puts a copy of the selected character's prefab under the button, first destroying the copy an
 * earlier OnStart made.
 */
using UnityEngine;

public class PlayButtonOver : MonoBehaviour
{
    public GameObject returnMenu;
    private Transform character;

    /// <summary>
    /// Shows the selected character over the button.
    /// </summary>
    public void OnStart()
    {
        DestroyCharacter();
        // The index comes from PlayerPrefs key "ActiveChar"; a null prefab leaves the button with
        // no character, and SetParent with false keeps the prefab's local placement.
        Transform prefab = CharactersHolder.Instance.GetCharacter(GameProgress.selectedCharacter);
        if (prefab != null)
        {
            character = (Transform)Instantiate(prefab);
            character.SetParent(transform, false);
        }
    }

    public void DestroyCharacter()
    {
        if (character != null)
        {
            Destroy(character.gameObject);
        }
    }
}
