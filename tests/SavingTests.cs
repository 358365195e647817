/*
 * Round-trips persistence. A game state, or a built level, saved through one injector must read
 * back equal after Host.ForgetRepositories, but as a different object. So the values come from
 * what was saved, not from the instance still in memory.
 */
using System.Linq;
using Xunit;

public class SavingTests
{
    [Fact]
    public void GameStateAndTotemsAreReadBackByANewRepository()
    {
        Host.NewWorld();
        var injector = Host.Injector();
        var state = GameStateTests.State(injector);
        state.CurrentCharacter = CharacterType.BOBBY;
        state.BuilderHighlighted = true;
        state.GetTotemAt(1).Finished = true;
        state.GetTotemAt(3).ChestOpened = true;
        state.GetTotemAt(3).TimesLoaded = 4;
        injector.SaveGameState.Run(state);
        Host.ForgetRepositories();

        var read = GameStateTests.State(Host.Injector());
        Assert.NotSame(state, read);
        Assert.Equal(CharacterType.BOBBY, read.CurrentCharacter);
        Assert.True(read.BuilderHighlighted);
        Assert.True(read.GetTotemAt(1).Finished);
        // Finishing totem 1 makes totem 2 read back as enabled. Totem 3 stays disabled even with
        // its chest and load count saved, and the next level is 2.
        Assert.True(read.GetTotemAt(2).Enabled);
        Assert.False(read.GetTotemAt(3).Enabled);
        Assert.True(read.GetTotemAt(3).ChestOpened);
        Assert.Equal(4, read.GetTotemAt(3).TimesLoaded);
        Assert.Equal(2, read.GetNextLevel());
    }

    [Theory]
    [InlineData(0, 4)]
    [InlineData(14, 5)]
    [InlineData(26, 9)]
    public void ABuiltLevelIsReadBackAsTheBuilderLevelWithTheBlocksOfTheProgress(int finished, int blocks)
    {
        Host.NewWorld();
        var injector = Host.Injector();
        // Levels 1 through finished are marked done, and the built level's blocks follow that
        // progress. 0 finished gives the first 4 of BLOCKS_AND_JUMP_AND_MULTIPLIERS, 14 gives 5
        // and 26 gives 9.
        for (var i = 1; i <= finished; i++) injector.SetTotemFinished.Run(i);
        var built = new Level(3, 4, 1, 2);
        built.map.Set(0, 1, new TerrainItem(TerrainType.QUICKSAND, PathType.QUICKSAND));
        Level blank = null, read = null;
        injector.LoadBuiltLevel.Run(l => blank = l, new LoadBuiltLevel.Size(5, 7));
        injector.LoadCharacter.Run(); // as BuilderPresenter.Bind loads the progress first
        injector.SaveBuiltLevel.Run(built);
        Host.Injector().LoadBuiltLevel.Run(l => read = l, new LoadBuiltLevel.Size(5, 7));

        // Before anything is saved, a 5×7 request gives a blank Level(5, 7, 2, 2). After saving,
        // the same request from a new injector returns the saved 3×4 level with its quicksand
        // tile, whatever size was asked for.
        Assert.Equal(new Level(5, 7, 2, 2), blank);
        Assert.NotSame(built, read);
        Assert.Equal(built, read);
        Assert.Equal(TerrainType.QUICKSAND, read.map.Get(0, 1).type);
        Assert.Equal(Level.BUILD_LEVEL_INDEX, read.levelIndex);
        Assert.Equal(Level.BLOCKS_AND_JUMP_AND_MULTIPLIERS.Take(blocks).ToArray(), read.availableBlocks);
    }
}
