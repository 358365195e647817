/*
 * Central game input contract: back presses, drag gestures, mouse down, drag and up with screen
 * positions, edit and play mode entry, and loss of focus.
 */
using UnityEngine;

public interface IGamePresenter : IPresenter<IGameView>
{
    void OnBackPressed(bool softButton);
    void RequestShowMessage(PluginMessage message);
    void PublishCharacterMovementList();
    void OnDragGesture(DragGesture gesture);
    void OnMouseDown(Vector3 mousePosition);
    void OnMouseDragged(Vector3 mousePosition);
    void OnMouseUp();
    void OnEditModeEntered();
    void OnPlayModeEntered();
    void OnFocusLose();
}
