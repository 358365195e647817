/*
 * Writes whether the builder is highlighted into the loaded game state, true only for NEW, and
 * emits that value.
 */
using System;
using UniRx;

public class SetBuilderState : UseCase<bool, BuilderState>
{
    private LoadGameState loadGameState;

    public SetBuilderState(LoadGameState loadGameState)
    {
        this.loadGameState = loadGameState;
    }

    public override IObservable<bool> BuildUseCase(BuilderState state)
    {
        return loadGameState.BuildUseCase()
            .Select(gameState => gameState.BuilderHighlighted = (state == BuilderState.NEW));
    }

    /// <summary>
    /// Returns true only for level indices 1, 14 and 26.
    /// </summary>
    public bool ShouldUpdateBuilder(int levelIndex)
    {
        return levelIndex == 1 || levelIndex == 14 || levelIndex == 26;
    }
}
