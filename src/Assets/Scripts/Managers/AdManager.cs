/*
 * Keeps one interstitial, one rewarded video and one banner loaded through the FyberPlugin SDK and
 * reports their outcomes to other code through static events. Each format has a request-callback
 * object that holds the currently loaded ad and reports FILLED, NO_FILL or ERROR to a handler
 * here. The handler stores that result, and the retry coroutines wait on it with WaitUntil. The
 * retry coroutines request with growing delays until an ad fills, and a realtime timeout then
 * starts a fresh fetch. Game start and end events decide when rewarded requests run, and a
 * session-count change calls Restart, which resets all of this state.
 */
using System.Collections;
using UnityEngine;

public class AdManager : MonoBehaviour {

	/// <summary>
	/// Singleton reference: the first AdManager to run Awake keeps it, and any later copy destroys
	/// itself.
	/// </summary>
	private static AdManager instance;

	[SerializeField]
	private float interstitialWaitTime;
	[SerializeField]
	private float interstitialMinPlayTime;
	[SerializeField]
	private float[] interstitialAdWaitIntervals;
	[SerializeField]
	private float[] rewardedAdWaitIntervals;
	[SerializeField]
	private int[] rewardedAdShowGaps;
	/// <summary>
	/// Start of the interstitial wait window; it is reset by Restart and 30 seconds after each
	/// interstitial is shown.
	/// </summary>
	private float interstitialCountDownStart;
	[SerializeField]
	private float showBannerWaitTime;
	private bool isShowingBanner = false;

	/// <summary>
	/// Set when a rewarded ad is shown, so the later result event can report which entry point
	/// started it.
	/// </summary>
	private RewardedAdFrom rewardedAdFrom;

	public delegate void InterstitialAdResultAction(FyberPlugin.AdStatus status);
	public static event InterstitialAdResultAction OnInterstitialAdResult;
	/// <summary>
	/// Raised with the stored entry point, the SDK status and the close result parsed from the SDK
	/// message.
	/// </summary>
	public delegate void RewardedAdResultAction(RewardedAdFrom from, FyberPlugin.AdStatus status, RewardedVideoResult result);
	public static event RewardedAdResultAction OnRewardedAdResult;
	public delegate void RewardedAdRemoveAction();
	public static event RewardedAdRemoveAction OnRewardedAdRemoved;
	public delegate void BannerAction();
	public static event BannerAction OnBannerShow;

	public static AdManager Instance {
		get {
			return instance;
		}
	}

	public float InterstitialWaitTime
	{
		get
		{
			return interstitialWaitTime;
		}
	}
	public float InterstitialMinPlayTime
	{
		get
		{
			return interstitialMinPlayTime;
		}
	}

	public bool IsShowingBanner
	{
		get
		{
			return isShowingBanner;
		}
	}

	private const string SECURITY_TOKEN = "YOUR_SECURITY_TOKEN";
	private const string APP_ID = "YOUR_APP_ID";

	/// <summary>
	/// These names are joined with a result in analytic ids, for example "AD_INT_REQ_FILLED" or
	/// "AD_REW_SHOW_CLOSE_ABORTED".
	/// </summary>
	private enum AdAnalyticEvents
	{
		AD_INT_REQ,
		AD_INT_SHOW,
		AD_INT_TIMEOUT,
		AD_REW_REQ,
		AD_REW_SHOW,
		AD_REW_TIMEOUT,
		AD_BANNER_REQ,
		AD_BANNER_SHOW,
	}

	public enum RewardedAdFrom
	{
		None,
		BigButton,
		Revive,
		OpenSkin,
		TrySkin,
	}

	private enum AdRequestResult
	{
		NONE,
		NO_FILL,
		FILLED,
		ERROR,
	}

	/// <summary>
	/// RewardedVideoAdCallback compares the SDK message text to these names, so renaming a member
	/// changes which messages it matches.
	/// </summary>
	public enum RewardedVideoResult
	{
		NONE,
		CLOSE_FINISHED,
		CLOSE_ABORTED,
		ERROR,
	}

