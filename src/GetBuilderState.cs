/*
 * Maps the loaded game state to a builder state: HIDDEN until the first level is finished, then
 * NEW when the builder is highlighted and REGULAR otherwise.
 */
using System;
using UniRx;

public class GetBuilderState : UseCase<BuilderState, Object>
{
    private LoadGameState loadGameState;

    public GetBuilderState(LoadGameState loadGameState)
    {
        this.loadGameState = loadGameState;
    }

    public override IObservable<BuilderState> BuildUseCase(Object unused = null)
    {
        return loadGameState.BuildUseCase()
            .Select(gameState => GetState(gameState));
    }

    public BuilderState GetState(GameState gameState)
    {
        return gameState.IsFirstLevelFinished()
            ? gameState.BuilderHighlighted ? BuilderState.NEW : BuilderState.REGULAR
            : BuilderState.HIDDEN;
    }
}
