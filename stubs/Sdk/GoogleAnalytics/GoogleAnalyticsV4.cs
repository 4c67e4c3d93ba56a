// Stand-in for the Google Analytics Plugin for Unity (GoogleAnalyticsV4, global namespace; the plugin is not here): accepts the calls and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    private static GoogleAnalyticsV4 instance;

    /// <summary>The one in the scene, else one on a GameObject of its own made on first use.</summary>
    public static GoogleAnalyticsV4 getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<GoogleAnalyticsV4>();
        }
        if (instance == null)
        {
            var holder = new GameObject("GoogleAnalyticsV4");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<GoogleAnalyticsV4>();
        }
        return instance;
    }

    public void LogScreen(string title)
    {
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
    }
}
