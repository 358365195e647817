/*
 * Presents the builder's character: it shows the starting character, then follows every character
 * published on SwitchCharacterBus.
 */
using UniRx;

public class BuilderGameCharacterPresenter : GameCharacterPresenter {

	public BuilderGameCharacterPresenter(IInjector injector, CharacterType character) : base(injector, character) {
	}

	public override void Bind(IGameCharacterView view) {
		View = view;
		view.SetCharacter(Character);
		SwitchCharacterBus.Subscribe(Observer.Create<CharacterType>(view.SetCharacter));
	}
}
