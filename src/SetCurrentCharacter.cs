using UniRx;

/// <summary>
/// Sets the current character. That implies that it must be saved and loaded too.
/// </summary>
public class SetCurrentCharacter : UseCase<Unit, CharacterType>
{
    private LoadGameState loadGameState;

    private SaveGameState saveGameState;

    public SetCurrentCharacter(LoadGameState loadGameState, SaveGameState saveGameState)
    {
        this.loadGameState = loadGameState;
        this.saveGameState = saveGameState;
    }

    public override IObservable<Unit> BuildUseCase(CharacterType characterType)
    {
        return loadGameState.BuildUseCase(null).Do(gameState =>
            {
                gameState.CurrentCharacter = characterType;
            }).SelectMany(gameState => saveGameState.BuildUseCase(gameState))
            .Select(_ => Unit.Default);
    }
}
