/*
 * View contract for the playing character: toggles for walk, slide and idle animations, grid moves
 * by line and column, and end-of-run displays. Movement and display actions take an Action
 * callback, so a caller can start the next step from the previous callback instead of timing it.
 * It also exposes two Cinemachine virtual cameras and a moving-board follow that
 * ReturnMovingBoardToOrigin undoes.
 */
using Cinemachine;

public interface IGameCharacterView : IView
{
    void StartWalking();
    void StartJumping();
    void StopWalking();
    void StartSliding();
    void StopSliding();
    void StartFirstMoveIdle();
    void StopFirstMoveIdle();

    void MoveToGridCell(int line, int column, System.Action onPositionReached);

    void RotateTowards(Direction direction);

    /// <summary>
    /// characterType is nullable, so a sign can also be shown with no character given.
    /// </summary>
    void ShowSign(CharacterType? characterType, System.Action onAnimationEnded);

    void DisplayStuck(System.Action onAnimationEnded);

    void DisplayLost(System.Action onAnimationEnded);

    void DisplaySink(System.Action onAnimationEnded);

    void DisplayBury(System.Action onAnimationEnded);

    void DisplayWin(System.Action onAnimationEnded);

    void JumpToGridCell(int line, int column, System.Action movementCallback);

    void SlideToGridCell(int line, int column, System.Action movementCallback);

    void DisplayCelebration(System.Action onAnimationEnded);

    void DisplayUnlock(System.Action onAnimationEnd);

    void PerformWalking(int line, int column, System.Action movementCallback);

    void PerformWalking(Position position, System.Action movementCallback);

    void ShortcutTo(int line, int column, System.Action movementCallback);

    CinemachineVirtualCamera GetOverTheShoulderVirtualCamera();

    CinemachineVirtualCamera GetCharacterStartVirtualCamera();

    void SetCharacter(CharacterType character);

    void TriggerMovingBoardFollow(int line, int column);

    void ReturnMovingBoardToOrigin();

    void FixBridge(int positionLine, int positionColumn, System.Action movementCallback);
}
