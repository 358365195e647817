/*
 * Repository contract that loads and saves the GameState as UniRx observables.
 */
using UniRx;

public interface IGameStateRepository
{
    IObservable<GameState> LoadGameState();

    IObservable<GameState> SaveGameState(GameState gameState);
}
