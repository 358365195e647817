/*
 * On each subscription, publishes its flag on the play-lock bus, emitting nothing itself.
 * Presenters pass false when a drag starts and true when it ends.
 */
using UniRx;

public class SwitchPlayButtonState : UseCase<Unit, bool> {

    private IBusConnection<bool> lockPlayBus;

    public SwitchPlayButtonState(IBusConnection<bool> lockPlayBus) {
        this.lockPlayBus = lockPlayBus;
    }

    public override UniRx.IObservable<Unit> BuildUseCase(bool parameter = false) {
        return Observable.Create<Unit>(_ => {
            lockPlayBus.Publish(parameter);
            return Disposable.Empty;
        });
    }
}
