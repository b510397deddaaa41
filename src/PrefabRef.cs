/*
 * Links a pooled instance back to the prefab component it came from.
 */
using UnityEngine;

public class PrefabRef : MonoBehaviour
{
    public Component prefab;
}
