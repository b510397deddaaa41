/*
 * Translates the string already on a sibling Text, or else a TextMesh, through
 * LocalizationController.GetStr once during Awake; later changes to that text are not translated.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalTextWrap : MonoBehaviour
{
    private bool isLocalCheck = false;

    private Text textComponent;
    private TextMesh textMeshComponent;

    void Awake()
    {
        textComponent = GetComponent<Text>();
        // Text takes priority; TextMesh is looked up only when no Text is present.
        if (textComponent == null)
        {
            textMeshComponent = GetComponent<TextMesh>();
            if (textMeshComponent == null)
            {
                Debug.LogError("LocalTextWrap: Can't find Text or TextMesh Component");
            }
        }

        CheckForLocals();
    }

    private void CheckForLocals()
    {
        if (!isLocalCheck)
        {
            // The flag is set even when no LocalizationController exists yet, so the text stays as
            // its key and is not retried.
            isLocalCheck = true;
            if (LocalizationController.Instance != null)
            {
                if (textComponent != null)
                {
                    textComponent.text = LocalizationController.Instance.GetStr(textComponent.text);
                } else {
                    textMeshComponent.text = LocalizationController.Instance.GetStr(textMeshComponent.text);
                }
            }
        }
    }

}
