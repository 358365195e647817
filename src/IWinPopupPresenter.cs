/// <summary>
/// Presenter contract for the win popup that handles the back press.
/// </summary>
public interface IWinPopupPresenter : IPresenter<IWinPopupView>
{
    void OnBackPressed();
}
