using UniRx;

/// <summary>
/// Loads the current level. It could correspond to last played or loaded <see cref="Level"/>.
/// If there's no current level to load, then the Level by default will be loaded (level 1)
/// </summary>
public class LoadCurrentLevel : UseCase<Level, object>
{
    private ILevelRepository levelRepository;

    public LoadCurrentLevel(ILevelRepository levelRepository)
    {
        this.levelRepository = levelRepository;
    }

    public override IObservable<Level> BuildUseCase(object unused = null)
    {
        return levelRepository.LoadCurrentLevel().SelectMany(lastLoadedLevel =>
        {
            if (!Level.EMPTY_LEVEL.Equals(lastLoadedLevel))
            {
                return Observable.Return(lastLoadedLevel);
            }
            return levelRepository.LoadLevel(1);
        });
    }
}