	/// <summary>
	/// Realtime seconds a filled ad may sit unshown before the timeout coroutines act on it.
	/// </summary>
	private float INT_AD_TIMEOUT_SEC = 240f;
	private float REW_AD_TIMEOUT_SEC = 255f;

	/// <summary>
	/// Holds the loaded interstitial. Available and not-available reports for other formats are
	/// ignored, but any request error is passed on as ERROR.
	/// </summary>
	private class InterstitialAdRequestCallback : FyberPlugin.RequestCallback {
		public FyberPlugin.Ad interstitialAd;
		private System.Action<AdManager.AdRequestResult> callback;

		public InterstitialAdRequestCallback(System.Action<AdManager.AdRequestResult> callback) {
			this.callback = callback;
		}

		public void OnAdAvailable(FyberPlugin.Ad ad) {
			if (ad.AdFormat == FyberPlugin.AdFormat.INTERSTITIAL) {
				interstitialAd = ad;
				SendCallback(AdManager.AdRequestResult.FILLED);
			}
		}

		public void OnAdNotAvailable(FyberPlugin.AdFormat adFormat) {
			if (adFormat == FyberPlugin.AdFormat.INTERSTITIAL) {
				interstitialAd = null;
				SendCallback(AdManager.AdRequestResult.NO_FILL);
			}
		}

		public void OnRequestError(FyberPlugin.RequestError error) {
			SendCallback(AdManager.AdRequestResult.ERROR);
		}

		private void SendCallback(AdManager.AdRequestResult result) {
			if (callback != null) {
				callback(result);
			}
		}
	}
	
	/// <summary>
	/// Forwards the close status of a shown interstitial; finish reports for other formats are
	/// dropped.
	/// </summary>
	private class InterstitialAdCallback : FyberPlugin.AdCallback {
		private System.Action<FyberPlugin.AdStatus> callback;

		public InterstitialAdCallback(System.Action<FyberPlugin.AdStatus> callback) {
			this.callback = callback;
		}

		public void OnAdStarted(FyberPlugin.Ad ad) {
			if (ad.AdFormat == FyberPlugin.AdFormat.INTERSTITIAL) {
			}
		}

		public void OnAdFinished(FyberPlugin.AdResult result) {
			if (result.AdFormat == FyberPlugin.AdFormat.INTERSTITIAL){
				SendCallback(result.Status);
			}
		}
		
		private void SendCallback(FyberPlugin.AdStatus status) {
			if (callback != null) {
				callback(status);
			}
		}
	}

	private class RewardedVideoAdRequestCallback : FyberPlugin.RequestCallback {
		public FyberPlugin.Ad rewardedVideoAd;
		private System.Action<AdManager.AdRequestResult> callback;

		public RewardedVideoAdRequestCallback(System.Action<AdManager.AdRequestResult> callback) {
			this.callback = callback;
		}

		public void OnAdAvailable(FyberPlugin.Ad ad) {
			if (ad.AdFormat == FyberPlugin.AdFormat.REWARDED_VIDEO) {
				rewardedVideoAd = ad;
				SendCallback(AdManager.AdRequestResult.FILLED);
			}
		}

		public void OnAdNotAvailable(FyberPlugin.AdFormat adFormat) {
			if (adFormat == FyberPlugin.AdFormat.REWARDED_VIDEO) {
				rewardedVideoAd = null;
				SendCallback(AdManager.AdRequestResult.NO_FILL);
			}
		}

		public void OnRequestError(FyberPlugin.RequestError error) {
			SendCallback(AdManager.AdRequestResult.ERROR);
		}

		private void SendCallback(AdManager.AdRequestResult result) {
			if (callback != null) {
				callback(result);
			}
		}
	}
	
	private class RewardedVideoAdCallback : FyberPlugin.AdCallback {
		private System.Action<FyberPlugin.AdStatus, AdManager.RewardedVideoResult> callback;

