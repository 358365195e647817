/*
 * Level repository contract: load by index, load the current level, or set a level in memory.
 */
using UniRx;

public interface ILevelRepository
{
    IObservable<Level> LoadLevel(int levelIndex);

    IObservable<Level> LoadCurrentLevel();

    IObservable<Level> SetLevelOnMemory(Level level);
}
