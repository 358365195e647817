/// <summary>
/// Analytics provider whose LogEvent ignores every event it receives.
/// </summary>
public class DoNothingAnalyticsProvider : IAnalyticsProvider {
    public DoNothingAnalyticsProvider () { }

    public void LogEvent (AnalyticsEvent analyticsEvent) {
        // Does absolutely nothing
    }
}
