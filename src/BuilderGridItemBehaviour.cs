/*
 * Toggles a builder tile when it is clicked: the first child's active state flips, and the
 * attached audio source plays the on or off clip to match. When allowTurnOff is false, clicks do
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BuilderGridItemBehaviour : MonoBehaviourView, IPointerClickHandler
{
    [SerializeField]
    private AudioClip turnOn;

    [SerializeField]
    private AudioClip turnOff;

    [SerializeField]
    private bool allowTurnOff = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (allowTurnOff)
        {
            // Needs a first child and an AudioSource on this same object.
            Transform child = transform.GetChild(0);
            AudioSource audioSource = gameObject.GetComponent<AudioSource>();

            if (child.gameObject.activeSelf)
            {
                audioSource.clip = turnOff;
                child.gameObject.SetActive(false);
            }
            else
            {
                audioSource.clip = turnOn;
                child.gameObject.SetActive(true);
            }

            audioSource.Play();
        }
    }
}
