/*
 * Waits for the victory event, then loads the current level, marks its totem finished and emits a
 * single Unit. A missing totem is tolerated only when the level index is the build level index.
 * Any other totem lookup failure propagates to the subscriber.
 */
using UniRx;

public class CompleteCurrentLevelWhenWon : UseCase<Unit, object>
{
    private readonly LoadCurrentLevel _loadCurrentLevel;
    private readonly ShowVictory _showVictory;
    private readonly SetTotemFinished _setTotemFinished;

    public CompleteCurrentLevelWhenWon(LoadCurrentLevel loadCurrentLevel, ShowVictory showVictory, SetTotemFinished setTotemFinished)
    {
        _loadCurrentLevel = loadCurrentLevel;
        _showVictory = showVictory;
        _setTotemFinished = setTotemFinished;
    }

    public override IObservable<Unit> BuildUseCase(object unused = null)
    {
        // Take(1) completes the chain after the first result, so later victory events do not mark
        // a totem again.
        return _showVictory.BuildUseCase(unused)
            .SelectMany( _ => _loadCurrentLevel.BuildUseCase()
                .SelectMany(level => _setTotemFinished.BuildUseCase(level.levelIndex))
                .Catch((TotemNotFoundException error) =>
                {
                    // This Level does not have any totem. Lets satisfy the observable
                    // below by returning a value. It will be ignored anyway.
                    if (error.levelIndex == Level.BUILD_LEVEL_INDEX)
                    {
                        return Observable.Return(Unit.Default);
                    }
                    else
                    {
                        // A level that is not the build level but still has no totem surfaces the
                        // lookup error.
                        throw error;
                    }
                }))
            .Take(1);
    }
}
