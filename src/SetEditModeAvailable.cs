/*
 * Emits each TUTORIAL_DISPLAYING event from the game event bus, cast to object, and drops every
 * other event type. BuilderPresenter uses it to re-enable its buttons.
 */
using System;
using System.Linq;
using UniRx;

public class SetEditModeAvailable : UseCase<object, object>
{
    private readonly IBusConnection<GameEventType> _eventsBus;

    public SetEditModeAvailable(IBusConnection<GameEventType> eventsBus)
    {
        _eventsBus = eventsBus;
    }
    

    public override IObservable<object> BuildUseCase(object unused)
    {
        return _eventsBus.GetObservable().Where(state => state == GameEventType.TUTORIAL_DISPLAYING).Cast<GameEventType, object>();
    }
}
