/*
 * Caches one GameState in memory. GetGameState emits null until a state has been set, and
 * SetGameState stores the value at call time, even if its observable is never subscribed.
 */
using System;
using UniRx;

public class GameStateMemoryDataSource : IGameStateDataSource {
    private GameState currentGameState;

    public GameStateMemoryDataSource () {

    }

    public IObservable<GameState> GetGameState () {
        return Observable.Return (currentGameState);
    }

    public IObservable<GameState> SetGameState (GameState gameState) {
        currentGameState = gameState;
        return Observable.Return (currentGameState);
    }
}
