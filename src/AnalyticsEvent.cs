/*
 * Describes one analytics event as a fixed name-and-code pair plus a dictionary of extra values,
 * and provides a fluent builder to fill that dictionary. The static pairs serve both as event
 * kinds passed to the constructor and as keys for the attached values, for example a LevelInfo
 * entry on an EnteredLevelEvent. Callers create a Builder with an event kind, chain AddInfo calls,
 * then call Build and hand the result to an analytics provider.
 */
using System.Collections.Generic;
using UniRx;

public class AnalyticsEvent {
    /// <summary>
    /// Each pair couples a readable label with a numeric code; these shared static instances are
    /// the values to pass in, so one object serves as event kind and as dictionary key.
    /// </summary>
    public static readonly Tuple<string, int> EnterAppEvent = new Tuple<string, int> ("Enter app", 0);
    public static readonly Tuple<string, int> LeaveAppEvent = new Tuple<string, int> ("Leave app", 1);
    public static readonly Tuple<string, int> EnteredLevelEvent = new Tuple<string, int> ("Entered level", 2);
    public static readonly Tuple<string, int> LevelInfo = new Tuple<string, int> ("Level info", 3);
    public static readonly Tuple<string, int> BackToArchipelagoEvent = new Tuple<string, int> ("Back to archipelago", 4);
    public static readonly Tuple<string, int> EnterBuilderEvent = new Tuple<string, int> ("Enter builder", 5);
    public static readonly Tuple<string, int> ExecutedCommandLineEvent = new Tuple<string, int> ("Executed command line", 8);
    public static readonly Tuple<string, int> LevelWonEvent = new Tuple<string, int> ("Level won", 10);
    public static readonly Tuple<string, int> LevelLostEvent = new Tuple<string, int> ("Level lost", 11);
    public static readonly Tuple<string, int> BlockAttachedEvent = new Tuple<string, int> ("Block attached", 12);
    public static readonly Tuple<string, int> BlockDetachedEvent = new Tuple<string, int> ("Block detached", 13);
    public static readonly Tuple<string, int> BlockReorderedEvent = new Tuple<string, int> ("Block reordered", 14);
    public static readonly Tuple<string, int> BlockInfo = new Tuple<string, int> ("Block info", 15);
    public static readonly Tuple<string, int> SocketInfo = new Tuple<string, int> ("Socket info", 16);
    public static readonly Tuple<string, int> BuilderEditLevelEvent = new Tuple<string, int> ("Edit custom level", 17);
    public static readonly Tuple<string, int> BuilderPlayLevelEvent = new Tuple<string, int> ("Play custom level", 18);
    public static readonly Tuple<string, int> CharacterChangedEvent = new Tuple<string, int> ("Changed character", 20);
    public static readonly Tuple<string, int> CharacterInfo = new Tuple<string, int> ("Character info", 21);
    public static readonly Tuple<string, int> EnterBoatEvent = new Tuple<string, int> ("Enter boat", 23);
    public static readonly Tuple<string, int> LeaveBoatEvent = new Tuple<string, int> ("Leave boat", 24);
    public static readonly Tuple<string, int> WatchTvEvent = new Tuple<string, int> ("Watch TV", 25);
    public static readonly Tuple<string, int> LeaveTvEvent = new Tuple<string, int> ("Leave TV", 26);
    public static readonly Tuple<string, int> VideoChangedEvent = new Tuple<string, int> ("TV video changed", 27);
    public static readonly Tuple<string, int> EnterFridgeEvent = new Tuple<string, int> ("Enter fridge", 28);
    public static readonly Tuple<string, int> LeaveFridgeEvent = new Tuple<string, int> ("Exit fridge", 29);
    public static readonly Tuple<string, int> VideoInfo = new Tuple<string, int> ("Video info", 30);
    public static readonly Tuple<string, int> BuilderInfo = new Tuple<string, int> ("Builder info", 31);

    /// <summary>
    /// Extra values attached to the event, keyed by one of the static pairs; the dictionary is
    /// public and mutable, so it can also be filled without the builder.
    /// </summary>
    public Dictionary<Tuple<string, int>, object> Info = new Dictionary<Tuple<string, int>, object> ();

    public AnalyticsEvent (Tuple<string, int> analyticEvent) {
        Event = analyticEvent;
    }

    public Tuple<string, int> Event { get; private set; }

    public override string ToString () {
        return $"AnalyticEvent sent: [{Event}, {Info}]";
    }

    /// <summary>
    /// Creates its event up front, and every AddInfo call writes into that one instance.
    /// </summary>
    public class Builder {
        private readonly AnalyticsEvent _analyticsEvent;

        public Builder (Tuple<string, int> analyticEvent) {
            _analyticsEvent = new AnalyticsEvent (analyticEvent);
        }

        /// <summary>
        /// Dictionary.Add throws an ArgumentException when an equal key is added twice, so each
        /// info key can be attached at most once per event.
        /// </summary>
        public AnalyticsEvent.Builder AddInfo (Tuple<string, int> analyticInfo, object value) {
            _analyticsEvent.Info.Add (analyticInfo, value);
            return this;
        }

        /// <summary>
        /// Returns the builder's own instance rather than a copy, so AddInfo calls made after Build
        /// still change the returned event.
        /// </summary>
        public AnalyticsEvent Build () {
            return _analyticsEvent;
        }
    }
}
