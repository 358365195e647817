/*
 * Tests the progress rules of GameState through the Injector's use cases. Host.NewWorld starts
 * each test from empty progress, use cases such as SetTotemFinished and LoadLevel change that
 * progress, and State reads it back through LoadGameState. The last test builds the use cases by
 * hand over SlowRepository, whose loads and saves answer only when the test pushes values. It
 * checks that totems arriving late still land in the slot of their own level index, and that
 * finishing a totem reports nothing until the save answers.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Xunit;

public class GameStateTests
{
    public static GameState State(Injector injector)
    {
        // The state is caught in the callback and returned right after Run, so this only works
        // when the load answers before Run returns; a later answer would leave the method
        // returning null.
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
        // Empty slots are filtered out before the enabled totems are read. On fresh progress the
        // only enabled totem is level 1's.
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
        // Right after finishing level 1, GetLevelToUnlock names that level as waiting to be
        // unlocked.
        Assert.Equal(1, state.GetLevelToUnlock());
        Assert.True(state.BuilderHighlighted);

        // Loading the level clears the pending unlock. Finishing it a second time does not bring
        // the unlock back, so each level unlocks once.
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

        // With every totem finished there is no later level, so GetNextLevel falls back to
        // LAST_LEVEL_INDEX.
        Assert.Equal(GameState.LAST_LEVEL_INDEX, state.GetNextLevel());
        Assert.True(state.IsFirstLevelFinished());
        Assert.Equal(Totem.NUMBER_OF_TOTEMS, state.GetLevelToUnlock());
    }

    /// <summary>
    /// Finishing level 13 leaves the builder unhighlighted, while finishing level 14 or level 26
    /// highlights it.
    /// </summary>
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

    // Storage that answers later, when the test completes its loads and saves.
    private class SlowRepository : IGameStateRepository, ITotemRepository
    {
        /// <summary>
        /// LoadGameState always returns this same instance, so the test can read the slots that the
        /// use cases fill.
        /// </summary>
        public readonly GameState State = new GameState();
        public readonly Subject<Totem> Totems = new Subject<Totem>();
        public readonly Subject<GameState> Saves = new Subject<GameState>();
        public IObservable<GameState> LoadGameState() { return Observable.Return(State); }
        public IObservable<GameState> SaveGameState(GameState gameState) { return Saves; }
        /// <summary>
        /// All totems come through one subject, and each load keeps only the totem whose level
        /// index it asked for.
        /// </summary>
        public IObservable<Totem> LoadTotem(int totemIndex, int userId) { return Totems.Where(totem => totem.LevelIndex == totemIndex); }
        public IObservable<Totem> SaveTotem(Totem totem, int userId) { return Observable.Return(totem); }
    }

    [Fact]
    public void TotemsLoadedLaterTakeTheirOwnSlotsAndFinishingWaitsForTheSave()
    {
        var repository = new SlowRepository();
        var loadGameState = new LoadGameState(repository, repository, null);
        loadGameState.Run();
        // The totems are pushed only after Run has asked for them, so each load answers late.
        for (var i = 1; i <= Totem.NUMBER_OF_TOTEMS; i++) repository.Totems.OnNext(new Totem(i));
        // Slot 0 is skipped; slots 1 to NUMBER_OF_TOTEMS hold levels 1 to N in order.
        Assert.Equal(Enumerable.Range(1, Totem.NUMBER_OF_TOTEMS), repository.State.Totems.Skip(1).Select(t => t.LevelIndex));

        var heard = new List<string>();
        // Every use case shares the one loadGameState, so all of them work on the same
        // repository.State.
        new SetTotemFinished(loadGameState, new SetBuilderState(loadGameState), new SaveGameState(repository, repository))
            .Run(Observer.Create<Unit>(_ => heard.Add("finished"), error => heard.Add(error.Message)), 1);
        // The save has not answered yet, so neither completion nor error has reached the observer.
        Assert.Empty(heard);
        repository.Saves.OnError(new System.Exception("disk full"));
        // The save's error reaches the observer's error handler with its message unchanged, and
        // "finished" is never heard.
        Assert.Equal(new[] { "disk full" }, heard);
    }
}
