/// <summary>
/// Steps rendering quality up or down, loads the current quality setting and displays fps.
/// </summary>
public interface IQualityAdjustment
{
    void LoadCurrentQuality();
    void DecreaseQuality();
    void IncreaseQuality();
    void DisplayFps(float fps);
}
