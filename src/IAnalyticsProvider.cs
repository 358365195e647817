/// <summary>
/// Receives analytics events; the Android wrapper forwards them to the platform bridge.
/// </summary>
public interface IAnalyticsProvider
{
  void LogEvent(AnalyticsEvent analyticsEvent);
}
