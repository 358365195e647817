/*
 * Links the totem view to the victory event. On bind, it puts the view in the playing state and
 * subscribes so the view switches to victory when SHOW_WINPOPUP arrives. It forwards a character
 * reaching the totem to the view as a shrink.
 */
using UniRx;

public class GameTotemPresenter : IGameTotemPresenter
{
    private ShowVictory showVictory;

    private IGameTotemView view;

    public GameTotemPresenter(ShowVictory showVictory)
    {
        this.showVictory = showVictory;
    }

    public void Bind(IGameTotemView view)
    {
        this.view = view;
        // The emitted value is ignored. ShowVictory completes after its first matching event, so
        // this runs at most once per bind.
        showVictory.Run(Observer.Create<int>(unused=>
        {
            OnVictory();
        }));
        view.SetPlaying();
    }

    public void Unbind(IGameTotemView view)
    {
        showVictory.Dispose();
    }

    public void OnVictory()
    {
        view.SetVictory();
    }

    public void OnCharacterReachedTotem()
    {
        view.Shrink();
    }
}
