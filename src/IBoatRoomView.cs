/// <summary>
/// View contract for the boat room. It moves camera priority between ObjectType targets, enters and
/// leaves the TV and fridge close-ups, and shows characters and rewards up to an unlocked index.
/// </summary>
public interface IBoatRoomView : IView
{
    void ShowCharactersAndRewards(int unlockedIndex);
    void ResetCameraPriorities();
    void SetPriority(ObjectType objectType);
    void SetBackToRoomButtonState(bool b);
    void TurnTvOn(Video video);
    void GoToTV();
    void ExitTv();
    void OnFridgeLoaded(int index);
    void GoToFridge();
    void ExitFridge();
}
