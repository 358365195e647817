/*
 * Combines a file source and a memory source. LoadLevel returns a level cached in memory or else
 * parses it from file and stores the result in memory, which also makes it the last-loaded level.
 * An error from the memory source ends the sequence without trying the file.
 */
using System;
using UnityEngine;
using UniRx;

public class LevelRepository : ILevelRepository
{
    private ILevelDataSource fileSource;
    private ILevelDataSource memorySource;

    public LevelRepository(ILevelDataSource fileSource, ILevelDataSource memorySource)
    {
        this.fileSource = fileSource;
        this.memorySource = memorySource;
    }

    public IObservable<Level> SetLevelOnMemory(Level level)
    {
        memorySource.SetLastLoadedLevel(level);

        return Observable.Return(level);
    }

    public IObservable<Level> LoadCurrentLevel()
    {
        Level level = memorySource.GetLastLoadedLevel();

        if (level == null)
        {
            // If nothing has been loaded yet, callers get Level.EMPTY_LEVEL instead of null.
            level = Level.EMPTY_LEVEL;
        }
            
        return Observable.Return(level);
    }

    public IObservable<Level> LoadLevel(int levelIndex)
    {
        return Memory(levelIndex)
            .SelectMany((Level level) =>
            {
                return level != null ? Observable.Return(level) : FileWithSave(levelIndex);
            });
    }

    private IObservable<Level> Memory(int index)
    {
        return memorySource.LoadLevel(index);
    }

    private IObservable<Level> FileWithSave(int index)
    {
        return fileSource.LoadLevel(index)
            .Do(level =>
            {
                memorySource.PersistLevel(index, level);
            });
    }
}
