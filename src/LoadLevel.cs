using System;
using UniRx;

/// <summary>
/// Obtains a <see cref="Level"/>
/// The pending level to unlock is cleared before the selected level is loaded
/// </summary>
public class LoadLevel : UseCase<Level, int>
{
    private IGameStateRepository gameStateRepository;
    private ILevelRepository levelRepository;

    public LoadLevel(
        ILevelRepository levelRepository, 
        IBuiltLevelRepository builtLevelRepository, 
        IGameStateRepository gameStateRepository)
    {
        this.levelRepository = levelRepository;
        this.gameStateRepository = gameStateRepository;
    }

    public override IObservable<Level> BuildUseCase(int levelIndex)
    {
        return gameStateRepository.LoadGameState().SelectMany(gameState =>
        {
            gameState.ClearLevelToUnlock();
            return levelRepository.LoadLevel(levelIndex);
        });
    }
}
