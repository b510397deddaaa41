/*
 * Main menu button handlers. Navigation buttons play a click through the "Sound" object,
 * OnObjective, OnStats and OnStore first show a full-screen ad through Adunion4Unity, and each
 * forwards its action name to TapControl by SendMessage. Music and sound toggles keep their state
 * in the "MusicOn" and "SoundOn" PlayerPrefs keys and mirror it on the button tint and on the
 * audio of the "Music" and "Sound" objects. OnEnable re-applies both saved states without changing
 * them each time the menu is enabled.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

public class MainMenuGUI46 : MonoBehaviour
{
    [SerializeField]
    private GameObject TapControl;
    [SerializeField]
    private Button musicBtn;
    [SerializeField]
    private Button soundBtn;
    [SerializeField]
    private EventSystem mySystem;
    [SerializeField]
    private CrossPromoPopUp crossPromoIconCheck;
    [SerializeField]
    private Button[] amazonDisableBtns;
    [SerializeField]
    private Button facebookBtn;
    [SerializeField]
    private Button leaderboardBtn;
    [SerializeField]
    private Button ggButton;
    [SerializeField]
    private Button freeChars;
    [SerializeField]
    private Sprite leaderBordBtnIOS;

    private bool isCrossPromoInstaled;
    private static bool isFirstCrossPromoShow = false;
    private GameObject soundObj;

    void Start()
    {
        // The screen dims after 120 s without input.
        Screen.sleepTimeout = 120;
        // CheckCrossPromo is scheduled every 2 s, starting after 2.5 s.
        InvokeRepeating("CheckCrossPromo", 2.5f, 2);

        // The free characters button is hidden when CharactersHolder.Instance.IsIosAwailable
        // returns false.
        if (!CharactersHolder.Instance.IsIosAwailable())
        {
            freeChars.gameObject.SetActive(false);
        }
    }

    void CheckCrossPromo()
    {
    }

    void TryToFreeze()
    {
        // Schedules EndDelayFreeeze one second later.
        Invoke("EndDelayFreeeze", 1);
    }

    void EndDelayFreeeze()
    {
    }

    private void OnEnable()
    {
        // Passing false applies the saved music state without toggling it.
        OnMusic(false);

        // GetInt returns 0 for a missing key, so sound starts off until "SoundOn" is set; any
        // stored value of 1 or more counts as on.
        if (PlayerPrefs.GetInt("SoundOn") > 0.5f)
        {
            soundBtn.GetComponent<Image>().color = Color.white;
            // The audio shortcut reaches the AudioSource on the "Sound" object.
            GameObject.Find("Sound").audio.enabled = true;
            GameObject.Find("Sound").SendMessage("SetSoundActive", true);
            GameObject.Find("Sound").audio.enabled = true;
        }
        else
        {
            soundBtn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            GameObject.Find("Sound").audio.enabled = false;
            GameObject.Find("Sound").SendMessage("SetSoundActive", false);
            GameObject.Find("Sound").audio.enabled = false;
        }
    }
    
    public void CrossPromoIconCheck()
    {
    }

    public void OnCrossPromoShow()
    {
        Debug.LogError("*** LocationCPS");
        Adunion4Unity.Instance.MoreGame();
    }

    public void OnPlay()
    {
        TryToFreeze();
        OnPlaySound();
        TapControl.SendMessage("OnPlay");
    }

    public void OnObjective()
    {
        // The ad is requested before the click sound plays and the message reaches TapControl.
        Adunion4Unity.Instance.ShowFullScreenAd("13");
        Debug.LogError("*** Location13");
        TryToFreeze();
        OnPlaySound();
        TapControl.SendMessage("OnObjective");
    }

    public void OnStats()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("11");
        Debug.LogError("*** Location11");
        TryToFreeze();
        OnPlaySound();
        TapControl.SendMessage("OnStats");
    }

    public void OnStore()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("15");
        Debug.LogError("*** Location15");
		
        TryToFreeze();
        OnPlaySound();
        TapControl.SendMessage("OnStore");
    }

    public void OnMusic()
    {
        OnMusic(true);
    }

    /// <summary>
    /// The stored value is compared with 1 when toggling and with 0 when not, so the first branch
    /// always means "off". For example, stored 1 with a toggle writes 0 and greys the button, and
    /// stored 0 without a toggle also greys it.
    /// </summary>
    public void OnMusic(bool isChangeState)
    {
        OnPlaySound();

        if (PlayerPrefs.GetInt("MusicOn") == (isChangeState ? 1 : 0))
        {
            if (isChangeState)
            {
                PlayerPrefs.SetInt("MusicOn", 0);
                PlayerPrefs.Save();
            }
            
            // A half-grey, half-transparent tint marks the off state.
            musicBtn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            GameObject.Find("Music").audio.enabled = false;
            GameObject.Find("Music").SendMessage("SetSoundActive", false);
        }
        else
        {
            if (isChangeState)
            {
                PlayerPrefs.SetInt("MusicOn", 1);
                print("lookAt " + PlayerPrefs.GetInt("MusicOn"));
                PlayerPrefs.Save();
            }

            musicBtn.GetComponent<Image>().color = Color.white;

            GameObject.Find("Music").audio.enabled = true;
            GameObject.Find("Music").SendMessage("SetSoundActive", true);
            // Play starts the music again when it is turned on.
            GameObject.Find("Music").audio.Play();
        }
    }

    public void OnSound()
    {
        OnSound(true);
    }

    /// <summary>
    /// Stored values of 1 or more count as on; a toggle writes the opposite 0 or 1 and updates the
    /// tint and the Sound object to match.
    /// </summary>
    public void OnSound(bool isChangeState)
    {
        OnPlaySound();

        if (PlayerPrefs.GetInt("SoundOn") > 0.5f)
        {
            if(isChangeState)
            {
                PlayerPrefs.SetInt("SoundOn", 0);
                PlayerPrefs.Save();
            }
           
            soundBtn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            GameObject.Find("Sound").audio.enabled = false;
            GameObject.Find("Sound").SendMessage("SetSoundActive", false);
            GameObject.Find("Sound").audio.enabled = false;
        }
        else
        {
            if (isChangeState)
            {
                PlayerPrefs.SetInt("SoundOn", 1);
                PlayerPrefs.Save();
            }
            soundBtn.GetComponent<Image>().color = Color.white;

            GameObject.Find("Sound").audio.enabled = true;
            GameObject.Find("Sound").SendMessage("SetSoundActive", true);
            GameObject.Find("Sound").audio.enabled = true;
        }
    }

    /// <summary>
    /// The Sound object is cached after the first successful Find; if none exists, no click plays.
    /// </summary>
    public void OnPlaySound()
    {
        if (soundObj == null)
            soundObj = GameObject.Find("Sound");
        
        if (soundObj != null)
        {
            soundObj.SendMessage("PlayManuClick");
        }
    }
}
