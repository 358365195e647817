/*
 * Loads the game state and fills its totem array on first use, reading levels 1 to 41 for the
 * current user and setting each totem's Enabled flag from progress.
 */
using System;
using UniRx;

public class LoadGameState : UseCase<GameState, object> {
    private IGameStateRepository gameStateRepository;
    private ITotemRepository totemRepository;

    public LoadGameState (IGameStateRepository gameStateRepository, ITotemRepository totemRepository, IBuiltLevelRepository builtRepository) {
        this.gameStateRepository = gameStateRepository;
        this.totemRepository = totemRepository;
    }

    public override IObservable<GameState> BuildUseCase (object requestValues = null) {
        return gameStateRepository.LoadGameState ()
            .Do (LoadTotems);
    }

    private void LoadTotems (GameState gameState) {
        // An empty slot 1 means totems were never loaded into this state.
        if (gameState.Totems[1] == null) {
            for (int i = 1; i <= Totem.NUMBER_OF_TOTEMS; i++) {
                // Copied because a for-loop variable is shared by all iterations, and the
                // subscribe callback uses the index.
                int index = i;
                totemRepository.LoadTotem (i, gameState.CurrentUser)
                    .Do (totem => {
                        // ShouldBeEnabled reads totem i-1 from the array, so that totem must
                        // already be stored when totem i arrives, which is why loading goes in
                        // ascending order.
                        totem.Enabled = gameState.ShouldBeEnabled (totem);
                    })
                    .Subscribe (totem => {
                        gameState.Totems[index] = totem;
                    });
            }
        }
    }
}
