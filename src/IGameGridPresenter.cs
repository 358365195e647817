/// <summary>
/// Presenter contract for the game grid view, with a request to clear the grid.
/// </summary>
public interface IGameGridPresenter : IPresenter<IGameGridView>
{
    void RequestClear();
}
