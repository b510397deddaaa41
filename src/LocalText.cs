/*
 * Shows a UI Text whose string is a localization key, replaced once through
 * LocalizationController.GetStr and again after each assignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalText : Text
{
    private bool isLocalCheck = false;

    void Awake()
    {
        CheckForLocals();
    }

    private void CheckForLocals()
    {
        if (!isLocalCheck)
        {
            // Set before the lookup because GetStr(text) reads the overridden getter, which
            // re-enters here and now returns at once instead of recursing.
            isLocalCheck = true;
            if (LocalizationController.Instance != null)
            {
                base.text = LocalizationController.Instance.GetStr(text);
            }
        }
    }

    public override string text
    {
        get
        {
            CheckForLocals();
            return base.text;
        }
        set
        {
            base.text = value;
            isLocalCheck = false;
            CheckForLocals();
        }
    }

}
