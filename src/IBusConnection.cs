/*
 * Disposable typed message channel: publish values, subscribe observers or take its observable;
 * Publish sends default(T) when called without an argument.
 */
using UniRx;

public interface IBusConnection<T> : System.IDisposable
{
    void Publish(T publication = default(T));
    void Subscribe(IObserver<T> observer);
    void Subscribe(System.Action<T> onNext);
    IObservable<T> GetObservable();
}
