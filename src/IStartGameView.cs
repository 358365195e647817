/// <summary>
/// Start screen view that stops its video and sets the application's target frame rate.
/// </summary>
public interface IStartGameView : IView
{
    void StopVideo();

    void SetApplicationTargetFps(int fps);
}
