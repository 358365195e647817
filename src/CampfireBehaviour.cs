/*
 * Makes a campfire react to being held. On press, the fire grows toward 1.3 times its starting
 * scale, smoke emission turns on and the AudioSource component is enabled. On release, all three
 * go back. Each press or release stops the running scale coroutine before starting a new one, so
 * only one coroutine drives the fire's scale at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CampfireBehaviour : MonoBehaviourView, IPointerDownHandler, IPointerUpHandler
{
    const float MULTIPLIER = 1.3f;
    [SerializeField]
    private Transform fireTransform = null;

    [SerializeField]
    private ParticleSystem smokeParticle = null;

    Vector3 initialScale;
    ParticleSystem.EmissionModule emissionModule;

    Coroutine scaleFireTowardsTarget;

    public void Start()
    {
        // Start must run before any pointer event, since both handlers scale relative to this
        // captured size.
        initialScale = fireTransform.localScale;
        emissionModule = smokeParticle.emission;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (scaleFireTowardsTarget != null)
        {
            StopCoroutine(scaleFireTowardsTarget);
        }

        scaleFireTowardsTarget = StartCoroutine(ScaleTowardsTarget(initialScale * MULTIPLIER));
        PlayAudio(true);
        emissionModule.enabled = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (scaleFireTowardsTarget != null)
        {
            StopCoroutine(scaleFireTowardsTarget);
        }

        scaleFireTowardsTarget = StartCoroutine(ScaleTowardsTarget(initialScale));
        PlayAudio(false);
        emissionModule.enabled = false;
    }

    void PlayAudio(bool shouldPlay){
      AudioSource audio = gameObject.GetComponent<AudioSource>();
      audio.enabled = shouldPlay;
    }

    IEnumerator ScaleTowardsTarget(Vector3 target)
    {
        while (fireTransform.localScale != target)
        {
            // Moves at most 0.05 units per frame. For example, going from scale 1 to 1.3 on every
            // axis covers a distance of about 0.52, which takes 11 frames.
            fireTransform.localScale = Vector3.MoveTowards(fireTransform.localScale, target, 0.05f);
            yield return null;
        }
        // Vector3 inequality uses a small tolerance, so the loop can end slightly short of the
        // target; this assignment snaps to it exactly.
        fireTransform.localScale = target;
    }
}
