/// <summary>
/// A presenter for an IWaitingCharacterView that adds nothing to IPresenter.
/// </summary>
public interface IWaitingCharacterPresenter : IPresenter<IWaitingCharacterView>
{
}
