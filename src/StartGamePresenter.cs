/*
 * Start-screen logic. The start button opens the archipelago, and back logs a leave-app event and
 * quits. Both the video ending and a tap on the video stop it through the view.
 */
using UniRx;

public class StartGamePresenter : IStartGamePresenter
{
	private INavigator navigator;
	private LogEvent logEvent;
	private IStartGameView view;
	
	public StartGamePresenter (INavigator navigator, IInjector injector)
	{
		this.navigator = navigator;
		this.logEvent = injector.LogEvent;
	}
		
	public void Bind (IStartGameView view)
	{
		this.view = view;
		
		// Asks for 40 frames per second; the view ignores this in debug builds.
		view.SetApplicationTargetFps(40);
	}
	
	public void Unbind (IStartGameView view)
	{
		// The log-event use case is disposed here, so OnBackPressed must not run after unbinding.
		logEvent.Dispose();
	}

	public void OnStartButtonClicked()
	{	
		navigator.OnStartSelected();
	}
	
	public void OnBackPressed()
	{
		logEvent.Run(new AnalyticsEvent(AnalyticsEvent.LeaveAppEvent));
		navigator.OnSceneExitSelected(Scenes.SceneArchipelago);
	}
	
	public void OnVideoEnded()
	{
		view.StopVideo();
	}

	public void OnVideoClicked()
	{
		view.StopVideo();
	}
}
