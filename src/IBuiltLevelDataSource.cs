/*
 * Storage contract for built levels, keyed by level index and user id, where every operation
 * returns a UniRx observable instead of a direct value.
 */
using UniRx;

public interface IBuiltLevelDataSource
{
    IObservable<Level> LoadLevel(int levelIndex, int userId);
    IObservable<Level> SaveLevel(Level level, int userId);
    IObservable<object> DeleteLevel(int levelIndex, int userId);
    IObservable<bool> HasLevel(int levelIndex, int userId);
}
