/// <summary>
/// Navigation contract for scene changes; levels are chosen by scene name, while exits use the
/// Scenes enum.
/// </summary>
public interface INavigator
{
    void OnSceneExitSelected(Scenes whichScene);
    void OnLevelSelected(string sceneName);
    void OnBoatSelected();
    void OnBuilderSelected();
    void OnStartSelected();
    void PreLoadScene(string sceneName);
    void PreLoadArchipelago();
}
