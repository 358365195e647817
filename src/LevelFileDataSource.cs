/*
 * Read-only level source that parses serialized level strings from a list with an IStringToLevel
 * mapper. LoadLevel either emits one level and completes, or errors with
 * LevelNotAvailableException when no string exists for the index, or with
 * LevelParseFailedException when the mapper throws. The write and last-loaded members throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class LevelFileDataSource : ILevelDataSource
{
    private IList worldLevels;
    private IStringToLevel mapper;

    public LevelFileDataSource(IList worldLevels, IStringToLevel mapper)
    {
        this.worldLevels = worldLevels;
        this.mapper = mapper;
    }

    public IObservable<Level> LoadLevel(int levelIndex)
    {
        return Observable.Create<Level>(observer =>
        {
            Level level = null;

            try
            {
                level = GetLevel(worldLevels, levelIndex, mapper);

                if (level != null)
                {
                    // The parsed level is stamped with the requested index before it is emitted.
                    level.levelIndex = levelIndex;
                    observer.OnNext(level);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new LevelNotAvailableException(levelIndex));
                }
            }
            catch (LevelParseFailedException e)
            {
                observer.OnError(e);
            }

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Indices are 1-based here: index 1 reads element 0. An index above the list count, or a null
    /// element, returns null.
    /// </summary>
    private Level GetLevel(IList levels, int whichLevel, IStringToLevel mapper)
    {
        Level level = null;
        if (levels != null && levels.Count >= whichLevel && levels[whichLevel - 1] != null)
        {
            level = getLevelFromSerialized(levels[whichLevel - 1] as string, mapper);
        }

        return level;
    }

    /// <summary>
    /// Any exception from the mapper is wrapped together with the serialized text that failed.
    /// </summary>
    private Level getLevelFromSerialized(string serializedLevel, IStringToLevel mapper)
    {
        try
        {
            return mapper.Map(serializedLevel);
        }
        catch(Exception e)
        {
            throw new LevelParseFailedException(serializedLevel, e);
        }
    }

    public void PersistLevel(int levelIndex, Level level)
    {
        throw new NotSupportedException();
    }

    public Level GetLastLoadedLevel()
    {
        throw new NotSupportedException();
    }

    public void SetLastLoadedLevel(Level level)
    {
        throw new NotSupportedException();
    }
}
