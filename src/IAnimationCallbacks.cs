/// <summary>
/// Receives the end of each character animation, such as win, death, sink or spawn.
/// </summary>
public interface IAnimationCallbacks
{
    void OnWinAnimationEnd();

    void OnLoseAnimationEnd();

    void OnDeathAnimationEnd();

    void OnSinkAnimationEnd();

    void OnSpawnAnimationEnd();

    void OnUnlockAnimationEnd();
}
