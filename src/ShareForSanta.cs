/*
 * Decides at Awake whether to show a seasonal share offer and, when its share button is pressed,
 * marks the reward as taken, sends a screenshot with share text and then loads the stats scene.
 * The object starts hidden, and only ShowSantaShare reactivates it.
 */
using UnityEngine;

public class ShareForSanta : MonoBehaviour {

    private Camera statCamera;
    private Camera mCamera;
    void Awake()
    {
        Debug.LogError("*** LocationShare");
        gameObject.SetActive(false);
        ShowSantaShare();
    }
    public void ShowSantaShare()
    {
        Debug.LogError("*** Show");
        if (!Singleton<CharactersHolder>.Instance.IsIosAwailable())
        {
            gameObject.SetActive(false);
          return;
        }
      
        // Shown in months 11, 12 and 1 while Ch_13 is 0; the counter is 0 on the first call, so
        // the offer appears on calls 1, 11, 21 and so on, and any call out of season resets it.
        if (getHatTime(0) && PlayerPrefs.GetInt("Ch_13", 0) == 0)
        {
            var santaForShare = PlayerPrefs.GetInt("santaForShare", 0);
            if (santaForShare % 10 == 0)
                gameObject.SetActive(true);
            PlayerPrefs.SetInt("santaForShare", santaForShare + 1);
        }
        else
        {
            PlayerPrefs.SetInt("santaForShare", 0);

        }
    }
    /// <summary>
    /// Index 0 covers months 11 through 1, wrapping past the year end; index 1 covers only month
    /// 10; any other index gives false.
    /// </summary>
    private bool getHatTime(int hatIndex)
    {
        int month = System.DateTime.Now.Month;
        if (hatIndex == 0)
        {
            if (month >= 11 || month <= 1)
                return true;
            else
                return false;
        }
        else if (hatIndex == 1)
        {
            if (month >= 10 && month < 11)
                return true;
            else
                return false;
        }
        return false;

    }

    public void CloseBtn()
    {
        gameObject.SetActive(false);

    }

    public void ShareBtn()
    {
        Debug.LogError("*** Share");
        ShareScreenshot();
    }


    void ShareScreenshot()
    {
        // Ch_13 set to 1 stops the offer from appearing again, and Save writes these keys out
        // before the share starts.
        PlayerPrefs.SetInt("StartSantaShare",0);
        PlayerPrefs.SetInt("Ch_13", 1);
        PlayerPrefs.SetInt("ActiveChar", 12 );
        PlayerPrefs.Save();

        int lastDistance = PlayerPrefs.GetInt("Chal_LastScore", 0);

        string linkShort = "https://link.example/zombie-run";
        // Random.Range with int bounds excludes 3, so the score line is picked one time in three.
        string formatString = (UnityEngine.Random.Range(0, 3) == 0)
            ? "Died and risen in Zombie Run with " + lastDistance + " score. #zombierun " + linkShort + " "
            : "Zombies are awesome! #zombierun " + linkShort + " ";


        GameObject cameraDeathGO = GameObject.Find("DeathStatsCamera");

        if (statCamera == null && cameraDeathGO != null)
        {
            statCamera = cameraDeathGO.GetComponent<Camera>();
        }
        if (mCamera == null)
        {
            mCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        // The death-stats camera is preferred and gets PreMakeScreenShoot(false) first; otherwise
        // the main camera's DataSender sends alone.
        if (statCamera != null)
        {
            statCamera.GetComponent<DataSender>().PreMakeScreenShoot(false);
            statCamera.GetComponent<DataSender>().SendScreen(formatString);
        }
        else
            mCamera.GetComponent<DataSender>().SendScreen(formatString);
        Invoke("ShareEnd", 1.5f);
    }

    void ShareEnd()
    {
        Debug.Log("ShareEnd");
        gameObject.SetActive(false);
            Application.LoadLevel("StatScene");
    }
}
