using UnityEngine;

/// <summary>
/// One component of a kind: Instance is the one registered by InitInstance, else the one in the
/// scene, else a new object holding T.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    public void InitInstance()
    {
        instance = (T)this;
        AfterInitInstance();
    }

    public abstract void AfterInitInstance();
}
