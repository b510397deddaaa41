/*
 * Offers a tutorial skip button unless TutorialState is 6: hidden at start, it animates in after 7
 * s and out after 14 s, and pressing it sends EndTutorial to ZombieGod. Hiding disables the
 * button, then deactivates the parent 1.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipTutor : MonoBehaviour {
    public GameObject ZombieGod;
    Animation anim;
	void Start () {
        if (PlayerPrefs.GetInt("TutorialState") == 6) {
            gameObject.SetActive(false);
            return;
        }
       
        CancelInvoke();
        anim = GetComponent<Animation>();
        gameObject.SetActive(false);
        Invoke("HideMe", 14);
        Invoke("ShowMe",7);
	}
	void ShowMe()
    {
        gameObject.SetActive(true);
        anim.Play("showBtnSkipTut");
    }
    public void OnSkipPress()
    {
        ZombieGod.SendMessage("EndTutorial");
        HideMe();
    }
    void HideMe()
    {
        GetComponent<Button>().interactable = false;
        anim.Play("hideBtnSkipTut");
        Invoke("DisableMe",1.5f);

    }
    void DisableMe()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
