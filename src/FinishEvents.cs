/*
 * Advances a fixed sequence of game phases: each finished event is mapped to its successor, which
 * is then published on the events bus. The constructor publishes the successor of INITIAL straight
 * away, so creating the object starts the chain at SCENE_TRANSITION.
 */
using System.Collections.Generic;
using UniRx;

public class FinishEvents : UseCase<Unit, GameEventType>
{
    private readonly Dictionary<GameEventType, GameEventType> _stateMachine;
    private readonly IBusConnection<GameEventType> _bus;

    public FinishEvents(IBusConnection<GameEventType> bus)
    {
        // The chain runs from INITIAL to READY, and WON is a separate branch to SHOW_WINPOPUP.
        // READY, SHOW_WINPOPUP and any unlisted event have no entry.
        _stateMachine = new Dictionary<GameEventType, GameEventType>
        {
            { GameEventType.INITIAL, GameEventType.SCENE_TRANSITION },
            { GameEventType.SCENE_TRANSITION, GameEventType.CAMERA_ANIMATION },
            { GameEventType.CAMERA_ANIMATION, GameEventType.ISLANDS_ANIMATION },
            { GameEventType.ISLANDS_ANIMATION, GameEventType.FIRST_CHAR_MOVE },
            { GameEventType.FIRST_CHAR_MOVE, GameEventType.SHOW_CHARACTER_BUTTON },
            { GameEventType.SHOW_CHARACTER_BUTTON, GameEventType.COMMAND_LINE_APPEARING },
            { GameEventType.COMMAND_LINE_APPEARING, GameEventType.TUTORIAL_DISPLAYING },
            { GameEventType.TUTORIAL_DISPLAYING, GameEventType.READY },
            { GameEventType.WON, GameEventType.SHOW_WINPOPUP }
        };
        _bus = bus;
        _bus.Publish(GetNextEvent(GameEventType.INITIAL));
    }

    public override IObservable<Unit> BuildUseCase(GameEventType finishedEvent)
    {
        _bus.Publish(GetNextEvent(finishedEvent));
        // The publish happens while the observable is being built, and the returned observable is
        // empty.
        return Observable.Empty<Unit>();
    }

    public GameEventType GetNextEvent(GameEventType current)
    {
        // The dictionary indexer throws KeyNotFoundException for an event without a successor, for
        // example finishing READY.
        return _stateMachine[current];
    }
}
