/// <summary>
/// View contract for an obstacle that can be unlocked and locked again.
/// </summary>
public interface ICharacterObstacleView : IView
{
    void UnlockObstacle();
    void LockObstacle();
}
