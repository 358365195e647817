/// <summary>
/// Totem view with victory and playing states and a shrink effect.
/// </summary>
public interface IGameTotemView : IView
{
    void SetVictory();
    void SetPlaying();
    void Shrink();
}
