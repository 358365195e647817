using UnityEngine;
using UnityEngine.EventSystems;

public class BoatBehaviour : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
	AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.Play();
    }
}
