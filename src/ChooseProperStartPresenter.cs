/*
 * Picks which intro scene to load. Once game state loads, a next level of -1 sends the view to the
 * final intro, and any other value sends it to the initial intro.
 */
using UniRx;

public class ChooseProperStartPresenter : IPresenter<IChooseProperStartView>
{
	private LoadGameState loadGameState;
	private IChooseProperStartView view;

	public ChooseProperStartPresenter (IInjector injector)
	{
		this.loadGameState = injector.LoadGameState;
	}
	
	
	public void Bind (IChooseProperStartView view)
	{
		this.view = view;
		
		loadGameState.Run(Observer.Create<GameState>(gameState =>
		{
			if (gameState.GetNextLevel() == GameState.LAST_LEVEL_INDEX)
			{
				this.view.StartFinalIntro();
			}
			else
			{
				this.view.StartInitialIntro();
			}
		}));
	}
		
	public void Unbind(IChooseProperStartView view)
	{
		this.view = null;
	}
}
