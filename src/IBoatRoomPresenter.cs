/// <summary>
/// Receives boat room input: two back buttons and clicks on objects, which arrive by name.
/// </summary>
public interface IBoatRoomPresenter : IPresenter<IBoatRoomView>
{
    void OnBackToArchipelagoButtonPressed();
    void OnObjectClicked(string objectName);
    void OnBackToRoomButtonPressed();
}
