/*
 * Emits once when COMMAND_LINE_APPEARING is published on the events bus, passes that event on as
 * an object and then completes.
 */
using UniRx;
public class ShowCommandLine : UseCase<object, object>
{
    private IBusConnection<GameEventType> eventsBus;

    public ShowCommandLine(IBusConnection<GameEventType> eventsBus)
    {
        this.eventsBus = eventsBus;
    }

    public override IObservable<object> BuildUseCase(object parameter)
    {
        return eventsBus.GetObservable().First(state => state == GameEventType.COMMAND_LINE_APPEARING).Cast<GameEventType, object>();
    }
}
