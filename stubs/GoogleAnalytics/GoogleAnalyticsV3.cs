// Stand-in for the Google Analytics plugin for Unity (v3): the GoogleAnalyticsV3 component that
// the game loads from a prefab, and the EventHitBuilder for event hits. Nothing is sent anywhere:
// each event hit is recorded in GoogleAnalytics.StandIn.AnalyticsHits, where a test reads it.
using System.Collections.Generic;
using GoogleAnalytics.StandIn;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction)
                                      .SetEventLabel(eventLabel).SetEventValue(value));
    }

    public void LogEvent(EventHitBuilder builder)
    {
        AnalyticsHits.Events.Add(new AnalyticsEvent(builder.category, builder.action, builder.label, builder.value,
                                                    new Dictionary<int, string>(builder.dimensions)));
    }
}

public class EventHitBuilder
{
    internal string category, action, label;
    internal long value;
    internal readonly Dictionary<int, string> dimensions = new Dictionary<int, string>();

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
    public EventHitBuilder SetCustomDimension(int index, string dimension) { dimensions[index] = dimension; return this; }
}

namespace GoogleAnalytics.StandIn
{
    /// <summary>One recorded event hit.</summary>
    public class AnalyticsEvent
    {
        internal AnalyticsEvent(string category, string action, string label, long value, Dictionary<int, string> dimensions)
        {
            Category = category; Action = action; Label = label; Value = value; CustomDimensions = dimensions;
        }

        public string Category { get; private set; }
        public string Action { get; private set; }
        public string Label { get; private set; }
        public long Value { get; private set; }
        public IDictionary<int, string> CustomDimensions { get; private set; }

        public override string ToString() { return Category + "/" + Action + "/" + Label + "/" + Value; }
    }

    /// <summary>The analytics server's side, for tests.</summary>
    public static class AnalyticsHits
    {
        /// <summary>Every event hit the game logged, in order.</summary>
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public static void Reset() { Events.Clear(); }
    }
}
