/*
 * Marks a level as finished and saves it: the game state is loaded, three updates are applied in a
 * fixed order, and the state is saved before Unit is emitted.
 */
using System;
using UniRx;

public class SetTotemFinished : UseCase<Unit, int> {
    LoadGameState loadGameState;
    SetBuilderState setBuilderState;
    SaveGameState saveGameState;

    public SetTotemFinished (LoadGameState loadGameState, SetBuilderState setBuilderState, SaveGameState saveGameState) {
        this.loadGameState = loadGameState;
        this.setBuilderState = setBuilderState;
        this.saveGameState = saveGameState;
    }

    public override IObservable<Unit> BuildUseCase (int levelIndex) {
        return loadGameState.BuildUseCase ()
            .Do ((gameState) => UpdateBuilderState (gameState, levelIndex))
            .Do ((gameState) => UpdateNextTotemEnabled (levelIndex, gameState))
            .Do ((gameState) => UpdateTotemFinished (levelIndex, gameState))
            .SelectMany ((gameState) => saveGameState.BuildUseCase (gameState))
            .Select ((_) => Unit.Default);
    }

    private void UpdateBuilderState (GameState gameState, int levelIndex) {
        // Runs only when the totem is not yet finished and ShouldUpdateBuilder agrees for this
        // level.
        if (setBuilderState.ShouldUpdateBuilder (levelIndex) && !gameState.GetTotemAt (levelIndex).Finished) {
            setBuilderState.BuildUseCase (BuilderState.NEW).Subscribe ();
        }
    }

    private void UpdateNextTotemEnabled (int levelIndex, GameState gameState) {
        try {
            Totem nextTotem = gameState.GetTotemAt (levelIndex + 1);
            nextTotem.Enabled = true;
        } catch (BaseException) { }
    }

    private void UpdateTotemFinished (int levelIndex, GameState gameState) {
        Totem currentTotem = gameState.GetTotemAt (levelIndex);
        // The level to unlock is recorded only on the first completion, and it lives only in the
        // in-memory state because the database source does not store it.
        if (!currentTotem.Finished) {
            gameState.SetLevelToUnlock (levelIndex);
            currentTotem.Finished = true;
        }
    }
}
