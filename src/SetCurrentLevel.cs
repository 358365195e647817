using UniRx;

/// <summary>
/// Given a <see cref="Level"/>, sets the level as the one which will be loaded when playing.
/// </summary>
public class SetCurrentLevel : UseCase<Level, Level>
{
    private ILevelRepository levelRepository;

    public SetCurrentLevel(ILevelRepository levelRepository)
    {
        this.levelRepository = levelRepository;
    }

    public override IObservable<Level> BuildUseCase(Level level)
    {
        return levelRepository.SetLevelOnMemory(level);
    }
}
