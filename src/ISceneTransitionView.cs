/// <summary>
/// A scene-transition view type that adds no members to IView.
/// </summary>
public interface ISceneTransitionView : IView
{
}