		public RewardedVideoAdCallback(System.Action<FyberPlugin.AdStatus, AdManager.RewardedVideoResult> callback) {
			this.callback = callback;
		}

		public void OnAdStarted(FyberPlugin.Ad ad) {
			if (ad.AdFormat == FyberPlugin.AdFormat.REWARDED_VIDEO) {
			}
		}

		/// <summary>
		/// An OK status is mapped by matching the message text to a RewardedVideoResult name, and
		/// unmatched text gives NONE. Any other status gives ERROR.
		/// </summary>
		public void OnAdFinished(FyberPlugin.AdResult result) {
			if (result.AdFormat == FyberPlugin.AdFormat.REWARDED_VIDEO) {
				if (result.Status == FyberPlugin.AdStatus.OK) {
					if (result.Message.Equals(AdManager.RewardedVideoResult.CLOSE_FINISHED.ToString())) {
						SendCallback(result.Status, AdManager.RewardedVideoResult.CLOSE_FINISHED);
					} else if (result.Message.Equals(AdManager.RewardedVideoResult.CLOSE_ABORTED.ToString())) {
						SendCallback(result.Status, AdManager.RewardedVideoResult.CLOSE_ABORTED);
					} else if (result.Message.Equals(AdManager.RewardedVideoResult.ERROR.ToString())) {
						SendCallback(result.Status, AdManager.RewardedVideoResult.ERROR);
					} else {
						SendCallback(result.Status, AdManager.RewardedVideoResult.NONE);
					}
				} else {
					SendCallback(result.Status, AdManager.RewardedVideoResult.ERROR);
				}
			}
		}

		private void SendCallback(FyberPlugin.AdStatus status, AdManager.RewardedVideoResult result) {
			if (callback != null) {
				callback(status, result);
			}
		}
	}

	/// <summary>
	/// canShow records the latest show or hide request, so a banner that loads after HideBannerAd
	/// stays hidden.
	/// </summary>
	private class BannerAdRequestCallback : FyberPlugin.RequestCallback {
		public FyberPlugin.BannerAd bannerAd;
		private System.Action<AdManager.AdRequestResult> callback;
		public bool canShow = true;

		public BannerAdRequestCallback(System.Action<AdManager.AdRequestResult> callback) {
			this.callback = callback;
		}

		public void OnAdAvailable(FyberPlugin.Ad ad) {
			// The held banner is destroyed before the format check, so a new ad report always
			// releases the previous banner.
			Destroy();

			if (ad.AdFormat == FyberPlugin.AdFormat.BANNER) {
				bannerAd = ad as FyberPlugin.BannerAd;
				callback(AdManager.AdRequestResult.FILLED);
			}
		}

		public void OnAdNotAvailable(FyberPlugin.AdFormat adFormat) {
			if (adFormat == FyberPlugin.AdFormat.BANNER) {
				Destroy();
				callback(AdManager.AdRequestResult.NO_FILL);
			}
		}

		public void OnRequestError(FyberPlugin.RequestError error) {
			callback(AdManager.AdRequestResult.ERROR);
		}

		private void Destroy(){
			if (bannerAd != null) {
				bannerAd.Destroy();
				bannerAd = null;
			}
		}
	}
	

