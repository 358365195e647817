/*
 * In-memory cache of parsed levels in 42 slots indexed 0 to 41, plus a separately held last-loaded
 * level.
 */
using UnityEngine;
using System;
using UniRx;

public class LevelMemoryDataSource : ILevelDataSource
{
    private const int NumberOfAvailableLevels = 42;

    private Level lastLoadedLevel;
    private Level[] levels;

    public LevelMemoryDataSource()
    {
        levels = new Level[NumberOfAvailableLevels];
    }

    public Level GetLastLoadedLevel()
    {
        return lastLoadedLevel;
    }

    public void SetLastLoadedLevel(Level level)
    {
        lastLoadedLevel = level;
    }

    public void PersistLevel(int levelIndex, Level level)
    {
        // Storing a level also makes it the last-loaded level.
        levels[levelIndex] = lastLoadedLevel = level;
    }

    public IObservable<Level> LoadLevel(int levelIndex)
    {
        return Observable.Create<Level>(observer =>
        {
            // Outside 0 to 41 the observable errors. Inside that range, an empty slot emits null,
            // which LevelRepository treats as a cache miss.
            if (levelIndex > (NumberOfAvailableLevels - 1) || levelIndex < 0)
            {
                observer.OnError(new BaseException("Invalid level index in: " + levelIndex));
            }
            else
            {
                observer.OnNext(levels[levelIndex]);
                observer.OnCompleted();
            }
            return Disposable.Empty;
        });
    }
}
