// Stand-in for the AppsFlyer attribution SDK (Unity plugin, static AppsFlyer class).
// loadConversionData answers as the SDK does, by a message to the named GameObject: the success
// method gets the conversion data (JSON) that the environment variable APPSFLYER_CONVERSION_DATA
// holds; without it the error method gets "no conversion data". The answer comes at once, inside
// the call.
using UnityEngine;

public static class AppsFlyer
{
	public const string ConversionDataSetting = "APPSFLYER_CONVERSION_DATA";

	static string devKey;
	static string appID;
	static string customerUserID;

	public static void init(string key)
	{
		devKey = key;
		Debug.Log("AppsFlyer (stand-in): init " + devKey);
	}

	public static void setAppID(string appleAppId)
	{
		appID = appleAppId;
		Debug.Log("AppsFlyer (stand-in): app id " + appID);
	}

	public static void setCustomerUserID(string id)
	{
		customerUserID = id;
		Debug.Log("AppsFlyer (stand-in): customer user id " + customerUserID);
	}

	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		GameObject receiver = GameObject.Find(callbackObject);
		if (receiver == null)
		{
			Debug.Log("AppsFlyer (stand-in): no GameObject named " + callbackObject + " for the conversion data");
			return;
		}

		string data = System.Environment.GetEnvironmentVariable(ConversionDataSetting);
		if (!string.IsNullOrEmpty(data))
			receiver.SendMessage(callbackMethod, data);
		else
			receiver.SendMessage(callbackFailedMethod, "no conversion data");
	}
}
