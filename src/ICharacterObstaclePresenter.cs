/// <summary>
/// Presenter contract for a character obstacle view, with a single unlock notification.
/// </summary>
public interface ICharacterObstaclePresenter : IPresenter<ICharacterObstacleView>
{
    void NotifyUnlock();
}
