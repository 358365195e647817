/*
 * Gives one client a handle on a shared Bus: it publishes onto the bus and keeps each subscription
 * it makes. Dispose therefore ends only this connection's subscriptions, while the bus and other
 * connections carry on.
 */
using UniRx;

public class BusConnection<T> : IBusConnection<T> {
    private readonly Bus<T> bus;

    private CompositeDisposable disposables = new CompositeDisposable ();

    public BusConnection (Bus<T> bus) {
        this.bus = bus;
    }

    public virtual void Publish (T publication = default (T)) {
        bus.OnNext (publication);
    }

    public void Subscribe (IObserver<T> observer) {
        bus.Subscribe (observer).AddTo (disposables);
    }

    public void Subscribe (System.Action<T> onNext) {
        Subscribe (Observer.Create<T> (onNext));
    }

    public void Dispose () {
        if (!disposables.IsDisposed) {
            disposables.Dispose ();
        }
    }

    /// <summary>
    /// Subscriptions made on this raw observable are not tracked, so Dispose does not end them.
    /// </summary>
    public IObservable<T> GetObservable () {
        return bus;
    }
}
