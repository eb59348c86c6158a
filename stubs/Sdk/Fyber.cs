// Stand-in for the Fyber ads SDK (FyberPlugin), only the members the game's scripts call
// (AdManager, StartStronger, TrySkinPopup). The ad service itself is not rebuilt: no ad is ever
// fetched or shown. A request answers at once: "not available" unless a test's own call has
// filled that format (FyberStandIn.Fill); a started ad reports started then finished at once.
// The stand-in hooks and records are in FyberStandIn.cs.
using System;

namespace FyberPlugin
{
    public enum AdFormat
    {
        INTERSTITIAL,
        REWARDED_VIDEO,
        BANNER
    }

    public enum AdStatus
    {
        OK
    }

    public class RequestError
    {
    }

    public interface RequestCallback
    {
        void OnAdAvailable(Ad ad);

        void OnAdNotAvailable(AdFormat adFormat);

        void OnRequestError(RequestError error);
    }

    public interface AdCallback
    {
        void OnAdStarted(Ad ad);

        void OnAdFinished(AdResult result);
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; private set; }
        public AdStatus Status { get; private set; }
        public string Message { get; private set; }

        internal AdResult(AdFormat adFormat, AdStatus status, string message)
        {
            AdFormat = adFormat;
            Status = status;
            Message = message;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", AdFormat, Status, Message);
        }
    }

    public class Ad
    {
        protected AdCallback callback;

        public AdFormat AdFormat { get; private set; }

        internal Ad(AdFormat adFormat)
        {
            AdFormat = adFormat;
        }

        public Ad WithCallback(AdCallback callback)
        {
            this.callback = callback;
            return this;
        }

        // Plays the ad at once: OnAdStarted, then OnAdFinished with status OK and the message
        // "CLOSE", or for a rewarded video the end FyberStandIn.RewardedVideoEnds configured.
        public virtual void Start()
        {
            FyberStandIn.RecordStart(AdFormat);
            string message = AdFormat == AdFormat.REWARDED_VIDEO ? FyberStandIn.RewardedVideoEnd : "CLOSE";
            AdResult result = new AdResult(AdFormat, AdStatus.OK, message);
            FyberStandIn.RecordResult(result);
            if (callback != null)
            {
                callback.OnAdStarted(this);
                callback.OnAdFinished(result);
            }
        }
    }

    public class BannerAd : Ad
    {
        internal BannerAd() : base(AdFormat.BANNER)
        {
        }

        public BannerAd DisplayAtTop()
        {
            FyberStandIn.Log("banner placed at the top");
            return this;
        }

        // Starting a banner puts it on screen; Show/Hide change that afterwards.
        public override void Start()
        {
            FyberStandIn.RecordStart(AdFormat.BANNER);
            FyberStandIn.SetBannerShowing(true);
        }

        public void Show()
        {
            FyberStandIn.SetBannerShowing(true);
        }

        public void Hide()
        {
            FyberStandIn.SetBannerShowing(false);
        }

        public void Destroy()
        {
            FyberStandIn.RecordBannerDestroyed();
        }
    }

    public class Requester<TRequester> where TRequester : Requester<TRequester>
    {
        private readonly AdFormat adFormat;
        private RequestCallback callback;

        internal Requester(AdFormat adFormat)
        {
            this.adFormat = adFormat;
        }

        public TRequester WithCallback(RequestCallback callback)
        {
            this.callback = callback;
            return (TRequester)this;
        }

        // Answers at once: OnAdAvailable with a new ad when a test filled the format, otherwise
        // OnAdNotAvailable.
        public void Request()
        {
            Ad ad = FyberStandIn.Answer(adFormat);
            if (callback == null)
            {
                return;
            }
            if (ad != null)
            {
                callback.OnAdAvailable(ad);
            }
            else
            {
                callback.OnAdNotAvailable(adFormat);
            }
        }
    }

    public class InterstitialRequester : Requester<InterstitialRequester>
    {
        private InterstitialRequester() : base(AdFormat.INTERSTITIAL)
        {
        }

        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }
    }

    public class RewardedVideoRequester : Requester<RewardedVideoRequester>
    {
        private RewardedVideoRequester() : base(AdFormat.REWARDED_VIDEO)
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }
    }

    public class BannerRequester : Requester<BannerRequester>
    {
        private BannerRequester() : base(AdFormat.BANNER)
        {
        }

        public static BannerRequester Create()
        {
            return new BannerRequester();
        }
    }

    public class Fyber
    {
        public string AppId { get; private set; }

        private Fyber(string appId)
        {
            AppId = appId;
        }

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public Settings Start()
        {
            FyberStandIn.RecordSdkStart(AppId);
            return new Settings();
        }
    }

    public class Settings
    {
        public Settings NotifyUserOnReward(bool notify)
        {
            return this;
        }

        public Settings NotifyUserOnCompletion(bool notify)
        {
            return this;
        }
    }

    public static class FyberLogger
    {
        public static void EnableLogging(bool enable)
        {
        }
    }

    public static class FyberCallback
    {
        // The SDK raises it on a native error; the stand-in has no native side and never does.
#pragma warning disable 0067
        public static event Action<string> NativeError;
#pragma warning restore 0067
    }
}
