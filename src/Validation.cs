/*
 * Adds a helper component at startup, hands it a callback, and turns the text it reports into one
 * of four store labels, which are logged and forwarded to whoever subscribed to
 * OnValidationResponse.
 */
using System;
using UnityEngine;

public class Validation : MonoBehaviour
{
    public static Validation Instance;

    private Manager m_manager;

    public Action<string> OnValidationResponse;

    private void Awake()
    {
        Instance = this;
        // Keeps this object alive through scene changes while it waits for the result.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    private void Start()
    {
        InitValidation();
    }

    private void InitValidation()
    {
        Debug.Log("### VALIDATION - START");

        m_manager = gameObject.AddComponent<Manager>();

        //add callback to validation
        Action<string> resultCallback = ValidateCallback;
        m_manager.ValidateApp(resultCallback);
    }


    private void ValidateCallback(string result)
    {
        if (result == null)
        {
            // A null result becomes "fail", which matches none of the checks below and so ends as
            // "not_recognized".
            result = "fail";
        }

        string resultString = null;
        // The checks run in this order, and the first substring match wins.
        if (result.Contains("valid"))
        {
            resultString = "appstore";
        }
        else if (result.Contains("android"))
        {
            resultString = "google";
        }
        else if (result.Contains("amazon"))
        {
            resultString = "amazon";
        }
        else
        {
            resultString = "not_recognized";
        }

        print("### VALIDATION - CALLBACK SOURCE STORE: " + resultString);

        if (OnValidationResponse != null)
        {
            OnValidationResponse(resultString);
        }
    }

}
