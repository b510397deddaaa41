/*
 * Drives a main-menu pop-up. When enabled, it tints its images with the download colour; when
 * forceDownloaded is set, it closes through ClosePopUp unless GameProgress has more than one
 * character. Its buttons open the promo link, pick a character and spawn a CharacterDonatPopUp, or
 * close the pop-up. Most actions look up MainMenuController, PlayButtonOver or SoundToggleManager
 * in the scene at call time instead of holding references.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoPopUp : MonoBehaviour
{
    [SerializeField]
    private Shader characterShader;
    [SerializeField]
    private Shader characterSimpleShader;
    [SerializeField]
    private Transform DisplayCharacter;

    [SerializeField]
    private Color downloadColor;
    [SerializeField]
    private Color collectCollor;
    [SerializeField]
    private Button tryItBtn;
    [SerializeField]
    private Text dText;
    [SerializeField]
    private Text cText;
    [SerializeField]
    private bool forceDownloaded;
    [SerializeField]
    private GraphicRaycaster otherMenu;
    [SerializeField]
    private Button[] characterBtns;

    [SerializeField]
    private NewGuiPopUp nGuiPopUp;

    private GameObject soundObj;

    void Awake()
    {

    }

    void OnEnable()
    {
        SetColor(downloadColor);
        if (forceDownloaded)
        {
            CheckCrossPromo();
        }
    }

    /// <summary>
    /// Only the first child and the two levels beneath it are recoloured. A child that has an Image
    /// gets the colour directly; otherwise every one of that child's own children must carry an
    /// Image for the inner loop to complete.
    /// </summary>
    public void SetColor(Color color)
    {
        Transform t = transform.GetChild(0);
        if (t != null)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Image image = t.GetChild(i).GetComponent<Image>();
                if (image != null)
                {
                    image.color = color;
                }
                else
                {
                    Transform child = t.GetChild(i);
                    if (child != null)
                    {
                        for (int j = 0; j < child.childCount; j++)
                        {
                            Image childImage = child.GetChild(j).GetComponent<Image>();
                            childImage.color = color;
                        }
                    }
                }
            }
        }
    }

    void OnDisable()
    {
    }

    private void LoadCharacter()
    {
    }

    private void CheckCrossPromo()
    {
        // With zero or one entry in GameProgress.characters, raycasting on the other menu is
        // turned back on before this pop-up closes.
        bool isCharValid = GameProgress.characters.Length > 1;
        if (isCharValid)
        {
            Download();
        }
        else
        {
            otherMenu.enabled = true;
            CloseAnim();
        }
    }

    private void Download()
    {
        bool isDownloaded = forceDownloaded;
    }

    public void DownloadSpiritRun()
    {
		Application.OpenURL(CharactersHolder.promoLink);
        dText.color = downloadColor;
        OnClose();
    }
    
    public void OnCharacterBtnPress(int charID)
    {
        GameProgress.selectedCharacter = charID;
        MainMenuController.UpdateGamer(MainMenuController.CurrentGamer.type, MainMenuController.CurrentGamer.id);

        bool activePrevios = gameObject.activeInHierarchy;
        if (activePrevios == false)
        {
            gameObject.SetActive(true);
        }

        ClosePopUp closePopUp = GetComponent<ClosePopUp>();
        closePopUp.Close();        


        // The main menu is hidden and set to FROMNULLMENU, and Play is told to return to the main
        // menu object. The donation pop-up is loaded from Resources, parented under the main menu
        // with local placement kept (SetParent with false), and made its own return menu.
        MainMenuController mainMenu = (MainMenuController)GameObject.FindObjectOfType(typeof(MainMenuController));
        mainMenu.playButton.returnMenu = mainMenu.gameObject;
        mainMenu.mainMenu.SetActive(false);
        mainMenu._currentMainMenu = MainMenuController.mainMenuKey.FROMNULLMENU;
        GameObject _characterDonatPopUp = GameObject.Instantiate(Resources.Load("CharacterDonatPopUp"), transform.position, transform.rotation) as GameObject;
        _characterDonatPopUp.transform.SetParent(mainMenu.transform, false);
        _characterDonatPopUp.GetComponent<ClosePopUp>().returnMenu = _characterDonatPopUp;
    }   

    void OnFadeEnd()
    {
        TweenPosition t = GetComponent<TweenPosition>();
        // tou is the second-to-last TweenPosition on this object, so at least two must exist.
        // Setting from to to and disabling both tweens leaves them parked at their end positions.
        TweenPosition tou = gameObject.GetComponents<TweenPosition>()[gameObject.GetComponents<TweenPosition>().Length - 2];
        t.callWhenFinished = null;
        t.ResetToBeginning();
        tou.gameObject.SetActive(true);
        gameObject.SetActive(true);
        t.from = t.to;
        tou.from = tou.to;
        t.enabled = false;
        tou.enabled = false;
       
    }

   

    private void CloseAnim()
    {
        GetComponent<ClosePopUp>().Close();
    }

    public void OnClose()
    {
        GetComponent<ClosePopUp>().Close();
        MainMenuController mainMenu = (MainMenuController)GameObject.FindObjectOfType(typeof(MainMenuController));
        mainMenu.playButton.DestroyCharacter();

        // If no main menu is current after closing, play starts through the scene's PlayButtonOver
        // and the state becomes MENU.
        if(mainMenu._currentMainMenu == MainMenuController.mainMenuKey.NONE)
        {
            PlayButtonOver playButton = (PlayButtonOver)GameObject.FindObjectOfType(typeof(PlayButtonOver));
            playButton.OnStart();
            mainMenu._currentMainMenu = MainMenuController.mainMenuKey.MENU;
        }
    }

    public void OnPlaySound()
    {        
        soundObj = ((SoundToggleManager)GameObject.FindObjectOfType(typeof(SoundToggleManager))).gameObject;

		// The sound toggle object must have an Animation with a "tapButton" clip, which is played
		// here at double speed.
		soundObj.GetComponent<Animation>()["tapButton"].speed = 2;
		soundObj.GetComponent<Animation>().Play();
    }
}
