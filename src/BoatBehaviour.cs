/*
 * Plays the attached AudioSource each time a pointer press lands on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BoatBehaviour : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GetComponent<AudioSource>().Play();
    }
}
