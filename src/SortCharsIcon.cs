/*
 * On Awake, lines up direct children along local x from xStart in hierarchy order, e.g. -1.2,
 * -0.8, -0.4, keeping y and z.
 */
using UnityEngine;

public class SortCharsIcon : MonoBehaviour
{
    [SerializeField] private float xStart = -1.2f;
    [SerializeField] private float step = .4f;

    void Awake()
    {
        var xPos = xStart;
        foreach (Transform item in transform)
        {
            var posTmp = item.localPosition;
            item.localPosition = new Vector3(xPos, posTmp.y, posTmp.z);
            xPos += step;
        }
    }
}
