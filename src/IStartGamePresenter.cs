/// <summary>
/// Start screen presenter contract: the start button, back press, and video end or click.
/// </summary>
public interface IStartGamePresenter : IPresenter<IStartGameView>
{
    void OnStartButtonClicked();
    void OnBackPressed();
    void OnVideoEnded();
    void OnVideoClicked();
}
