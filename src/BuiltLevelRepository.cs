/*
 * Passes every built-level load, save, delete and existence check straight to the injected data
 * source, with no caching or logic of its own, so results and exceptions come back unchanged.
 */
using UniRx;

public class BuiltLevelRepository : IBuiltLevelRepository
{
    private IBuiltLevelDataSource dataSource;

    public BuiltLevelRepository(IBuiltLevelDataSource dataSource)
    {
        this.dataSource = dataSource;
    }

    public IObservable<Level> LoadLevel(int levelIndex, int userId)
    {
        return dataSource.LoadLevel(levelIndex, userId);
    }

    public IObservable<Level> SaveLevel(Level level, int userId)
    {
        return dataSource.SaveLevel(level, userId);
    }

    public IObservable<object> DeleteLevel(int levelIndex, int userId)
    {
        return dataSource.DeleteLevel(levelIndex, userId);
    }

    public IObservable<bool> HasLevel(int levelIndex, int userId)
    {
        return dataSource.HasLevel(levelIndex, userId);
    }
}
