/*
 * Game view contract for the camera and for block placement. Camera moves, focus shots, the
 * completed-level display and block-to-socket moves all report completion through an Action
 * callback. CenterCameraOnGrid takes the grid size as line and column counts.
 */
using System;

public interface IGameView : IView
{
    void ShowTapAgainMessage();
    void CenterCameraOnGrid(int numLines, int numColumns);
    void MoveBlockToSocket(ICommandLineDraggable block, ISocketView socket, Action callback);
    void ShowGridMask();
    void HideGridMask();
    void StartCameraMovement(float time, Action callback);
    void StartZoomOut();
    void RotateCamera(DragGesture gesture);
    void ResetCameraRotation();

    void ShowCompletedLevel(Action callback);
    void FocusOnLevel(Action callback);
    void FocusOnCharacter(Action callback);
    void FocusOnTotem(Action callback);
    void GoToCharacterShoulder(Action callback);
}
