using UnityEngine;

/// <summary>
/// Marks the sound toggle, whose Animation plays "tapButton".
/// </summary>
public class SoundToggleManager : MonoBehaviour
{
}
