/*
 * Plays the Click animation trigger each time a pointer presses this object, through the Animator
 * fetched once in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DangerSignBehaviour : MonoBehaviour, IPointerDownHandler
{
    private static readonly int INTERACTION_HASH = Animator.StringToHash("Click");

    private Animator animator;

    public void Start()
    {
        this.animator = this.GetComponent<Animator>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.animator.SetTrigger(INTERACTION_HASH);
    }
}
