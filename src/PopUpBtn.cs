/*
 * Marks a collider as a pop-up OK or Cancel button.
 */
using UnityEngine;

public class PopUpBtn : MonoBehaviour 
{
    public enum Type
    {
        OK_BTN,
        CANCEL_BTN
    }

    [SerializeField]
    protected Type type;

    public Type GetType()
    {
        return type;
    }
}
