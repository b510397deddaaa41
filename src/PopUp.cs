/*
 * Shows a title and description, closes on Escape or on a raycast hit on an OK or Cancel button,
 * and reports each way of closing through its own optional callback.
 */
using UnityEngine;

public class PopUp : MonoBehaviour 
{
    public delegate void PopCallback();

    [SerializeField]
    private TextMesh titleText;
    [SerializeField]
    private TextMesh descrText;
    [SerializeField]
    private Camera popUpCamera;
    public PopCallback popOkCallback;
    public PopCallback popCancellCallback;
    public PopCallback popCloseCallback;

    public void ShowMe(string title, string desc)
    {
        titleText.text = title;
        descrText.text = desc;

        gameObject.SetActive(true);
    }

    public virtual void OnOkPress()
    {
        // Hidden before the callback runs, so a callback that calls ShowMe again leaves the pop-up
        // visible.
        gameObject.SetActive(false);

        if (popOkCallback != null)
        {
            popOkCallback();
        }
    }

    public virtual void OnCancellPress()
    {
        gameObject.SetActive(false);

        if (popCancellCallback != null)
        {
            popCancellCallback();
        }
    }

    public virtual void OnClosePress()
    {
        gameObject.SetActive(false);

        if (popCloseCallback != null)
        {
            popCloseCallback();
        }
    }

    void Update()
    {
        // Checked only while the pop-up is active, since Update is skipped on inactive objects.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnClosePress();
        }

        // Clicks are found by a raycast up to 10000 units from popUpCamera; a hit without PopUpBtn
        // ends this frame's check, and only OK and Cancel are dispatched.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = popUpCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 10000))
            {
                PopUpBtn btn = hit.transform.GetComponent<PopUpBtn>();
                if (btn == null)
                {
                    return;
                }

                switch (btn.GetType())
                {
                    case PopUpBtn.Type.OK_BTN:
                        OnOkPress();
                        break;
                    case PopUpBtn.Type.CANCEL_BTN:
                        OnCancellPress();
                        break;
                }
            }
        }
    }
}
