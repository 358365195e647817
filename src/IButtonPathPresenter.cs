/// <summary>
/// Presenter contract for a button path, notified when its button is pressed.
/// </summary>
public interface IButtonPathPresenter : IPresenter<IButtonPathView>
{
    void NotifyButtonPressed();
}
