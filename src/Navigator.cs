/*
 * Maps navigation requests to scene names and loads them behind a closing transition. The
 * transition coroutine runs first, and the scene loads or activates when it completes. A scene can
 * be preloaded with activation held back, and the next navigation then only releases that load.
 * Each Navigator accepts a single navigation: canNavigate turns false and blocks every later request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UniRx;

public class Navigator : INavigator
{
	private const string BOAT_HOUSE = "boatroom";
	private const string ARCHIPELAGO = "archipelagov3";
	private const string BUILDER = "builder";
	private const string START = "start";
	private const string START_AFTER_FINISHED = "StartAfterGameFinished";

	private ICloseTransition transition;
	private AsyncOperation asyncLoad;
	private IPluginWrapper pluginWrapper;
	
	private bool canNavigate = true;
	
	public Navigator (IPluginWrapper pluginWrapper, ICloseTransition transition)
	{	
		this.transition = transition;
		this.pluginWrapper = pluginWrapper;
	}
	
	public void OnSceneExitSelected(Scenes whichScene)
	{
		switch (whichScene)
		{
			case Scenes.SceneStart:
			case Scenes.SceneArchipelago:
				// Exiting from the start or archipelago scene closes the app. The platform bridge
				// is told first, then Unity quits.
				pluginWrapper.DestroyApplication();
				Application.Quit();
				break;
			case Scenes.SceneStartAfterGameFinished:
				LoadSceneOnCloseTransitionEnd(START_AFTER_FINISHED);
				break;
			case Scenes.SceneGame:
			case Scenes.SceneBuilder:
			case Scenes.SceneBoat:
				LoadSceneOnCloseTransitionEnd(ARCHIPELAGO);
				break;
			default:
				Debug.LogError("Trying to quit from an unknown scene.");
				break;
		}
	}

	public void OnLevelSelected(string sceneName)
	{
		LoadSceneOnCloseTransitionEnd(sceneName);
	}

	public void OnBoatSelected()
	{
		LoadSceneOnCloseTransitionEnd(BOAT_HOUSE);
	}

	public void OnBuilderSelected()
	{
		LoadSceneOnCloseTransitionEnd(BUILDER);
	}

	public void OnStartSelected()
	{
		LoadSceneOnCloseTransitionEnd(ARCHIPELAGO);
	}

	public void OnPreStartInitialIntroSelected()
	{
		LoadSceneOnCloseTransitionEnd(START);
	}

	public void OnPreStartFinalIntroSelected()
	{
		LoadSceneOnCloseTransitionEnd(START_AFTER_FINISHED);
	}

	private System.Collections.IEnumerator loadSceneAsync(string sceneName)
	{
        asyncLoad = SceneManager.LoadSceneAsync(sceneName);
		asyncLoad.allowSceneActivation = false;
		// With activation held back, Unity reports progress 0.9 once the load is ready, and it
		// stays there until allowSceneActivation is set.
		while (asyncLoad.progress < 0.9f)
			yield return null;
	}

	private void LoadSceneOnCloseTransitionEnd(string scene)
	{
		if (!canNavigate)
		{
			return;
		}

		// A pending preload takes precedence over the requested name. Once anything is preloaded,
		// the next navigation activates that scene rather than loading its own.
		var observer = asyncLoad != null ? Observer.Create<Unit>(_ => asyncLoad.allowSceneActivation = true) : Observer.Create<Unit>(_ => SceneManager.LoadScene(scene));
		
		Observable.FromCoroutine(transition.Execute).Subscribe(observer);
		canNavigate = false;
	}

	public void PreLoadScene(string sceneName)
	{
		loadSceneAsync(sceneName).ToObservable().Subscribe();
	}
	
	public void PreLoadArchipelago()
	{
		loadSceneAsync(ARCHIPELAGO).ToObservable().Subscribe();
	}
}
