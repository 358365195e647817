/*
 * A drop target that accepts only the draggable assigned to it in the inspector.
 */
using UnityEngine;

public class DroppableItemView : MonoBehaviourView
{
    [SerializeField]
    private Draggable draggable;

    [SerializeField]
    public int line;

    public bool IsValid(Draggable draggable)
    {
        return this.draggable == draggable;
    }
}
