/*
 * Runs HTTP GET requests as coroutines on this MonoBehaviour and passes the response body text to
 * the caller's callback. On any non-success result the error is only logged and the callback is
 * never invoked, so callers get no signal of failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HttpManager : MonoBehaviour
{
    public void SendMsg(string url,Action<string> callBack)
    {
        StartCoroutine(SendHTTPRequest(url, callBack));
    }
    public IEnumerator SendHTTPRequest(string url, Action<string> callBack)
    {
        using UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Error sending request: " + request.error);
        }
        else
        {
            Debug.Log("Response: " +  request.downloadHandler.text);
            callBack?.Invoke(request.downloadHandler.text);
        }
    }
}
