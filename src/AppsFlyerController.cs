/*
 * Starts attribution tracking on Start, then takes conversion data as a JSON string, pulls out the
 * media source and passes it to OnAppsFlyerResponse subscribers, or passes null when there is none
 * or the data is unreadable.
 */
using UnityEngine;

public class AppsFlyerController : MonoBehaviour
{
    public System.Action<string> OnAppsFlyerResponse;

    /// <summary>
    /// Set in Awake to the newest instance and kept across scene loads.
    /// </summary>
    public static AppsFlyerController Instance;

    public string AppsFlyerKey;
    public string iOSAppID;
    public string AndroidAppID;

    private string tempMediaSource;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        InitAppsflyer();
    }

    private void InitAppsflyer()
    {
        print("### APPS FLYER - START");
        AppsFlyer.init(AndroidAppID);
        AppsFlyer.setAppID(AndroidAppID);
        try
        {
            print("#### APPSFLYER: try catch");
            // The callback methods are named here as strings, so they must stay in step with
            // didReceiveConversionData.
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
            AppsFlyer.setCustomerUserID(Zalmera.Utilities.GetUDID);
        }catch(System.Exception e)
        {
            // Failures are only printed, so startup goes on without conversion data.
            print(e);
        }
    }

    public void didReceiveConversionData(string conversionData)
    {        
        print("### APPS FLYER - DID RECEIVE CONVERSION DATA");
        string mediaSource = null;
        try
        {
            ConversionData data = JsonUtility.FromJson<ConversionData>(conversionData);           

            print("### APPS FLYER - CALLBACK DATA: " + conversionData);
            print("### APPS FLYER - MEDIA SOURCE: " + data.media_source);

            // A null media_source throws here and the catch handles it; an empty one also leaves
            // mediaSource null.
            if (data.media_source.Length > 0)
            {
                mediaSource = data.media_source;                
            }
        }
        catch(System.Exception e)
        {
            Debug.Log("### APPS FLYER - CONVERSION ERROR: " + e);            
        }
        // Runs whether or not parsing worked, so listeners hear back once per callback.
        TriggerAppsFlyerResponse(mediaSource);
    }

    public void didReceiveConversionDataWithError(string error)
    {
        TriggerAppsFlyerResponse(null);
    }

    void TriggerAppsFlyerResponse(string mediaSource)
    {              
        if (OnAppsFlyerResponse != null)
        {
            OnAppsFlyerResponse(mediaSource);
        }
    }

    public struct ConversionData
    {
        public string media_source;
    }

}
