/// <summary>
/// Win popup view that can be shown and hidden.
/// </summary>
public interface IWinPopupView : IView
{
    void Show();
    void Hide();
}
