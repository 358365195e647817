/*
 * Repository contract with the same four built-level operations and signatures as
 * IBuiltLevelDataSource, each keyed by level index and user id.
 */
using UniRx;

public interface IBuiltLevelRepository
{
    IObservable<Level> LoadLevel(int levelIndex, int userId);
    IObservable<Level> SaveLevel(Level level, int userId);
    IObservable<object> DeleteLevel(int levelIndex, int userId);
    IObservable<bool> HasLevel(int levelIndex, int userId);
}
