/*
 * Registers this component as its singleton instance during Awake.
 */
using UnityEngine;


public class SplashHolder : Singleton<SplashHolder> {		

    public override void AfterInitInstance()
    {
     
    }

    private void Awake()
    {
        InitInstance();
    }

}
