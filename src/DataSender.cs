/*
 * Captures the camera view into a render texture and then a screenshot texture, writes it as a PNG
 * under persistent data, and hands it with caller text to an Android share chooser. It also opens
 * a Facebook page through an Android view intent and, when the app resumes, grants potions if
 * enough time passed while away. ShareToTwitter stores the text and callback, then calls
 * SendTWMess, which reads pixels through GetScreenshot from renderTexure, so it picks up whatever
 * PreMakeScreenShoot last rendered there. The like flow shares the "TryFB" PlayerPrefs flag, the
 * dt timestamp and the isStartRate and isShareCheck flags between FaceBookLikePage,
 * OnApplicationPause and Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class DataSender : MonoBehaviour
{
    /// <summary>
    /// The callback receives true from ShareSucseesEvent and false from ShareCancelEvent.
    /// </summary>
    public delegate void ConfirmReturn(bool isSucceed);
    public Texture2D watermark;

    [SerializeField]
    public Camera _camera;
    [SerializeField]
    private RenderTexture renderTexure;
    [SerializeField]
    private Texture2D screenShot;

    [SerializeField]
    private NewGuiPopUp dataSenderPopUp;

    private Button faceBookLikeBtn;
    public RenderTexture lastPreMakeRenderTex;

    /// <summary>
    /// Share text, used as both the subject and the body extra of the share intent.
    /// </summary>
    private string _text = string.Empty;

	private bool isStartRate;

	private bool isShareCheck;
	private DateTime dt;

	/// <summary>
	/// Number of potions added to the "Cpu_Serial" PlayerPrefs total each time a like is granted.
	/// </summary>
	protected int freePotion = 2000;

    /// <summary>
    /// Set for each share and cleared after its first invocation, so it fires at most once.
    /// </summary>
    protected ConfirmReturn _confirmReturn;

	private bool isFaceBook;
	private bool isTwitter;
	
	/// <summary>
	/// Seconds the app must stay away after opening the page for the like to count, e.g. resuming
	/// after 8 s grants the reward while resuming after 3 s fails.
	/// </summary>
	private float timeToConfirmLike = 7;


    private bool isScreenRendered;	
	private bool isMakePreShoot;
	
    void Awake()
    {
        // Falls back to a Camera on the same GameObject when none is assigned.
        if(_camera == null)
        {
            _camera = GetComponent<Camera>();
        }
    }

    void Start()
    {
        if (renderTexure == null)
        {
            // Screen-sized with a 24-bit depth buffer, so the camera can render into it with depth
            // testing.
            renderTexure = new RenderTexture(Screen.width, Screen.height, 24);
        }

        if (screenShot == null)
        {
            // With no camera, the full screen height is used (viewport height 1).
            Rect viewPort = _camera != null ? _camera.rect : new Rect(0, 0, 1, 1);
            // Height is scaled by the viewport height, e.g. a 1920 px screen with viewport height
            // 0.5 gives 960 rows, roughly the region GetScreenshot reads.
            screenShot = new Texture2D(Screen.width, (int)(Screen.height * viewPort.height), TextureFormat.RGB24, false);
        }		
		
		// A value of 1 means the page was opened but the resume check never ran, so the like is
		// granted two seconds after start; the flag is cleared first so this happens once.
		if (PlayerPrefs.GetInt("TryFB") == 1)
		{
			PlayerPrefs.SetInt("TryFB", 0);
			Invoke("CallStartFBLike", 2);
		}
	}

	/// <summary>
	/// Grants the like reward: adds freePotion to the stored count, marks "FaceBookLiked", saves,
	/// tells any "StatsDisplay" object to UpdateMoney, and shows a popup.
	/// </summary>
	void CallStartFBLike()
	{
		int pot = PlayerPrefs.GetInt("Cpu_Serial");
		pot += freePotion;
		PlayerPrefs.SetInt("Cpu_Serial", pot);
		
		PlayerPrefs.SetInt("FaceBookLiked", 1);
		PlayerPrefs.Save();
                    
		if(GameObject.Find("StatsDisplay") != null)
		{
			GameObject.Find("StatsDisplay").BroadcastMessage("UpdateMoney");
		}
        dataSenderPopUp.ShowMe(string.Empty, "Facebook Page Was Liked\n+" + freePotion + " potions");
        Debug.Log("gems added for like");
    }

    public void ShareToTwitter(string text, ConfirmReturn confirmReturn = null, bool newScreenTex = false)
    {
        // Stored before sharing so ShareCancelEvent, scheduled by SendTWMess, can report to it.
        _confirmReturn = confirmReturn;
        _text = text;
		isTwitter = true;
        SendTWMess(newScreenTex);
    }

    /// <summary>
    /// Renders the camera once into renderTexure, optionally replacing it with a fresh screen-sized
    /// texture; the target is reset to null right after so the camera draws to the screen again.
    /// </summary>
    public void PreMakeScreenShoot(bool newRenderTex = false)
    {
        if (newRenderTex)
        {
            if (renderTexure != null)
            {
                // Render textures hold GPU memory until destroyed, so the old one is released
                // before being replaced.
                Destroy(renderTexure);
            }
            renderTexure = new RenderTexture(Screen.width, Screen.height, 24);
        }
        else if (renderTexure == null)
        {
            renderTexure = new RenderTexture(Screen.width, Screen.height, 24);
        }

        _camera.targetTexture = renderTexure;
        _camera.Render();
        _camera.targetTexture = null;
        // Records which texture holds the pre-made frame; SendTWMess sets this back to null once
        // it has taken a screenshot.
        lastPreMakeRenderTex = renderTexure;
    }

    private void RateTheGame(string androidId, string iosID)
    {
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + androidId);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uri);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void SendScreen(string text)
    {
        ShareToTwitter(text);
    }

    /// <summary>
    /// Saves "TryFB" = 1 before leaving the app, so Start can still grant the like if the process
    /// restarts. It then records dt, opens the page with an ACTION_VIEW intent and arms the resume
    /// check.
    /// </summary>
    public void FaceBookLikePage(Button faceBookLikeBtn)
    {
        PlayerPrefs.SetInt("TryFB", 1);
        PlayerPrefs.Save();

        this.faceBookLikeBtn = faceBookLikeBtn;

        dt = DateTime.Now;
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "https://www.facebook.com/torritix");

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uri);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

		isStartRate = true;
		isShareCheck = true;
    }

	void OnApplicationPause(bool pauseStatus)
	{
		// Time away since FaceBookLikePage stored dt; before any like attempt dt holds its
		// default, but the flags below keep that case out.
		TimeSpan ts = DateTime.Now - dt;

		// Only runs when the app resumes after a like attempt; the 0.1 s floor ignores a resume
		// reported immediately.
		if (isShareCheck && !pauseStatus && ts.TotalSeconds > 0.1f && isStartRate)
		{
			// Cleared so the next Start does not grant the like a second time.
			PlayerPrefs.SetInt("TryFB", 0);
			// isStartRate is cleared on both branches, so one page visit gets one verdict.
			if (ts.TotalSeconds >= timeToConfirmLike)
			{
				isStartRate = false;
			
				if(faceBookLikeBtn != null)
				{
					faceBookLikeBtn.gameObject.SetActive(false);
				}
			
				CallStartFBLike();
				Debug.Log("gems added for like");
			}
			else
			{
				isStartRate = false;
                dataSenderPopUp.ShowMe(string.Empty, "Facebook Page Failed");
				Debug.Log("gems NOT added for like. NO LIKE");
			}
		}
	}

    /// <summary>
    /// Encodes the current screenshot as PNG and overwrites screen.png in persistent data. It then
    /// sends an ACTION_SEND chooser with the text as subject and body and the file as the stream.
    /// </summary>
    private void SendTWMess(bool newScreenTex)
    {
        Texture2D screen = GetScreenshot(newScreenTex);
        lastPreMakeRenderTex = null;
        byte[] bytes = screen.EncodeToPNG();

        string filePath = ScreenShotName();
        System.IO.File.WriteAllBytes(filePath, bytes);
        // Reports failure to the share callback 1.5 s later whatever the chooser does, unless
        // ShareSucseesEvent has already cleared the callback.
        Invoke("ShareCancelEvent", 1.5f);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // The saved path is wrapped in a file URI for the EXTRA_STREAM extra.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file:///" + filePath);
        
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), _text);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), _text);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // create chooser dialog
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "share via");
        currentActivity.Call("startActivity", chooser);
    }

    private void ShareCancelEvent()
    {
        if (_confirmReturn != null)
        {
            _confirmReturn(false);
            _confirmReturn = null;
        }
    }

    /// <summary>
    /// Reports success once and clears the callback, so a later ShareCancelEvent does nothing.
    /// </summary>
    private void ShareSucseesEvent(string type)
    {
        if (_confirmReturn != null)
        {
            _confirmReturn(true);
            _confirmReturn = null;
        }
    }

    public string ScreenShotName()
    {
        return System.IO.Path.Combine(Application.persistentDataPath, "screen.png");
    }

    /// <summary>
    /// Copies pixels from renderTexure into screenShot; ReadPixels reads from RenderTexture.active,
    /// which is why it is set first and reset afterwards.
    /// </summary>
    public Texture2D GetScreenshot(bool newScreenTex)
    {
        RenderTexture.active = renderTexure;
        Rect viewPort = _camera.rect;
        // The source rectangle starts 1% of the screen height above the viewport bottom and is 1%
        // shorter, e.g. viewport y 0 and height 1 on a 1000 px screen reads rows 10 to 1000 (990
        // rows).
        screenShot.ReadPixels(new Rect(0, (viewPort.y + 0.01f) * Screen.height, Screen.width, (viewPort.height - 0.01f) * Screen.height), 0, 0);
        // Apply pushes the changed pixels to the GPU copy of the texture.
        screenShot.Apply();
        RenderTexture.active = null;

        return screenShot;
    }
}
