/*
 * Persists the per-user part of GameState in the key-value database, namely the current character
 * and the builder highlight flag, under keys built from the profile id. Totems and the level to
 * unlock are not stored here.
 */
using System;
using UniRx;

public class GameStateDatabaseDataSource : IGameStateDataSource {
    public const string baseKey = "game_state_";
    public const string currentCharacterKey = "_current_character";
    public const string builderHighlightKey = "_builder_highlight";

    private IDatabaseWrapper database;
    private IPluginWrapper plugin;

    public GameStateDatabaseDataSource (IDatabaseWrapper database, IPluginWrapper plugin) {
        this.database = database;
        this.plugin = plugin;
    }

    public IObservable<GameState> GetGameState () {
        int userId = plugin.GetCurrentProfileId ();
        // For profile 3 the keys become game_state_3_current_character and
        // game_state_3_builder_highlight.
        string userKey = $"{baseKey}{userId}";
        // Values are read when GetGameState is called, not on subscription, and the returned state
        // has an empty totem array.
        return Observable.Return (new GameState {
            CurrentUser = userId,
                CurrentCharacter = (CharacterType) database.GetInt (userKey + currentCharacterKey),
                BuilderHighlighted = database.GetBool (userKey + builderHighlightKey)
        });
    }

    public IObservable<GameState> SetGameState (GameState gameState) {
        // Writes happen only when the observable is subscribed; Save then flushes both values
        // before the state is emitted.
        return Observable.CreateSafe<GameState> ((observer) => {
            int userId = gameState.CurrentUser;
            string userKey = $"{baseKey}{userId}";
            database.SetInt (userKey + currentCharacterKey, (int) gameState.CurrentCharacter);
            database.SetBool (userKey + builderHighlightKey, gameState.BuilderHighlighted);
            database.Save ();
            observer.OnNext (gameState);
            observer.OnCompleted ();
            return Disposable.Empty;
        });
    }
}
