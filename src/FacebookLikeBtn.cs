/*
 * Declares a button component with an animation reference and a show flag, whose methods all have
 * empty bodies.
 */
using UnityEngine;
using I2.Loc;

public class FacebookLikeBtn : MonoBehaviour {
    
    private Animation myAnimation;
    private bool isShow;

	void Awake () {
	
	}
	
	private void ShowWithDelay()
    {
      
    }

    private void Check()
    {

    }
}
