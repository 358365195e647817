/// <summary>
/// View for a waiting character that reports its CharacterType and can hide itself.
/// </summary>
public interface IWaitingCharacterView : IView
{
    CharacterType GetCharacterType();
    void Hide();
}
