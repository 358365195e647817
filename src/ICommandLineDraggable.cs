/*
 * Contract for an item dragged onto the command line: grab, drop and replace sounds, following a
 * drag position, a tutorial move with a callback, and two destroy effects.
 */
using UnityEngine;

public interface ICommandLineDraggable
{
    void PlayGrabSound();
    void PlayDropSound();
    void PlayReplaceSound();
    void TutorialAnimateToPosition(Vector3 targetPosition, System.Action callback);
    void DisplayExplosionAndDestroy();
    void DisplayReplaceFlashAndDestroy();
    void DragObject(Vector3 targetPosition);
    void StopObjectDrag();
}
