/*
 * Offers skip, resurrect and reward button handlers, all with empty bodies.
 */
using UnityEngine;

public class ResurectionMenuNewGui : MonoBehaviour {

	public void OnSkipPress()
    {
    }

    public void OnResPress()
    {
    }

    public void OnRewPress()
    {
    }
}
