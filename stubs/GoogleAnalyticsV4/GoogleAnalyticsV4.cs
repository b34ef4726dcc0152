// Stand-in for Google Analytics V4 for Unity (an analytics service, not available here): events are
// written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}
