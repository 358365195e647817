/*
 * Loads levels by index, persists them and keeps a last-loaded level in memory.
 */
using UniRx;

public interface ILevelDataSource
{
    IObservable<Level> LoadLevel(int levelIndex);

    void PersistLevel(int levelIndex, Level level);

    Level GetLastLoadedLevel();

    void SetLastLoadedLevel(Level level);
}
