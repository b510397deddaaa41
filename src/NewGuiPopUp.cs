/*
 * Shows a title and description popup and dispatches OK, Cancel and Close presses to optional
 * callbacks, each press first playing a click through another scene object. IsMenuActive is a
 * static count of enabled popups shared by all instances, so other code can tell whether any popup
 * is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGuiPopUp : MonoBehaviour {
    [SerializeField] Text titleText;
    [SerializeField] Text descrText;
    public delegate void PopCallback();
    public static int showOrderShare = 1;
    public PopCallback popOkCallback;
    public PopCallback popCancellCallback;
    public PopCallback popCloseCallback;
    public static int IsMenuActive;

    public void ShowMe(string title, string desc) {

        UnityEngine.Debug.LogError("*** LocationShowMe1");
        titleText.text = title;
        descrText.text = desc;
        gameObject.SetActive(true);
    
    }
    public void ShowMe(string title, string desc,float yPos) {

        UnityEngine.Debug.LogError("*** LocationShowME2");
        ShowMe(title, desc);
        descrText.transform.localPosition = new Vector3(0, yPos, 0);
    }
    private void OnEnable()
    {
        IsMenuActive++;
    }
    private void OnDisable()
    {
        IsMenuActive--;
        if (IsMenuActive < 0)
        {
            IsMenuActive = 0;
        }
    }
    public virtual void OnOkPress() {
        OnPlaySound();

        // Closing is delayed 0.1 s and invoked by method name, so the OK callback runs while the
        // popup is still active and DelayedClose must keep its name; Cancel and Close deactivate
        // before their callbacks.
        Invoke("DelayedClose", 0.1f);
        if (popOkCallback != null) {
            popOkCallback();
        }
        
    }

    void DelayedClose() {
        gameObject.SetActive(false);
    }

    public virtual void OnCancellPress() {
        OnPlaySound();
        gameObject.SetActive(false);
        if (popCancellCallback != null) {
            popCancellCallback();
        }
    }
    public virtual void OnClosePress() {
        OnPlaySound();
        gameObject.SetActive(false);
        if (popCloseCallback != null) {
            popCloseCallback();
        }
    }
    private GameObject soundObj;
    /// <summary>
    /// Caches the first object found named Sound, else Main Camera; SendMessage without options
    /// logs an error if nothing there handles PlayManuClick.
    /// </summary>
    public void OnPlaySound() {
        if (soundObj == null) {
            soundObj = GameObject.Find("Sound");
        }
        if (soundObj == null) {
            soundObj = GameObject.Find("Main Camera");
        }

        if (soundObj != null) {
            soundObj.SendMessage("PlayManuClick");
        }
    }
    /// <summary>
    /// Escape is read only while this object is active, since Update does not run otherwise.
    /// </summary>
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            OnClosePress();
        }
    }
}
