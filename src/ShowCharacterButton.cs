/*
 * Emits one Unit and completes the first time the events bus publishes SHOW_CHARACTER_BUTTON.
 * Later events are ignored.
 */
using UniRx;

public class ShowCharacterButton : UseCase<Unit, object> {
	private IBusConnection<GameEventType> eventsBus;

	public ShowCharacterButton (IBusConnection<GameEventType> eventsBus) {
		this.eventsBus = eventsBus;
	}

	public override IObservable<Unit> BuildUseCase(object parameter) {
		return eventsBus.GetObservable().First(state => state == GameEventType.SHOW_CHARACTER_BUTTON)
		.AsSingleUnitObservable ();
	}
}
