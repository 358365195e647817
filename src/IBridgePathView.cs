/// <summary>
/// View contract for a bridge that can be lowered and raised again.
/// </summary>
public interface IBridgePathView : IView
{
    void LowerTheBridge();
    void RaiseTheBridge();
}
