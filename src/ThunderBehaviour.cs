/*
 * Fires the Strike animation trigger and plays the sound two seconds after Start. It then
 * reschedules itself after a random 3 to 8 seconds each time.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]
public class ThunderBehaviour : MonoBehaviour
{
    Animator animator;
    AudioSource sound;

    void Start()
    {
        animator = GetComponent<Animator>();
        sound = GetComponent<AudioSource>();
        Invoke("Thunderstruck", 2.0f);
    }

    void Thunderstruck()
    {
        animator.SetTrigger("Strike");
        sound.Play();
        Invoke("Thunderstruck", UnityEngine.Random.Range(3.0f, 8.0f));
    }
}
