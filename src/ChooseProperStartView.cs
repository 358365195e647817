/*
 * Unity entry point for choosing the intro. Start creates and binds the presenter, which calls
 * back into one of the two intro methods. Each method builds its own Navigator with the scene's
 * close transition and requests the matching start scene.
 */
using UnityEngine;

public class ChooseProperStartView : MonoBehaviourView, IChooseProperStartView
{
	[SerializeField]
	private Injector injector;
	
	[SerializeField]
	private GameObject sceneTransition;

	private ChooseProperStartPresenter presenter;

	public void Start ()
	{	
		presenter = new ChooseProperStartPresenter(injector);
		presenter.Bind(this);
	}

	public void OnDestroy ()
	{
		presenter.Unbind(this);
	}
	
	public void StartInitialIntro()
	{
		new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()).OnPreStartInitialIntroSelected();
	}
	
	public void StartFinalIntro()
	{
		new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()).OnPreStartFinalIntroSelected();
	}
}
