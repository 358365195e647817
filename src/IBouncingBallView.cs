/// <summary>
/// Moves a ball to a BasicTransform; ResetPosition's object argument is optional and defaults to
/// null.
/// </summary>
public interface IBouncingBallView : IView
{
    void MoveToTransform(BasicTransform position);
    void ResetPosition(object obj = null);
}
