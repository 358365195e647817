/// <summary>
/// View for a path button that reacts to a character entering, animates a press and resets.
/// </summary>
public interface IButtonPathView : IView
{
    void OnCharacterEnter();
    void ResetButton();
    void AnimatePress();
}
