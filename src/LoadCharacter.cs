/*
 * Reads the game state through LoadGameState and maps it to its current character, passing the
 * unused argument along.
 */
using UniRx;

/// <summary>
/// Load the character
/// </summary>
public class LoadCharacter : UseCase<CharacterType, object>
{
    private LoadGameState loadGameState;

    public LoadCharacter(LoadGameState loadGameState)
    {
        this.loadGameState = loadGameState;
    }

    public override IObservable<CharacterType> BuildUseCase(object unused = null)
    {
        return loadGameState.BuildUseCase(unused).Select(gameState => gameState.CurrentCharacter);
    }
}
