/// <summary>
/// Presenter contract that switches character and is told when the switch animation starts.
/// </summary>
public interface ISwitchCharacterPresenter : IPresenter<ISwitchCharacterView>
{
    void SwitchCharacter();
    void OnAnimationStarted();
}
