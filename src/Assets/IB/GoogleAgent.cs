/*
 * Posts a set of string values as form fields to _formURL. BindDataAndSend pairs each value with
 * the AttributeKeys entry at the same index. SendData encodes the fields and starts a coroutine
 * that waits for the response, logs any error and disposes the request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoogleAgent : MonoBehaviour
{

    private static GoogleAgent _instance;
    public static GoogleAgent Instance { get { return _instance; } }

    [Space(10)]
    public string[] AttributeKeys;

    [Tooltip("Page source in viewform/form action = link")]
    public string _formURL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    void Awake()
    {
        // The last instance to wake wins; Instance is null until one does.
        _instance = this;
    }

    public void BindDataAndSend(string[] values)
    {
        Dictionary<string, string> newData = new Dictionary<string, string>();

        // A length mismatch or an empty array drops the whole batch without logging; duplicate
        // keys make Add throw.
        if (AttributeKeys.Length == values.Length && AttributeKeys.Length > 0 && values.Length > 0)
        {
            for(int i = 0; i < AttributeKeys.Length; i++)
            {
                newData.Add(AttributeKeys[i], values[i]);
            }

            SendData(newData);
        }
    }

    public void SendData(Dictionary<string, string> post)
    {
        try
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }
            byte[] rawData = form.data;
            WWW www = new WWW(_formURL, rawData);

            StartCoroutine(WaitForRequest(www));
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        if (www.error != null)
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
}