	/// <summary>
	/// Starts the SDK with its own reward and completion notifications off. It creates the callback
	/// objects once, and every later request reuses them, so the loaded ads live in those objects.
	/// No requests start here; Restart starts them.
	/// </summary>
	private void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
			// Destroy takes effect only at the end of the frame, so the duplicate is also disabled
			// and returns before it starts the SDK or builds callbacks.
			enabled = false;
			return;
		}
		FyberPlugin.Fyber.With(APP_ID).WithSecurityToken(SECURITY_TOKEN).Start().NotifyUserOnReward (false).NotifyUserOnCompletion (false);
		FyberPlugin.FyberLogger.EnableLogging (false);

		interstitialRequesting = false;
		interstitialAdRequestCallback = new InterstitialAdRequestCallback(HandleInterstitialRequestResult);
		interstitialAdCallback = new InterstitialAdCallback(HandleInterstitialAdResultCallback);

		rewardedAdRequesting = false;
		rewardedAdRequestCallback = new RewardedVideoAdRequestCallback (HandleRewardedRequestResult);
		rewardedAdCallback = new RewardedVideoAdCallback(HandleRewardedAdResultCallback);

		bannerAdRequestCallback = new BannerAdRequestCallback(HandleBannerRequestResult);
	}

	/// <summary>
	/// Subscribes to static events, and OnDisable removes the same handlers so a disabled or
	/// destroyed instance is not called.
	/// </summary>
	private void OnEnable () {
		FyberPlugin.FyberCallback.NativeError += HandleNativeExceptionReceivedFromSDK;
		GameManager.OnGameStart += GameManager_OnGameStart;
		GameManager.OnGameEnd += GameManager_OnGameEnd;
		Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
	}

	private void OnDisable () {
		FyberPlugin.FyberCallback.NativeError -= HandleNativeExceptionReceivedFromSDK;
		GameManager.OnGameStart -= GameManager_OnGameStart;
		GameManager.OnGameEnd -= GameManager_OnGameEnd;
		Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
	}

	private void Utils_OnSessionCountChanged()
	{
		Restart();
	}

	/// <summary>
	/// Stops every coroutine, including pending timeouts, request loops and the banner wait. It
	/// clears request state and held ads, then starts a new interstitial loop and the delayed
	/// banner. Because StopAllCoroutines already ended them, the coroutine handles are only set to
	/// null.
	/// </summary>
	private void Restart()
	{
		StopAllCoroutines();

		countDownForIncentivizedAd = 0;
		watchAdClickCount = 0;

		waitUntilRewardedAdTimeOut = null;
		requestRewardedAdRoutine = null;
		rewardedAdRequesting = false;
		rewardedAdRequestResult = AdRequestResult.NONE;
		RemoveRewardedAd ();

		waitUntilInterstitialAdTimeOut = null;
		requestInterstitialAdRoutine = null;
		interstitialRequesting = false;
		interstitialAdRequestResult = AdRequestResult.NONE;
		interstitialAdRequestCallback.interstitialAd = null;
		interstitialCountDownStart = Time.unscaledTime;
		requestInterstitialAdRoutine = StartCoroutine (RequestInterstitialAdRoutine ());
		waitForBannerRoutine = StartCoroutine (WaitForShowingBanner ());

		// With watchAdClickCount reset to 0, this takes rewardedAdShowGaps[0] and moves the index
		// to 1. For example, gaps {3,5} require three game starts before the first offer, and 5
		// after each BigButton view.
		countDownForIncentivizedAd = watchAdClickCount < rewardedAdShowGaps.Length ? rewardedAdShowGaps [watchAdClickCount] : rewardedAdShowGaps [rewardedAdShowGaps.Length - 1];
		watchAdClickCount ++;
	}

	private void HandleNativeExceptionReceivedFromSDK(string message) {
		Debug.Log ("native exception : " + message);
	}

	/// <summary>
	/// Counts down one game start. When the count reaches 0 and no rewarded ad is loaded or being
	/// requested, a new request loop starts. For example, a count of 1 becomes 0 here and the
	/// request begins on this start.
	/// </summary>
	private void GameManager_OnGameStart()
	{
		if (countDownForIncentivizedAd > 0) {
			countDownForIncentivizedAd--;
		}
		if (countDownForIncentivizedAd == 0) {
			if (!rewardedAdRequesting && rewardedAdRequestCallback.rewardedVideoAd == null) {
				requestRewardedAdRoutine = StartCoroutine (RequestRewardedAdRoutine ());
			}
		}

		gamePlaying = true;
	}

	/// <summary>
	/// Stopping the loop partway leaves rewardedAdRequesting set, so it is cleared here to let the
	/// next game start begin a new loop. An ad that has already loaded, and its timeout, are kept.
	/// </summary>
	private void GameManager_OnGameEnd()
	{
		if (requestRewardedAdRoutine != null) {
			StopCoroutine (requestRewardedAdRoutine);
			requestRewardedAdRoutine = null;
		}
		rewardedAdRequesting = false;

		gamePlaying = false;
	}

	private void HandleInterstitialRequestResult(AdManager.AdRequestResult result) {
		SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_INT_REQ.ToString(), result));
		
		interstitialAdRequestResult = result;
	}

	private void HandleInterstitialAdResultCallback(FyberPlugin.AdStatus status) {
		SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_INT_SHOW.ToString(), status));
		if (OnInterstitialAdResult != null) {
			OnInterstitialAdResult(status);
		}
	}

	/// <summary>
	/// A filled banner is placed at the top and started, then shown or hidden according to the
	/// latest canShow request.
	/// </summary>
	private void HandleBannerRequestResult(AdManager.AdRequestResult result) {
		SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_BANNER_REQ.ToString(), result));
		
		if (result == AdRequestResult.FILLED) {
			bannerAdRequestCallback.bannerAd.DisplayAtTop().Start();
			if (bannerAdRequestCallback.canShow) {
				ShowBannerAd();
			} else {
				HideBannerAd();
			}
		}
	}

	/// <summary>
	/// Setting the result releases the request loop's WaitUntil. A fill starts the expiry timer,
	/// and any other result drops the held ad and raises the removal event.
	/// </summary>
	private void HandleRewardedRequestResult(AdManager.AdRequestResult result) {
		SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_REW_REQ.ToString(), result));
		
		rewardedAdRequestResult = result;

		if (result == AdManager.AdRequestResult.FILLED) {
			waitUntilRewardedAdTimeOut = StartCoroutine (WaitUntilRewardedAdTimeOut());
		} else {
			if (result != AdManager.AdRequestResult.FILLED) {
				RemoveRewardedAd();
			}
		}
	}

	private void HandleRewardedAdResultCallback(FyberPlugin.AdStatus status, AdManager.RewardedVideoResult result) {
		SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_REW_SHOW.ToString(), result));
		
		if (OnRewardedAdResult != null) {
			OnRewardedAdResult(rewardedAdFrom, status, result);
		}
	}

	/// <summary>
	/// True only when the game-start countdown is finished and a rewarded ad is held.
	/// </summary>
	public bool CanShowRewardedAd () {
		if (countDownForIncentivizedAd == 0 && IsRewardedAdLoaded())
		{
			return true;
		}
		return false;
	}

	public bool IsRewardedAdLoaded () {
		return rewardedAdRequestCallback.rewardedVideoAd != null;
	}

	/// <summary>
	/// Stops a pending expiry timer and resets the result to NONE, so the loop waits for this
	/// request's own response.
	/// </summary>
	public void RequestRewardedAd () {
		if (waitUntilRewardedAdTimeOut != null) {
			StopCoroutine(waitUntilRewardedAdTimeOut);
			waitUntilRewardedAdTimeOut = null;
		}
		rewardedAdRequestResult = AdManager.AdRequestResult.NONE;
		FyberPlugin.RewardedVideoRequester.Create()
			.WithCallback(rewardedAdRequestCallback)
			.Request();
	}

	/// <summary>
	/// The reference is cleared after Start so the same ad cannot be shown twice. Only BigButton
	/// sets a new gap, so after a Revive, OpenSkin or TrySkin view the countdown stays at 0 and the
	/// next game start fetches again.
	/// </summary>
	public void ShowRewardedAd (RewardedAdFrom from) {
		if (IsRewardedAdLoaded ()) {
			rewardedAdFrom = from;
			rewardedAdRequestCallback.rewardedVideoAd.WithCallback (rewardedAdCallback).Start ();
			rewardedAdRequestCallback.rewardedVideoAd = null;
			if (rewardedAdFrom == RewardedAdFrom.BigButton) {
				countDownForIncentivizedAd = watchAdClickCount < rewardedAdShowGaps.Length ? rewardedAdShowGaps [watchAdClickCount] : rewardedAdShowGaps [rewardedAdShowGaps.Length - 1];
				watchAdClickCount ++;
			}
			if (waitUntilRewardedAdTimeOut != null) {
				StopCoroutine(waitUntilRewardedAdTimeOut);
				waitUntilRewardedAdTimeOut = null;
			}
		} else {
			Debug.Log ("rewarded ad null");
		}
	}

	private void RemoveRewardedAd () {
		rewardedAdRequestCallback.rewardedVideoAd = null;
		if (OnRewardedAdRemoved != null) {
			OnRewardedAdRemoved ();
		}
	}

	/// <summary>
	/// For example, with a wait time of 60 and a minimum play time of 20, a call 70 seconds into
	/// the window with playLength 25 and an ad loaded returns true; with playLength 15 it returns
	/// false.
	/// </summary>
	public bool CanShowInterstitialAd (float playLength) {
		if (Time.unscaledTime - interstitialCountDownStart < interstitialWaitTime) {
			return false;
		}
		if (playLength < interstitialMinPlayTime) {
			return false;
		}
		if (!IsInterstitialAdLoaded ()) {
			return false;
		}
		return true;
	}
	
	public bool IsInterstitialAdLoaded () {
		return interstitialAdRequestCallback.interstitialAd != null;
	}

    /// <summary>
    /// Resets the result to NONE so the retry loop's WaitUntil blocks until the SDK answers this
    /// request.
    /// </summary>
    public void RequestInterstitialAd()
    {
		interstitialAdRequestResult = AdManager.AdRequestResult.NONE;
		FyberPlugin.InterstitialRequester.Create()
			.WithCallback(interstitialAdRequestCallback)
			.Request();
	}

	/// <summary>
	/// Uses up the held ad, cancels its expiry timer and schedules the next request loop.
	/// </summary>
	public void ShowInterstitialAd () {
		if (interstitialAdRequestCallback.interstitialAd != null) {
			interstitialAdRequestCallback.interstitialAd.WithCallback(interstitialAdCallback).Start();
			interstitialAdRequestCallback.interstitialAd = null;
			if (waitUntilInterstitialAdTimeOut != null)
			{
				StopCoroutine(waitUntilInterstitialAdTimeOut);
				waitUntilInterstitialAdTimeOut = null;
			}
			StartCoroutine(WaitForInterstitialRequest());
		} else {
			Debug.Log ("interstitialAd null");
		}
	}

	/// <summary>
	/// Stops any running interstitial loop and clears its flag so a new loop can start. The wait
	/// window restarts after the pause, so interstitialWaitTime counts from that moment.
	/// </summary>
	private IEnumerator WaitForInterstitialRequest()
	{
		interstitialRequesting = false;
		if (requestInterstitialAdRoutine != null)
		{
			StopCoroutine(requestInterstitialAdRoutine);
			requestInterstitialAdRoutine = null;
		}
		yield return new WaitForSeconds(30); //this is to prevent rapid ad request
		interstitialCountDownStart = Time.unscaledTime;
		requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine());
	}

	public void RequestBannerAd() {
		FyberPlugin.BannerRequester.Create()
			.WithCallback(bannerAdRequestCallback)
			.Request();
	}

	/// <summary>
	/// Records the wish to show the banner. If no banner is held, it requests one, and
	/// HandleBannerRequestResult shows it on fill because canShow is true.
	/// </summary>
	public void ShowBannerAd() {
		bannerAdRequestCallback.canShow = true;
		if (bannerAdRequestCallback.bannerAd != null) {
			bannerAdRequestCallback.bannerAd.Show();
			isShowingBanner = true;

			if (OnBannerShow != null)
			{
				OnBannerShow();
			}

			SendAnalyticEvent(string.Format("{0}_{1}", AdAnalyticEvents.AD_BANNER_SHOW.ToString(), FyberPlugin.AdStatus.OK));
		} else {
			RequestBannerAd();
		}
	}

	/// <summary>
	/// Clears canShow, so a banner that arrives later is hidden as soon as it loads.
	/// </summary>
	public void HideBannerAd() {
		isShowingBanner = false;
		bannerAdRequestCallback.canShow = false;
		if (bannerAdRequestCallback.bannerAd != null) {
			bannerAdRequestCallback.bannerAd.Hide();
		}
	}

	/// <summary>
	/// Runs one loop at a time, guarded by interstitialRequesting. While offline it polls every
	/// second. It then waits for the current interval, requests, and waits for the result. A fill
	/// starts the expiry timer and ends the loop, while NO_FILL or ERROR moves to the next, clamped
	/// interval. For example, intervals {2,5,10,20} started at index 2 wait 10, then 20 for each
	/// later attempt.
	/// </summary>
	private IEnumerator RequestInterstitialAdRoutine (int intervalIndex = 0) {
		if (!interstitialRequesting) {
			interstitialRequesting = true;
			int requestCount = 1;
			if (intervalIndex >= interstitialAdWaitIntervals.Length) {
				intervalIndex = interstitialAdWaitIntervals.Length - 1;
			}
			interstitialAdRequestResult = AdManager.AdRequestResult.NONE;
			while (true) {
				while (Application.internetReachability == NetworkReachability.NotReachable) {
					yield return wfs1sec;
				}
				yield return new WaitForSeconds (interstitialAdWaitIntervals [intervalIndex]);
				// Drops the held ad before each request, so IsInterstitialAdLoaded stays false
				// until a new fill.
				interstitialAdRequestCallback.interstitialAd = null;
				RequestInterstitialAd ();
				requestCount++;
				intervalIndex ++;
				if (intervalIndex >= interstitialAdWaitIntervals.Length) {
					intervalIndex = interstitialAdWaitIntervals.Length - 1;
				}
				yield return new WaitUntil (() => (interstitialAdRequestResult != AdManager.AdRequestResult.NONE));
				if (interstitialAdRequestResult == AdManager.AdRequestResult.FILLED) {
					waitUntilInterstitialAdTimeOut = StartCoroutine(WaitUntilInterstitialAdTimeOut());
					break;
				}
			}
			interstitialRequesting = false;
		} else {
			Debug.Log ("Interstitial already requesting");
		}
	}

	/// <summary>
	/// If the ad is still unshown after 240 realtime seconds, a new loop starts from interval index
	/// 2, clamped to the array. The old ad stays showable until that loop sends its request.
	/// </summary>
	private IEnumerator WaitUntilInterstitialAdTimeOut()
	{
		yield return new WaitForSecondsRealtime(INT_AD_TIMEOUT_SEC);

		SendAnalyticEvent(AdAnalyticEvents.AD_INT_TIMEOUT.ToString());
        requestInterstitialAdRoutine = StartCoroutine(RequestInterstitialAdRoutine(2));
    }

	/// <summary>
	/// Delays the first banner by showBannerWaitTime after Restart. Setting canShow to true
	/// overrides any earlier HideBannerAd.
	/// </summary>
	private IEnumerator WaitForShowingBanner () {
		yield return new WaitForSeconds (showBannerWaitTime);
		bannerAdRequestCallback.canShow = true;
		ShowBannerAd ();
	}

	/// <summary>
	/// Works like the interstitial loop, but first drops any held rewarded ad and raises the
	/// removal event. The expiry timer is started by HandleRewardedRequestResult rather than by the
	/// loop.
	/// </summary>
	private IEnumerator RequestRewardedAdRoutine (int intervalIndex = 0) {
		if (!rewardedAdRequesting) {
			rewardedAdRequesting = true;
			int requestCount = 1;
			if (intervalIndex >= rewardedAdWaitIntervals.Length) {
				intervalIndex = rewardedAdWaitIntervals.Length - 1;
			}
			RemoveRewardedAd ();
			rewardedAdRequestResult = AdManager.AdRequestResult.NONE;
			while (true) {
				while (Application.internetReachability == NetworkReachability.NotReachable) {
					yield return wfs1sec;
				}
				yield return new WaitForSeconds (rewardedAdWaitIntervals [intervalIndex]);
				RequestRewardedAd ();
				requestCount++;
				intervalIndex ++;
				if (intervalIndex >= rewardedAdWaitIntervals.Length) {
					intervalIndex = rewardedAdWaitIntervals.Length - 1;
				}
				yield return new WaitUntil (() => (rewardedAdRequestResult != AdManager.AdRequestResult.NONE));
				if (rewardedAdRequestResult == AdManager.AdRequestResult.FILLED) {
					break;
				}
			}
			rewardedAdRequesting = false;
		} else {
			Debug.Log ("Rewarded already requesting");
		}
	}

	/// <summary>
	/// After 255 realtime seconds unshown, the ad is refetched during play. Outside play it is
	/// dropped, and a later game start can request again once the countdown is 0.
	/// </summary>
	private IEnumerator WaitUntilRewardedAdTimeOut()
	{
		yield return new WaitForSecondsRealtime (REW_AD_TIMEOUT_SEC);
		if (gamePlaying) {
			requestRewardedAdRoutine = StartCoroutine (RequestRewardedAdRoutine ());
		} else {
			RemoveRewardedAd();
		}

		SendAnalyticEvent(AdAnalyticEvents.AD_REW_TIMEOUT.ToString());
	}

	/// <summary>
	/// The same event id goes to all three analytics calls.
	/// </summary>
	private void SendAnalyticEvent(string eventId) {
		AnalyticManager.SendEvent(eventId);
		AnalyticManager.SendFirebaseEvent(eventId);
		AnalyticManager.SendFacebookEvent (eventId);
	}

	/// <summary>
	/// Game starts still to pass before a rewarded ad may be offered; 0 allows the offer.
	/// </summary>
	private int countDownForIncentivizedAd = 0;
	/// <summary>
	/// Index into rewardedAdShowGaps, advanced by Restart and by each BigButton view.
	/// </summary>
	private int watchAdClickCount = 0;
	/// <summary>
	/// These flags stop a second request loop from starting while one is running.
	/// </summary>
	private bool interstitialRequesting = false;
	private bool rewardedAdRequesting = false;
	/// <summary>
	/// NONE means a response is still awaited; the request loops poll these values.
	/// </summary>
	private AdRequestResult interstitialAdRequestResult = AdRequestResult.NONE;
	private AdRequestResult rewardedAdRequestResult = AdRequestResult.NONE;
	
	private InterstitialAdRequestCallback interstitialAdRequestCallback;
	private InterstitialAdCallback interstitialAdCallback;
	private Coroutine waitUntilInterstitialAdTimeOut;
	private Coroutine requestInterstitialAdRoutine;

	private RewardedVideoAdRequestCallback rewardedAdRequestCallback;
	private RewardedVideoAdCallback rewardedAdCallback;
	private Coroutine waitUntilRewardedAdTimeOut;
	private Coroutine requestRewardedAdRoutine;

	private BannerAdRequestCallback bannerAdRequestCallback;
	private Coroutine waitForBannerRoutine;

	/// <summary>
	/// One instance is reused for every offline poll instead of creating a new one each second.
	/// </summary>
	private WaitForSeconds wfs1sec = new WaitForSeconds (1);

	/// <summary>
	/// Set by the game start and end events; the rewarded timeout refetches only while this is
	/// true.
	/// </summary>
	private bool gamePlaying = false;
}
