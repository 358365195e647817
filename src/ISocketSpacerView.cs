/// <summary>
/// A socket-spacer view type that adds no members to IView.
/// </summary>
public interface ISocketSpacerView : IView
{
}
