/*
 * Emits once when SHOW_WINPOPUP is published on the events bus and then completes. The event value
 * is cast to the int result type.
 */
using UniRx;

public class ShowVictory : UseCase<int, object>
{
    private readonly IBusConnection<GameEventType> _eventsBus;

    public ShowVictory(IBusConnection<GameEventType> eventsBus)
    {
        _eventsBus = eventsBus;
    }

    public override IObservable<int> BuildUseCase(object parameter)
    {
        return _eventsBus.GetObservable()
            .First(state => state == GameEventType.SHOW_WINPOPUP)
            .Cast<GameEventType, int>();
    }
}
