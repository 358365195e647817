/*
 * Shares one UniRx Subject as an event bus and forwards every call to it; after OnCompleted or
 * OnError, later values reach no subscriber.
 */
using UniRx;

public class Bus<T> : ISubject<T> {
    private Subject<T> bus = new Subject<T> ();

    public void OnCompleted () {
        bus.OnCompleted ();
    }

    public void OnError (System.Exception error) {
        bus.OnError (error);
    }

    public void OnNext (T value) {
        bus.OnNext (value);
    }

    public System.IDisposable Subscribe (IObserver<T> observer) {
        return bus.Subscribe (observer);
    }
}
