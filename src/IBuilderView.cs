/// <summary>
/// View for the level builder: it switches between builder and game display, loads a bool grid and
/// places a character by line and column.
/// </summary>
public interface IBuilderView : IView
{
    void ShowBuilder();
    void ShowGame();
    void SetButtonsInteractable(bool interactable);
    void SetOnGrid(bool[,] grid);
    void PositionCharacter(CharacterType character, int whichLine, int whichColumn);
}
