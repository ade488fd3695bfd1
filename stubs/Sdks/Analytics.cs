// Stand-in for the analytics SDKs: every event is written to the log, nothing is sent.
using UnityEngine;

namespace Analytics
{
    public class Flurry
    {
        private static Flurry instance;
        public static Flurry Instance { get { return instance ?? (instance = new Flurry()); } }

        public void BeginLogEvent(string eventName) { Debug.Log("Analytics: begin " + eventName); }
        public void EndLogEvent(string eventName) { Debug.Log("Analytics: end " + eventName); }
    }
}

public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager instance;
    public static AnalyticsManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<AnalyticsManager>() ?? new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
            return instance;
        }
    }

    public void pSetEventKeyVal(string key, string value) { Debug.Log("Analytics: " + key + " = " + value); }
    public void pSetEventStr(string eventName) { Debug.Log("Analytics: " + eventName); }
}

// The same analytics under the name the game gives it; one component answers for both.
public class ZaXAPISDXt6285cL4009wZxMhgQ9168bRx : AnalyticsManager
{
    private static ZaXAPISDXt6285cL4009wZxMhgQ9168bRx instance;
    public static new ZaXAPISDXt6285cL4009wZxMhgQ9168bRx Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<ZaXAPISDXt6285cL4009wZxMhgQ9168bRx>() ?? new GameObject("ZaXAPISDXt6285cL4009wZxMhgQ9168bRx").AddComponent<ZaXAPISDXt6285cL4009wZxMhgQ9168bRx>();
            return instance;
        }
    }
}

public class AnalyticsEvents
{
    private static AnalyticsEvents instance;
    public static AnalyticsEvents Instance { get { return instance ?? (instance = new AnalyticsEvents()); } }

    public void pSetEventKeyVal(string key, string value) { Debug.Log("Analytics: " + key + " = " + value); }
}
