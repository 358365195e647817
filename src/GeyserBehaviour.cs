/*
 * Plays the geyser particles two seconds after Start, then repeats after the effect's duration
 * plus 4 or 5 whole seconds, because integer Range excludes 6.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class GeyserBehaviour : MonoBehaviour
{
    ParticleSystem particle;

    void Start()
    {
        particle = GetComponent<ParticleSystem>();
        Invoke("EmitGeyser", 2.0f);
    }

    void EmitGeyser()
    {
        particle.Play();
        Invoke("EmitGeyser", UnityEngine.Random.Range(4, 6) + particle.main.duration);
    }
}
