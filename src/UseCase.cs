/*
 * Base for single operations: subclasses build a cold observable from a parameter, and Run
 * subscribes to it and keeps the subscription, so Dispose cancels every run still active.
 */
using UniRx;

public abstract class UseCase<T, Param> : System.IDisposable {
    public abstract IObservable<T> BuildUseCase (Param parameter = default (Param));

    private CompositeDisposable disposables = new CompositeDisposable ();

    public void Run (Param parameters = default (Param)) {
        // Subscribes with an observer that ignores each value.
        Run (Observer.Create<T> (_ => {

        }), parameters);
    }

    public void Run (System.Action<T> onNext, Param parameters = default (Param)) {
        Run (Observer.Create<T> (onNext), parameters);
    }

    public virtual void Run (IObserver<T> observer, Param parameters = default (Param)) {
        // With a null observer, the observable is subscribed with no handlers.
        if (observer != null) {
            disposables.Add (BuildUseCase (parameters).Subscribe (observer));
        } else {
            disposables.Add (BuildUseCase (parameters).Subscribe ());
        }
    }

    public virtual void Dispose () {
        if (!disposables.IsDisposed) {
            disposables.Dispose ();
        }
    }
}
