/*
 * A snake that can drop a copy of its Bottle prefab where it stands and can destroy its own
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class PothionSnakeSc : MonoBehaviour
{
    public bool Active;
    public GameObject Bottle;

    public virtual void SpawnBottle()
    {
        Instantiate(Bottle, transform.position, transform.rotation);
    }

    public virtual void Destr()
    {
        Destroy(gameObject);
    }
}
