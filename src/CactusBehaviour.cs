/*
 * Fires the Animator's Click trigger whenever a pointer presses this object, using the Animator
 * cached in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CactusBehaviour : MonoBehaviourView, IPointerDownHandler
{
    /// <summary>
    /// Hashed once for the whole class, so each press skips the string-to-ID lookup.
    /// </summary>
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
