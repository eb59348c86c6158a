// Stand-in hooks for the Fyber ads SDK stand-in (Fyber.cs). Not part of Fyber: the ad service is
// not rebuilt, so a test's own call decides what the "service" answers, and the records let it see
// what the game asked for.
using System;
using System.Collections.Generic;

namespace FyberPlugin
{
    public static class FyberStandIn
    {
        public const string DefaultRewardedVideoEnd = "CLOSE_ABORTED";

        private static readonly HashSet<AdFormat> filled = new HashSet<AdFormat>();
        private static readonly Dictionary<AdFormat, int> requests = new Dictionary<AdFormat, int>();
        private static readonly Dictionary<AdFormat, int> starts = new Dictionary<AdFormat, int>();

        // Records: what the game did through the SDK.
        public static bool SdkStarted { get; private set; }
        public static bool BannerShowing { get; private set; }

        // How a started rewarded video ends (the AdResult's Message): "CLOSE_ABORTED" unless a test says otherwise.
        public static string RewardedVideoEnd { get; private set; } = DefaultRewardedVideoEnd;

        // Hook: from now on requests of this format answer OnAdAvailable with a new ad.
        public static void Fill(AdFormat format)
        {
            filled.Add(format);
            Log("test fills " + format);
        }

        // Hook: from now on requests of this format answer OnAdNotAvailable again (the default).
        public static void NoFill(AdFormat format)
        {
            filled.Remove(format);
            Log("test stops filling " + format);
        }

        // Hook: the Message a started rewarded video ends with, e.g. "CLOSE_FINISHED".
        public static void RewardedVideoEnds(string message)
        {
            RewardedVideoEnd = message;
            Log("rewarded videos will end with " + message);
        }

        // Hook: back to no fill, aborted rewarded videos and empty records.
        public static void Reset()
        {
            filled.Clear();
            requests.Clear();
            starts.Clear();
            RewardedVideoEnd = DefaultRewardedVideoEnd;
            SdkStarted = false;
            BannerShowing = false;
        }

        public static int RequestCount(AdFormat format)
        {
            int count;
            return requests.TryGetValue(format, out count) ? count : 0;
        }

        public static int StartCount(AdFormat format)
        {
            int count;
            return starts.TryGetValue(format, out count) ? count : 0;
        }

        internal static Ad Answer(AdFormat format)
        {
            requests[format] = RequestCount(format) + 1;
            if (!filled.Contains(format))
            {
                Log("request " + format + ": not available");
                return null;
            }
            Log("request " + format + ": available");
            return format == AdFormat.BANNER ? new BannerAd() : new Ad(format);
        }

        internal static void RecordStart(AdFormat format)
        {
            starts[format] = StartCount(format) + 1;
            Log("ad started: " + format);
        }

        internal static void RecordResult(AdResult result)
        {
            Log("ad finished: " + result);
        }

        internal static void RecordSdkStart(string appId)
        {
            SdkStarted = true;
            Log("started with app id " + appId);
        }

        internal static void SetBannerShowing(bool showing)
        {
            BannerShowing = showing;
            Log(showing ? "banner shown" : "banner hidden");
        }

        internal static void RecordBannerDestroyed()
        {
            BannerShowing = false;
            Log("banner destroyed");
        }

        internal static void Log(string message)
        {
            Console.WriteLine("[Fyber stand-in] " + message);
        }
    }
}
