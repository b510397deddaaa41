// Stand-in for NGUI's TweenPosition: moves localPosition from "from" to "to" over duration, then
// sends callWhenFinished to its own object.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1;
    public string callWhenFinished;
    float factor;

    void Update()
    {
        factor = Mathf.Lerp(0, 1, factor + Time.deltaTime / duration);
        transform.localPosition = new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
        if (factor >= 1)
        {
            enabled = false;
            if (!string.IsNullOrEmpty(callWhenFinished))
                gameObject.SendMessage(callWhenFinished);
        }
    }

    public void ResetToBeginning()
    {
        factor = 0;
        transform.localPosition = from;
    }
}
