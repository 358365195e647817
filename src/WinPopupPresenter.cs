/*
 * Drives the win popup. Bind hides the view and waits for the level-completion use case to report
 * a win, then shows it. The back action logs an analytics event, then exits to the post-game start
 * scene if the current level is the last one, or otherwise to the game scene.
 */
using System;
using UniRx;

public class WinPopupPresenter : IWinPopupPresenter
{
    private readonly INavigator navigator;
    private IWinPopupView view;
    private LogEvent logEvent;
    private CompleteCurrentLevelWhenWon completeCurrentLevelWhenWon;
    bool isLastLevel;

    public WinPopupPresenter(INavigator navigator, IInjector injector)
    {
        this.navigator = navigator;

        this.logEvent = injector.LogEvent;
        this.completeCurrentLevelWhenWon = injector.CompleteCurrentLevelWhenWon;

        injector.GetSceneNameForCurrentLevel.Run(Observer.Create<String>(name =>
        {
            // The scene name is compared exactly with "level41"; any other name counts as not the
            // last level.
            isLastLevel = name == "level41";
        }), UniRx.Unit.Default);
    }

    public void Bind(IWinPopupView view)
    {
        this.view = view;

        view.Hide();
        // Each value emitted by the completion use case shows the popup, so the view stored just
        // above must already be set.
        this.completeCurrentLevelWhenWon.Run(Observer.Create<UniRx.Unit>(_ =>
            {
                OnVictory();
            }), null
        );
    }

    public void Unbind(IWinPopupView view)
    {
        completeCurrentLevelWhenWon.Dispose();
        logEvent.Dispose();

        this.view = null;
    }

    public void OnVictory()
    {
        view.Show();
    }

    public void OnBackPressed()
    {
        logEvent.Run(new AnalyticsEvent(AnalyticsEvent.BackToArchipelagoEvent));
        if(isLastLevel)
        {
            navigator.OnSceneExitSelected(Scenes.SceneStartAfterGameFinished);
        }
        else
        {
            navigator.OnSceneExitSelected(Scenes.SceneGame);
        }
    }
}
