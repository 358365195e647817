/*
 * Fans each event out to several providers: the platform one is always registered, and the Unity
 * one only when the plugin wrapper enables Unity analytics.
 */
using System.Collections.Generic;
using UniRx;

public class AnalyticsRepository : IAnalyticsProvider {
    readonly List<IAnalyticsProvider> _analyticsSources = new List<IAnalyticsProvider> ();

    public AnalyticsRepository (IPluginWrapper pluginWrapper, IAnalyticsProvider unityAnalyticsProvider, IAnalyticsProvider platformAnalyticsProvider) {
        _analyticsSources.Add (platformAnalyticsProvider);
        if (pluginWrapper.UseUnityAnalytics ()) {
            _analyticsSources.Add (unityAnalyticsProvider);
        }
    }

    public void LogEvent (AnalyticsEvent analyticsEvent) {
        // Providers run in registration order; an exception from one stops the rest.
        _analyticsSources.ForEach (provider => provider.LogEvent (analyticsEvent));
    }
}
