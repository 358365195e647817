/*
 * Copies an analytics event into a string-keyed dictionary, using Item1 of each info key and of
 * the event, and sends it as a Unity Analytics custom event. Info entries whose key names repeat
 * overwrite one another.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityAnalyticsProvider : IAnalyticsProvider
{
    public void LogEvent(AnalyticsEvent analyticsEvent)
    {
        Dictionary<string,object> analytics = new Dictionary<string, object>();
        foreach( var info in analyticsEvent.Info )
        {
            analytics [info.Key.Item1] = info.Value;
        }
        Analytics.CustomEvent(analyticsEvent.Event.Item1, analytics);
    }
}
