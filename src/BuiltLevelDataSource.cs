/*
 * Stores built levels in a key-value database, one key per user and level index. Each synchronous
 * database call is wrapped in an observable that emits once.
 */
using UniRx;

public class BuiltLevelDataSource : IBuiltLevelDataSource
{
    public const string baseKey = "_built_level_";
    private IDatabaseWrapper database;

    public BuiltLevelDataSource(IDatabaseWrapper database)
    {
        this.database = database;
    }

    /// <summary>
    /// A missing key throws BaseException instead of emitting a value, and LoadBuiltLevel catches
    /// it.
    /// </summary>
    public IObservable<Level> LoadLevel(int levelIndex, int userId)
    {
        var key = GetKey(userId, levelIndex);
        var data = database.Get<Level>(key);
        if (data == null)
        {
            throw new BaseException("Level: " + levelIndex + " does not exist.");
        }

        return Observable.Return(data);
    }

    /// <summary>
    /// Save runs after Set, so the write is persisted before the level is emitted.
    /// </summary>
    public IObservable<Level> SaveLevel(Level level, int userId)
    {
        var key = GetKey(userId, level.levelIndex);
        database.Set(key, level);
        database.Save();
        return Observable.Return(level);
    }

    public IObservable<object> DeleteLevel(int levelIndex, int userId)
    {
        var key = GetKey(userId, levelIndex);
        database.DeleteKey(key);
        return Observable.Return((object) null);
    }

    public IObservable<bool> HasLevel(int levelIndex, int userId)
    {
        var key = GetKey(userId, levelIndex);
        var hasKey = database.HasKey(key);
        return Observable.Return(hasKey);
    }

    /// <summary>
    /// User 3 and level 5 give the key "3_built_level_5".
    /// </summary>
    public string GetKey(int userId, int levelIndex)
    {
        return userId + baseKey + levelIndex;
    }
}
