/// <summary>
/// A presenter for an IBouncingBallView that adds nothing to IPresenter.
/// </summary>
public interface IBouncingBallPresenter : IPresenter<IBouncingBallView>
{
}
