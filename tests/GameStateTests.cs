using System.Linq;
using Xunit;

public class GameStateTests
{
    public static GameState State(Injector injector)
    {
        GameState state = null;
        injector.LoadGameState.Run(s => state = s);
        return state;
    }

    [Fact]
    public void NewProgressOffersOnlyTheFirstLevel()
    {
        Host.NewWorld();
        var state = State(Host.Injector());

        Assert.Equal(1, state.GetNextLevel());
        Assert.False(state.IsFirstLevelFinished());
        Assert.Equal(new[] { 1 }, state.Totems.Where(t => t != null && t.Enabled).Select(t => t.LevelIndex));
        Assert.Equal(GameState.DONT_HAVE_LEVEL_TO_UNLOCK, state.GetLevelToUnlock());
    }

    [Fact]
    public void FinishingATotemEnablesTheNextAndUnlocksItOnce()
    {
        Host.NewWorld();
        var injector = Host.Injector();
        injector.SetTotemFinished.Run(1);
        var state = State(injector);

        Assert.True(state.GetTotemAt(1).Finished);
        Assert.True(state.GetTotemAt(2).Enabled);
        Assert.True(state.ShouldBeEnabled(state.GetTotemAt(2)));
        Assert.False(state.ShouldBeEnabled(state.GetTotemAt(3)));
        Assert.Equal(2, state.GetNextLevel());
        Assert.True(state.IsFirstLevelFinished());
        Assert.Equal(1, state.GetLevelToUnlock());
        Assert.True(state.BuilderHighlighted);

        injector.LoadLevel.Run(1);
        Assert.Equal(GameState.DONT_HAVE_LEVEL_TO_UNLOCK, state.GetLevelToUnlock());
        injector.SetTotemFinished.Run(1);
        Assert.Equal(GameState.DONT_HAVE_LEVEL_TO_UNLOCK, state.GetLevelToUnlock());
    }

    [Fact]
    public void FinishingTheLastTotemLeavesNoNextLevel()
    {
        Host.NewWorld();
        var injector = Host.Injector();
        for (var i = 1; i <= Totem.NUMBER_OF_TOTEMS; i++) injector.SetTotemFinished.Run(i);
        var state = State(injector);

        Assert.Equal(GameState.LAST_LEVEL_INDEX, state.GetNextLevel());
        Assert.True(state.IsFirstLevelFinished());
        Assert.Equal(Totem.NUMBER_OF_TOTEMS, state.GetLevelToUnlock());
    }

    [Theory]
    [InlineData(13, false)]
    [InlineData(14, true)]
    [InlineData(26, true)]
    public void FinishingLevelsThatOpenBuilderBlocksHighlightsTheBuilder(int level, bool highlighted)
    {
        Host.NewWorld();
        var injector = Host.Injector();
        injector.SetTotemFinished.Run(level);

        Assert.Equal(highlighted, State(injector).BuilderHighlighted);
    }
}
