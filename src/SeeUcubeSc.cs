/*
 * Keeps track of one object tagged "PothionSnake" inside this trigger. Any other such object
 * touching it within 0.5 s of the tracked one's last contact is destroyed. Both trigger callbacks
 * share Target and Timer and run the same logic.
 */
using System;
using UnityEngine;

[Serializable]
public class SeeUcubeSc : MonoBehaviour
{
    private PothionSnakeSc TargetSc;
    private Transform Target;
    /// <summary>
    /// Time.time of the tracked snake's last contact. Example: last seen at 3.0, a second snake at
    /// 3.4 is destroyed, but one at 3.6 takes over.
    /// </summary>
    private float Timer;

    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.tag == "PothionSnake")
        {
            if (!Target)
            {
                Target = other.transform;
                Timer = Time.time;
            }
            else if (Target == other.transform)
                Timer = Time.time;
            else if (Timer + 0.5f >= Time.time)
                other.GetComponent<PothionSnakeSc>().Destr();
            else
            {
                Target = other.transform;
                Timer = Time.time;
            }

            // Reads from Target, not other, so after another snake is destroyed the tracked one is
            // still the one checked.
            TargetSc = Target.GetComponent<PothionSnakeSc>();

            // Active guards SpawnBottle so it runs once per snake.
            if (!TargetSc.Active)
            {
                TargetSc.Active = true;
                TargetSc.SpawnBottle();
            }
        }
    }

    /// <summary>
    /// Runs every physics step while inside, refreshing Timer for the tracked snake.
    /// </summary>
    public virtual void OnTriggerStay(UnityEngine.Collider other)
    {
        if (other.tag == "PothionSnake")
        {
            if (!Target)
            {
                Target = other.transform;
                Timer = Time.time;
            }
            else if (Target == other.transform)
                Timer = Time.time;
            else if (Timer + 0.5f >= Time.time)
                other.GetComponent<PothionSnakeSc>().Destr();
            else
            {
                Target = other.transform;
                Timer = Time.time;
            }

            TargetSc = Target.GetComponent<PothionSnakeSc>();

            if (!TargetSc.Active)
            {
                TargetSc.Active = true;
                TargetSc.SpawnBottle();
            }
        }
    }
}
