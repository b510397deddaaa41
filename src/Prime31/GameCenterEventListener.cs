/*
 * Empty MonoBehaviour in the Prime31 namespace with only a parameterless constructor.
 */
using UnityEngine;


namespace Prime31
{
    public class GameCenterEventListener : MonoBehaviour
    {
        public GameCenterEventListener()
        {
        }
    }
}
