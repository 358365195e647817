/*
 * Emits once when READY is published on the events bus and then completes. FinishEvents publishes
 * READY after the tutorial phase ends.
 */
using UniRx;
using UnityEngine;

public class StartGame : UseCase<object, object>
{
    private IBusConnection<GameEventType> eventsBus;

    public StartGame(IBusConnection<GameEventType> eventsBus)
    {
        this.eventsBus = eventsBus;
    }

    public override IObservable<object> BuildUseCase(object parameter)
    {
        return eventsBus.GetObservable().First(state => state == GameEventType.READY).Select(state =>
            (object) state);
    }
}
