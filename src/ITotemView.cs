/// <summary>
/// Totem view that shows finished, next and unlocked states, can be shown or hidden, and requests
/// focus.
/// </summary>
public interface ITotemView : IView
{
    void SetFinished(bool isFinished);
    void MarkAsNext();
    void Unlock();
    void Show();
    void Hide();
    void RequestFocus();
    void NotifyArchipelagoLevelEntering();
}
