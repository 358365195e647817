/// <summary>
/// Presents a cutscene. Binding preloads the current level's scene, and skipping or finishing the
/// video runs the same use case again to navigate to that scene. Unbinding disposes the use case,
/// and nothing here reads the view.
/// </summary>
public class CutscenePresenter : IPresenter<IView>
{
    private INavigator navigator;
    private GetSceneNameForCurrentLevel getSceneNameForLoadedLevel;
    
    public CutscenePresenter(INavigator navigator, IInjector injector)
    {
        this.navigator = navigator;
        this.getSceneNameForLoadedLevel = injector.GetSceneNameForCurrentLevel;
    }

    public void Bind(IView view)
    {
        getSceneNameForLoadedLevel.Run(UniRx.Observer.Create<string>(sceneName =>
        {
            this.navigator.PreLoadScene(sceneName);
        }));
    }

    public void Unbind(IView view)
    {
        getSceneNameForLoadedLevel.Dispose();
    }

    public void OnVideoSkipRequest()
    {
        NavigateToLevelScene();
    }

    public void OnVideoFinished()
    {
        NavigateToLevelScene();
    }

    private void NavigateToLevelScene()
    {
        getSceneNameForLoadedLevel.Run(UniRx.Observer.Create<string>(sceneName =>
        {
            this.navigator.OnLevelSelected(sceneName);
        }));
    }
}
