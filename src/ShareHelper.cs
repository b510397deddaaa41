/*
 * Gives the canvas a world camera, preferring the object named by cameraName and falling back to
 * Main Camera, then wires the first child Button to share a screenshot with share text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareHelper : MonoBehaviour {
	private Canvas canvas;

    private Camera statCamera;
    private Camera mCamera;

    [SerializeField] private bool isUseShare = true;
    [SerializeField] private string cameraName="PauseCamera";

    void Start () {
		canvas = GetComponent<Canvas>();
        TryToSetCamera();
    }

    /// <summary>
    /// While the canvas has no camera, this assigns one and calls itself again 0.5 s later,
    /// retrying indefinitely if neither camera exists; the listener is added only on a call that
    /// finds a camera already set, and only once, because that call does not reschedule.
    /// </summary>
    void TryToSetCamera()
    {
        canvas = GetComponent<Canvas>();
        if (canvas.worldCamera == null)
        {
            var pauseCameraGo = GameObject.Find(cameraName);
            if (pauseCameraGo != null)
            {
                canvas.worldCamera = pauseCameraGo.GetComponent<Camera>();
            }
            else
            {
                var mainCameraGo = GameObject.Find("Main Camera");
                if (mainCameraGo != null)
                {
                    canvas.worldCamera = mainCameraGo.GetComponent<Camera>();

                }
            }
            Invoke("TryToSetCamera", 0.5f);
        }else
        if(isUseShare)
        {
            var btn = GetComponentInChildren<Button>();
            btn.onClick.AddListener(() =>
            {
                ShareScreenshot();
            });
        }

    }

/// <summary>
/// Uses the same text and camera choice as the seasonal share, without saving preferences or
/// changing scene.
/// </summary>
void ShareScreenshot()
{
       
        int lastDistance = PlayerPrefs.GetInt("Chal_LastScore", 0);

string linkShort = "https://link.example/zombie-run";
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

if (statCamera != null)
{
    statCamera.GetComponent<DataSender>().PreMakeScreenShoot(false);
    statCamera.GetComponent<DataSender>().SendScreen(formatString);
}
else
 mCamera.GetComponent<DataSender>().SendScreen(formatString);

}

    // Update is called once per frame
    void Update () {

	}
}
