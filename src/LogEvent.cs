/*
 * Wraps one analytics call in an observable. Subscribing logs the event synchronously and then
 * completes without a value, or reports the provider's exception through OnError.
 */
using System;
using UniRx;

public class LogEvent : UseCase<Unit, AnalyticsEvent> {
    private IAnalyticsProvider _analyticsRepository;

    public LogEvent (IAnalyticsProvider analyticsRepository) {
        _analyticsRepository = analyticsRepository;
    }

    public override IObservable<Unit> BuildUseCase (AnalyticsEvent anEvent) {

        return Observable.Create<Unit> (observer => {
            try {
                _analyticsRepository.LogEvent (anEvent);
                observer.OnCompleted ();
            } catch (Exception e) {
                observer.OnError (e);
            }
            return Disposable.Empty;
        });
    }
}
