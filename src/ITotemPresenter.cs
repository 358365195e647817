/// <summary>
/// Presenter contract for a totem view, notified when the totem is clicked.
/// </summary>
public interface ITotemPresenter : IPresenter<ITotemView>
{
    void OnTotemClick();
}
