/*
 * When bound, it fetches the allowed characters and removes the view if its character is among
 * them. Unbind disposes that request.
 */
using System;
using UniRx;

public class WaitingCharacterPresenter : IWaitingCharacterPresenter {
    private GetAllowedCharacters getAllowedCharacters;

    public WaitingCharacterPresenter(IInjector injector) {
        getAllowedCharacters = injector.GetAllowedCharacters;
    }

    #region IPresenter implementation

    public virtual void Bind(IWaitingCharacterView view) {
        getAllowedCharacters.Run(Observer.Create<CharacterType[]>((CharacterType[] characters) => {
            // Any matching entry hides the view; an empty array leaves it shown.
            if (Array.Exists(characters, (CharacterType character) => { return character.Equals(view.GetCharacterType()); })) {
                view.Hide();
            }
        }));
    }

    public void Unbind(IWaitingCharacterView view) {
        getAllowedCharacters.Dispose();
    }

    #endregion
}
