/*
 * Wraps a plugin message in an observable. Subscribing shows the message synchronously and
 * completes without a value, or passes the plugin's exception to OnError.
 */
using System;
using UniRx;

public class ShowMessage : UseCase<object, PluginMessage> {
    private IPluginWrapper plugin;

    public ShowMessage (IPluginWrapper plugin) {
        this.plugin = plugin;
    }

    public override IObservable<object> BuildUseCase (PluginMessage whichMessage) {
        return Observable.Create<object> (observer => {
            try {
                plugin.ShowMessage (whichMessage);
                observer.OnCompleted ();
            } catch (Exception e) {
                observer.OnError (e);
            }

            return Disposable.Empty;
        });
    }
}
