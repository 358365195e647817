/*
 * Reads and writes a GameState, each through a UniRx observable.
 */
using UniRx;

public interface IGameStateDataSource
{
    IObservable<GameState> GetGameState();

    IObservable<GameState> SetGameState(GameState gameState);
}
