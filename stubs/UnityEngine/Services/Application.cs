// Stand-in for Unity's Application (and its NetworkReachability and RuntimePlatform enums): the
// running player's facts, OpenURL, and the advertising id request, which gets no id here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        // Stand-in hook (not Unity API): every address OpenURL was given, in order.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            OpenedURLs.Add(url);
        }

        // Settable here (a stand-in hook; read-only in Unity). The device believes it is online;
        // the web stand-in still fails requests unless a test plays the server (WebStandIn.Server).
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // The stand-in's own values for the player build's facts.
        public static string identifier => "com.dalravo.galnelio";
        public static string version => "1.0";
        public static string unityVersion => "stand-in";

        // No advertising id off a phone: answers at once with none and says the request is not supported.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            delegateMethod?.Invoke(string.Empty, false, "not supported");
            return false;
        }
    }
}
