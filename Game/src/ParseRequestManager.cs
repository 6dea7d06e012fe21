using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls the game server's cloud functions.
/// </summary>
public class ParseRequestManager
{
    /// <summary>
    /// Shows loadingText (when not empty) while the call runs, then hands the answer to onSuccess,
    /// or the error to onFailure when the call fails.
    /// </summary>
    public void SendRequest(string cloudFunction, Dictionary<string, object> parameters,
        Action<Dictionary<string, object>> onSuccess, Action<Exception> onFailure, string loadingText)
    {
        if (!string.IsNullOrEmpty(loadingText))
        {
            Debug.Log(loadingText);
        }

        Dictionary<string, object> result;
        try
        {
            result = GameServer.Call(cloudFunction, parameters);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Request " + cloudFunction + " failed: " + e.Message);
            if (onFailure != null)
            {
                onFailure(e);
            }
            return;
        }

        if (onSuccess != null)
        {
            onSuccess(result);
        }
    }
}
