// Stand-in for the store-validation plugin's Manager component (added by Validation): no store
// can vouch for this build, so ValidateApp always refuses by calling back with null.
using System;
using UnityEngine;

public class Manager : MonoBehaviour
{
	public void ValidateApp(Action<string> callback)
	{
		Debug.Log("Store validation (stand-in): not validated");
		if (callback != null)
			callback(null);
	}
}
