/*
 * Checks the level repository that the Injector builds from its level text assets. A good text
 * parses into a Level whose fields and map are checked. Loading the same index again returns the
 * same object, which is also the current level. Every level from 1 to NUMBER_OF_TOTEMS parses. A
 * text that does not fit its own size fails with LevelParseFailedException, and an index past the
 * last level fails with LevelNotAvailableException.
 */
using System;
using UniRx;
using UnityEngine;
using Xunit;

public class LevelLoadingTests
{
    private static Level Load(ILevelRepository repository, int index, out Exception error)
    {
        Level level = null;
        // A lambda cannot assign an out parameter, so the error is caught in a local variable and
        // copied out afterwards.
        Exception failure = null;
        repository.LoadLevel(index).Subscribe(Observer.Create<Level>(l => level = l, e => failure = e));
        error = failure;
        return level;
    }

    [Fact]
    public void ALevelTextLoadsOnceAndStaysCurrent()
    {
        Host.NewWorld();
        var repository = Host.Injector().LevelRepository;
        Exception error;
        var level = Load(repository, 5, out error);

        Assert.Null(error);
        Assert.Equal(new[] { 5, 3, 5, 0, 2, 7 }, new[] { level.levelIndex, level.lines, level.columns, level.characterLine, level.goalLine, level.socketsCount });
        Assert.Equal(new[] { BlockType.UP, BlockType.DOWN, BlockType.LEFT, BlockType.RIGHT, BlockType.CROCRO_ABILITY }, level.availableBlocks);
        // The obstacle tile carries the same obstacle kind both as its terrain type and as its
        // path type.
        Assert.Equal(new TerrainItem(TerrainType.CROCRO_OBSTACLE0, PathType.CROCRO_OBSTACLE0), level.map.Get(0, 1));
        Assert.Equal(TerrainType.BLOCKED, level.map.Get(1, 0).type);
        // A second load returns the exact instance already loaded rather than parsing the text
        // again.
        Assert.Same(level, Load(repository, 5, out error));
        Level current = null;
        repository.LoadCurrentLevel().Subscribe(l => current = l);
        Assert.Same(level, current);
    }

    [Fact]
    public void EveryShippedLevelLoads()
    {
        Host.NewWorld();
        var repository = Host.Injector().LevelRepository;
        for (var i = 1; i <= Totem.NUMBER_OF_TOTEMS; i++)
        {
            Exception error;
            Assert.Equal(i, Load(repository, i, out error).levelIndex);
            Assert.Null(error);
        }
    }

    [Fact]
    public void AMalformedTextEndsInLevelParseFailed()
    {
        Host.NewWorld();
        var injector = Host.Injector();
        // The text declares three columns, but its single row holds only two tiles.
        StandIn.Set(injector.GetComponent<LevelsAssets>(), "l2", new TextAsset("1;3; G G;0;0;1 2 3 4;3"));
        Exception error;

        Assert.Null(Load(injector.LevelRepository, 2, out error));
        Assert.IsType<LevelParseFailedException>(error);
    }

    [Fact]
    public void AMissingIndexEndsInLevelNotAvailable()
    {
        Host.NewWorld();
        // The data source is built directly over the asset list, with no repository layer around
        // it.
        var levels = new LevelFileDataSource(Host.Injector().GetComponent<LevelsAssets>().GetLevels(), new StringToLevel());
        Exception error = null;
        levels.LoadLevel(Totem.NUMBER_OF_TOTEMS + 1).Subscribe(Observer.Create<Level>(_ => { }, e => error = e));

        Assert.IsType<LevelNotAvailableException>(error);
    }
}
