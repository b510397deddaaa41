/*
 * Tints the button image's material toward a color chosen by four state callbacks and offers a
 * partner game: if that game's package is reported installed, pressing adds a level, otherwise a
 * popup offers the download link. On resume, a store-menu instance sets two character flags when
 * the package is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class TryItBtn : MonoBehaviour {

    private Material material;



    [SerializeField]
    private Color OnNormalColor; 
    [SerializeField]
    private Color OnHighlightedColor;
    [SerializeField]
    private Color OnPressedColor;
    [SerializeField]
    private Color OnDisabledColor;
    [SerializeField]
    private NewGuiPopUp nGuiPopUp;

    private Color nextColor;
    private Color color;

    public bool isStoreMenuBtn;

    void Awake() {
        material = GetComponent<Image>().material;
        color = nextColor = OnNormalColor;
    }

    public void OnNormal() {
        nextColor = OnNormalColor;
    }
    public void OnHighlighted() {
        nextColor = OnHighlightedColor;
    }
    public void OnPressed() {
        nextColor = OnPressedColor;
    }
    public void OnDisabled() {
        nextColor = OnDisabledColor;
    }

    void Update() {
        // Moves 10% of the remaining gap each frame, so a channel going from 0 to 1 reads 0.1,
        // then 0.19; the speed depends on frame rate.
        color = Color.Lerp(color, nextColor, 0.1f);
        material.SetColor("_Color", color);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (isStoreMenuBtn && !pauseStatus)
         {
                if (Singleton<Notification>.Instance.IsAppInstaled("com.TorriTix.SpiritRun"))
                {
                    PlayerPrefs.SetInt("Ch_17", 1);
                    PlayerPrefs.SetInt("Ch_18", 1);
                    if (gameObject.activeInHierarchy)
                        GameObject.Find("StatsDisplay").SendMessage("AddSpiritLevel");
                    
                }
            }
    }

    /// <summary>
    /// Stores a PlayerPrefs flag under the package name, then runs the same installed check and
    /// level grant.
    /// </summary>
    void DebugEndInstall()
    {
        PlayerPrefs.SetInt("com.TorriTix.SpiritRun", 1);
        if (Singleton<Notification>.Instance.IsAppInstaled("com.TorriTix.SpiritRun") && gameObject.activeInHierarchy)
        {
            GameObject.Find("StatsDisplay").SendMessage("AddSpiritLevel");
        }
    }

    public void OnTryItPress() {
        if (Singleton<Notification>.Instance.IsAppInstaled("com.TorriTix.SpiritRun"))
        {
            GameObject.Find("StatsDisplay").SendMessage("AddLevel");
        }
        else
        {
            // Replaces any earlier OK callback on the shared popup; the yPos of 7 moves the
            // description text.
            nGuiPopUp.popOkCallback = Download;
            nGuiPopUp.ShowMe(string.Empty, "Would you like\nto download\n<color=#afff00ff>Spirit Run now?</color>", 7);
        }
    }
    void Download()
    {
        Application.OpenURL(CharactersHolder.promoLink);
    }


}
