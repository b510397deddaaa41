/*
 * Defines an empty MonoBehaviour and a pool type for it that adds nothing to PoolObject.
 */
using UnityEngine;

namespace Pools
{
    public class AnyTypePool : PoolObject<AnyType> 
    {

    }
}

public class AnyType : MonoBehaviour {

    public AnyType()
    {

    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
