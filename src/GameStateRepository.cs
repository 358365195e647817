/*
 * Loads game state memory-first: a cached state is returned as is; otherwise it is read from the
 * database source and cached in memory. Saving writes to memory at once and to the database only
 * when the returned observable is subscribed.
 */
using System;
using UniRx;

public class GameStateRepository : IGameStateRepository {

    private IGameStateDataSource memoryDataSource;
    private IGameStateDataSource databaseDataSource;

    public GameStateRepository (IGameStateDataSource memoryDataSource, IGameStateDataSource databaseDataSource) {
        this.memoryDataSource = memoryDataSource;
        this.databaseDataSource = databaseDataSource;
    }

    public IObservable<GameState> LoadGameState () {
        return Memory ()
            .SelectMany ((gameState) => {
                return gameState != null ? Observable.Return (gameState) : DatabaseWithSave ();
            });
    }

    private IObservable<GameState> Memory () {
        return memoryDataSource.GetGameState ();
    }

    private IObservable<GameState> DatabaseWithSave () {
        return databaseDataSource
            .GetGameState ()
            .Do ((state) => memoryDataSource.SetGameState (state));
    }

    public IObservable<GameState> SaveGameState (GameState gameState) {
        return memoryDataSource.SetGameState (gameState)
            .SelectMany ((_) => databaseDataSource.SetGameState (gameState));
    }
}
