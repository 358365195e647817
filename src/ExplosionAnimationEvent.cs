/*
 * Public hooks that play the assigned explosion AudioSource and destroy this component's own
 * GameObject.
 */
using UnityEngine;

public class ExplosionAnimationEvent : MonoBehaviour
{
    [SerializeField]
    private AudioSource explosionAudio;

    public void SelfDestruct()
    {
        Destroy(this.gameObject);
    }

    public void PlayExplosionSound()
    {
        this.explosionAudio.Play();
    }
}
