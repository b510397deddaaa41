/*
 * Shows a transition screen: on start it requests a full-screen ad, sizes a centered square
 * texture, unloads unused assets and starts loading the next scene, while each frame fades that
 * texture in and then cycles a "Loading" label.
 */
using System;
using UnityEngine;
[Serializable]
public class ShopTransSceneSc : MonoBehaviour
{
    public Texture Tut;
    public Texture Load;
    public Transform TextHolder;
    private float LerpSlot;
    private bool TextAppear;
    private int LoadingSign;
    private float LoadingSigntimer;
    public Transform LoadingHolder;
    public virtual void Start()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("21");
        Debug.LogError("*** Location21");
        // Viewport (0.5, 0.5) maps to the screen center, so x is half the screen width and becomes
        // the square's side; on an 800x600 screen the inset is (200, 100, 400, 400).
        Vector3 screenCenter = this.camera.ViewportToScreenPoint(new Vector3(0.5f, 0.5f, 1));
        screenCenter.z = screenCenter.x;
        ((GUITexture) TextHolder.GetComponent(typeof(GUITexture))).pixelInset = new Rect(screenCenter.x - screenCenter.z * 0.5f, screenCenter.y - screenCenter.z * 0.5f, screenCenter.z, screenCenter.z);
        Resources.UnloadUnusedAssets();
        Application.LoadLevel("StoreKitTestScene33");
    }
    public virtual void Update()
    {
        if (TextHolder)
        {
            // Alpha eases from 0 toward 0.5, so the 0.4 threshold lets the label start before the
            // fade settles.
            LerpSlot = Mathf.Lerp(LerpSlot, 0.5f, Time.smoothDeltaTime * 1);
            Color textColor = TextHolder.guiTexture.color;
            textColor.a = LerpSlot;
            TextHolder.guiTexture.color = textColor;
            if (! TextAppear && LerpSlot > 0.4f)
            {
                TextAppear = true;
                LoadingSign = 1;
            }
        }
        // LoadingSign 0 waits, 1 starts the label, and 2 through 5 each hold one dot variant for
        // 0.3 seconds before 5 wraps back to 2.
        if (LoadingSign == 1)
        {
            LoadingSigntimer = Time.time + 0.3f;
            LoadingHolder.guiText.text = "Loading...";
            LoadingSign = 2;
        }
        if (LoadingSign == 2 && LoadingSigntimer < Time.time)
        {
            LoadingSigntimer = Time.time + 0.3f;
            LoadingSign = 3;
            LoadingHolder.guiText.text = "Loading..";
        }
        if (LoadingSign == 3 && LoadingSigntimer < Time.time)
        {
            LoadingSigntimer = Time.time + 0.3f;
            LoadingSign = 4;
            LoadingHolder.guiText.text = "Loading.";
        }
        if (LoadingSign == 4 && LoadingSigntimer < Time.time)
        {
            LoadingSigntimer = Time.time + 0.3f;
            LoadingSign = 5;
            LoadingHolder.guiText.text = "Loading";
        }
        if (LoadingSign == 5 && LoadingSigntimer < Time.time)
        {
            LoadingSigntimer = Time.time + 0.3f;
            LoadingSign = 2;
            LoadingHolder.guiText.text = "Loading...";
        }
    }
}
