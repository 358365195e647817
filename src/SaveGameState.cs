/*
 * Saves a game state and its totems; a null argument saves the current state loaded through the
 * repository instead. The state goes through the repository, and totem saving starts as a side
 * effect when that save is subscribed.
 */
using System;
using UniRx;

public class SaveGameState : UseCase<GameState, GameState> {
    private IGameStateRepository gameStateRepository;
    private ITotemRepository totemRepository;

    public SaveGameState (IGameStateRepository gameStateRepository, ITotemRepository totemRepository) {
        this.gameStateRepository = gameStateRepository;
        this.totemRepository = totemRepository;
    }

    public override IObservable<GameState> BuildUseCase (GameState gameState) {
        if (gameState == null) {
            return gameStateRepository
                .LoadGameState ()
                .SelectMany ((state) => {
                    return SaveGameStateInner (state);
                });
        }
        return SaveGameStateInner (gameState);
    }

    private IObservable<GameState> SaveGameStateInner (GameState gameState) {
        return gameStateRepository.SaveGameState (gameState)
            .DoOnSubscribe (() => {
                SaveTotems (gameState.Totems, gameState.CurrentUser);
            });
    }

    private void SaveTotems (Totem[] totems, int currentUser) {
        // Runs as fire-and-forget in a subscription separate from the caller's. Empty slots such
        // as slot 0 are skipped, and each totem is written under the given user.
        totems.ToObservable ()
            .Where (totem => totem != null)
            .SelectMany (totem => totemRepository.SaveTotem (totem, currentUser))
            .Subscribe ();
    }
}
