/*
 * Turns on analytics collection when it wakes and sends named events to Firebase Analytics with at
 * most one parameter; the instance is kept across scene loads and can be reached statically.
 */
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsFirebase : MonoBehaviour
{
    public static AnalyticsFirebase Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        InitializeFirebaseAnalytics();
    }

    public void InitializeFirebaseAnalytics()
    {
        Debug.Log("### FIREBASE ANALYTICS: Enabling data collection.", gameObject);
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public void LogNewEvent(string eventName, Parameter parameter = null)
    {
        Debug.Log("### FIREBASE ANALYTICS: Event logged: " + eventName + " " + parameter);
        // A null parameter logs only the event name.
        if (parameter != null)
        {
            FirebaseAnalytics.LogEvent(eventName, parameter);
        }
        else
        {
            FirebaseAnalytics.LogEvent(eventName);
        }
    }

}
