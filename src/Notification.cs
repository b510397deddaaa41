/*
 * Singleton exposing local-notification entry points whose bodies are empty, so calls to schedule,
 * clear or configure notifications do nothing; IsAppInstaled reports true for any bundle id.
 */
using UnityEngine;

public class Notification : Singleton<Notification>
{
    private AndroidJavaObject nativeObj = null;

    public override void AfterInitInstance() { }

    public void RequestForLocalNotify()
    {

    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void IOSNotify(string name, string title, string label, int millisecond, int notifyID)
    {
    }

    public void MakeNotification(string name, string title, string label, int millisecond, int notifyID)
    {
    }

    public void SheduleOnLockNotification(string name, string title, string label, int millisecond, int notifyID)
    {
      
    }

    public void ClearNotification()
    {
    }

    public void SetLockNotifyDelay(long delay)
    {
    }

    public void SetLockRandomStr(string[] array)
    {
    }

    public bool IsAppInstaled(string bundleID)
    {

        return true;
        
    }
}
