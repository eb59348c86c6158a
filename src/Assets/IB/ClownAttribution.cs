/*
 * Records the device's advertising ID and unique identifier. When onInstallHandler receives a
 * referrer string, it splits that string into key-value pairs, sends selected values through
 * GoogleAgent.Instance and reports an attribution event to AnalyticManager. The inspector flags
 * and ExtractFromReferrer fix the values sent and their order: advertising ID, device ID, each
 * extracted key, then the raw referrer. The advertising ID arrives by callback, so it is sent as
 * an empty string if the referrer is handled first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ClownAttribution : MonoBehaviour
{
    [Space(10)]
    public string[] ExtractFromReferrer;

    [Space(10)]
    [Space(5)]
    [Header("Store Data")]
    public bool UDID;
    public bool AdvertisingID;
    public bool Referrer;

    string _advertisingID = string.Empty;
    string _udid = string.Empty;
    string ReferrerLink = string.Empty;

    Dictionary<string, string> ReferrerMap = new Dictionary<string, string>();

    // Use this for initialization
    void Awake() // onInstallHandler fonksiyonlari icin 
    {
        Application.RequestAdvertisingIdentifierAsync(HandleAdvertisingIdentifierCallback);
    }

    // Use this for initialization
    void Start()
    {
        _udid = SystemInfo.deviceUniqueIdentifier;

        try
        {
            // Constructing the Java class and calling hashCode fails off Android, and the catch
            // only logs that failure.
            AndroidJavaObject myClass = new AndroidJavaObject("com.clown.clownreceiver.clownreceiver.ClownReferrerCatcher");
            int hashCode = myClass.Call<int>("hashCode");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public void onInstallHandler(string message)
    {
        try
        {
            ReferrerLink = message;

            // The map must be rebuilt before CollectAndSend and getString read it; an empty
            // message keeps the previous map.
            ReferrerLinkParser();

            CollectAndSend();

            AnalyticManager.SendAttributionEvent("Attribution", getString("utm_source"), getString("utm_medium"), getString("utm_campaign"));
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }


    //utm_source=google-play&utm_medium=organic
    //utm_source%3Dgoogle-play%26utm_medium%3Dorganic 
    void ReferrerLinkParser()
    {
        if (!ReferrerLink.Equals(string.Empty))
        {
            ReferrerMap = new Dictionary<string, string>();

            string[] words = new string[0];

            // Both encoded separators must appear to take this path, so
            // "utm_source%3Dgoogle-play%26utm_medium%3Dorganic" splits on "%26" into two words.
            // Spaces also separate words, and empty pieces are dropped below.
            if (ReferrerLink.Contains("%3D") && ReferrerLink.Contains("%26"))
            {
                words = ReferrerLink.Split(new[] { "%26", " " }, StringSplitOptions.None);
            }
            else
            {
                words = ReferrerLink.Split(new[] { "&", " " }, StringSplitOptions.None);
            }

            words = words.Where(x => x != string.Empty).ToArray();

            for (int i = 0; i < words.Length; i++)
            {
                // Splits at the first "%3D" or "=" only, so "a=b=c" maps a to "b=c". A word
                // without either maps to an empty value, and a repeated key keeps its last value.
                string[] pair = words[i].Split(new[] { "%3D", "=" }, 2, StringSplitOptions.None);
                ReferrerMap[pair[0]] = pair.Length > 1 ? pair[1] : string.Empty;
            }
        }
    }

    public string getString(string Key)
    {
        try
        {
            // The indexer throws for an absent key, and the catch turns that into the same
            // "clown_null" as an empty value.
            if (!string.IsNullOrEmpty(ReferrerMap[Key]))
            {
                return ReferrerMap[Key];
            }
            else
            {
                return "clown_null";
            }
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("Key({0}) not found! Error: {1}", Key, ex.Message));
            return "clown_null";
        }
    }

    /// <summary>
    /// Stores the advertising identifier reported by the device, or "clown_null" if none was returned.
    /// </summary>
    void HandleAdvertisingIdentifierCallback(string advertisingID, bool trackingEnabled, string errorMsg)
    {
        if (!string.IsNullOrEmpty(advertisingID))
        {
            _advertisingID = advertisingID;
        }
        else
        {
            _advertisingID = "clown_null";
        }
    }

    void CollectAndSend()
    {
        List<string> dataToSend = new List<string>();
        if (AdvertisingID)
        {
            dataToSend.Add(_advertisingID);
        }
        if (UDID)
        {
            dataToSend.Add(_udid);
        }
        for (int i = 0; i < ExtractFromReferrer.Length; i++)
        {
            dataToSend.Add(getString(ExtractFromReferrer[i]));
        }
        if (Referrer)
        {
            dataToSend.Add(ReferrerLink);
        }

        // GoogleAgent pairs values with its AttributeKeys by position, so this array's length and
        // order must match them or nothing is sent.
        GoogleAgent.Instance.BindDataAndSend(dataToSend.ToArray());
    }
}
