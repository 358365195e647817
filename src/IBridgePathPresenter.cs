/// <summary>
/// A presenter for an IBridgePathView that adds nothing to IPresenter.
/// </summary>
public interface IBridgePathPresenter : IPresenter<IBridgePathView>
{
}
