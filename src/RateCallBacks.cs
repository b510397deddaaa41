/*
 * Takes over the shared popup's three callbacks and shows the rating request whenever this
 * component is enabled. OK opens the rate link and stores Rated as 1, Cancel stores RatePopUpCall
 * as 0, and every path, including disabling this component, hides the popup.
 */
using UnityEngine;

public class RateCallBacks : MonoBehaviour {

    [SerializeField]NewGuiPopUp guiPopUp;


#region Rate PopUp

void OnEnable() {
        guiPopUp.popOkCallback = PopUpOkBack;
        guiPopUp.popCancellCallback = PopUpCancel; 
        guiPopUp.popCloseCallback = PopUpCallBack;
        guiPopUp.ShowMe(string.Empty, "Please, help your zombie\nto rate this game!");
    }

    void OnDisable() {
        PopUpCallBack();
    }

    void PopUpOkBack() {
        PopUpCallBack();
        Application.OpenURL(CharactersHolder.rateLink);
        PlayerPrefs.SetInt("Rated", 1);
        
    }
    void PopUpCancel() {
        PopUpCallBack();
        PlayerPrefs.SetInt("RatePopUpCall", 0); 
    }
    void PopUpCallBack() {
        if (guiPopUp != null) {
            guiPopUp.gameObject.SetActive(false);
        }
    }
#endregion Rate PopUp
}
