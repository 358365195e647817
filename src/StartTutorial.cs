/*
 * Each TUTORIAL_DISPLAYING event loads the current level and emits that level's tutorial
 * movements. Unlike the other phase waiters, it keeps listening after the first event. A null
 * array means the level has no tutorial.
 */
using UniRx;

public class StartTutorial : UseCase<TutorialMovement[], object>
{
    private LoadCurrentLevel loadCurrentLevel;
    private IBusConnection<GameEventType> eventsBus;

    public StartTutorial(LoadCurrentLevel loadCurrentLevel, IBusConnection<GameEventType> eventsBus)
    {
        this.loadCurrentLevel = loadCurrentLevel;
        this.eventsBus = eventsBus;
    }

    public override IObservable<TutorialMovement[]> BuildUseCase(object parameter)
    {
        return eventsBus.GetObservable().Where(state => state == GameEventType.TUTORIAL_DISPLAYING).SelectMany(state => loadCurrentLevel.BuildUseCase()).Select(level => level.GetTutorialMovements());
    }
}
