using UniRx;

/// <summary>
/// Obtains the last played or loaded <see cref="Level"/>
/// </summary>
public class GetLastPlayedLevel : UseCase<int, Unit>
{
    private ILevelRepository levelRepository;

    public GetLastPlayedLevel(ILevelRepository levelRepository)
    {
        this.levelRepository = levelRepository;
    }

    public override IObservable<int> BuildUseCase(Unit unused = default)
    {
        return levelRepository.LoadCurrentLevel().Select(lastLoadedLevel => lastLoadedLevel.levelIndex);
    }
}
