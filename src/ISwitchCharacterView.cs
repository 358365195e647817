/// <summary>
/// Character switch buttons turned by a z rotation, with an interactable flag that is write-only.
/// </summary>
public interface ISwitchCharacterView : IView
{
    bool areInteractable { set; }

    void SwitchButton(float zRotation);
    void EnableButton(CharacterType character);
    void StartAnimation(float zRotation);
}
