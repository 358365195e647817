using System;
using UniRx;

/// <summary>
/// Displays the islands animation at BoardView.
/// It sends by column which the islands should be displayed.
/// It sends the position of the board node that should be displayed.
/// </summary>
public class DisplayIslands : UseCase<Position, Level>
{
    private IBusConnection<GameEventType> eventsBus;

    public DisplayIslands(IBusConnection<GameEventType> eventsBus)
    {
        this.eventsBus = eventsBus;
    }

    public override IObservable<Position> BuildUseCase(Level level)
    {
        return eventsBus.GetObservable()
                .Where(state => state == GameEventType.ISLANDS_ANIMATION)
                .FirstOrDefault()
                .SelectMany(state => Observable.Interval(TimeSpan.FromMilliseconds(350))
                .Take(level.columns)   
                .SelectMany(column => level.map.GetPositions().ToObservable().Where(p => p.column == column)));
    }
}
