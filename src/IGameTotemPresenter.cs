/// <summary>
/// Presenter contract for the in-game totem, told when the character reaches it.
/// </summary>
public interface IGameTotemPresenter : IPresenter<IGameTotemView>
{
    void OnCharacterReachedTotem();
}
