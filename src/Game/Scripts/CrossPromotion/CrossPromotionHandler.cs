using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using System.IO;
using DalraVo.Security;

namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    internal class CrossPromotionResult
    {
        public Texture2D texture;
        public CrossPromotionFillResponse response;
        public bool showed;

        public CrossPromotionResult(CrossPromotionFillResponse response, Texture2D texture, bool showed)
        {
            this.response = response;
            this.texture = texture;
            this.showed = showed;
        }
    }

    [System.Serializable]
    internal class CrossPromotionAction
    {
        public string type;
        public CrossPromotionActionMeta meta;

        public CrossPromotionAction(string type, CrossPromotionActionMeta meta)
        {
            this.type = type;
            this.meta = meta;
        }
    }

    [System.Serializable]
    internal class CrossPromotionRequestAction : CrossPromotionAction
    {
        public CrossPromotionActionPlacement placement;

        public CrossPromotionRequestAction(string type, CrossPromotionActionMeta meta, CrossPromotionActionPlacement placement) : base(type, meta)
        {
            this.placement = placement;
        }
    }

    [System.Serializable]
    internal class CrossPromotionClickAction : CrossPromotionAction
    {
        public CrossPromotionActionData data;

        public CrossPromotionClickAction(string type, CrossPromotionActionMeta meta, CrossPromotionActionData data) : base(type, meta)
        {
            this.data = data;
        }
    }

    public class CrossPromotionHandler : MonoBehaviour
    {
        // hold the instance
        private static CrossPromotionHandler instance;

        public CrossPromotionConfig config;
        private string API_KEY = string.Empty;
        private string API_SECRET = string.Empty;

        // api root url
        private const string ROOT_URL = "https://cross.promo-network.example";
        // api request url
        private const string API_URL = ROOT_URL + "/api/v1";
        // api request path
        private const string REQUEST_URL = API_URL + "/ad?api_key=";
        // api actions path
        private const string ACTION_URL = API_URL + "/action?api_key=";

        private static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static CrossPromotionResult result;

        private static Dictionary<string, string> headers = new Dictionary<string, string>();

        private static CrossPromotionActionMeta commonMeta;
        private static CrossPromotionRequestAction requestAction;
        private static CrossPromotionClickAction clickAction;

        private static int requestTimeout = 5;

        private const string SDK_VERSION = "1.0.1";

        private static string advertisingId = null;
        private static string runtimePlatform;

        private bool clickSending = false;

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Singleton
        /// </summary>
        public static CrossPromotionHandler Instance
        {
            get
            {
                return instance;
            }
        }

        //--------------------------------------------------------------------------------------------
        internal delegate void CrossPromotionEvent(Texture2D resultTexture);
        /// <summary>
        /// Occurs when cross promotion success
        /// </summary>
        internal static event CrossPromotionEvent OnCrossPromotionSuccess;

        /// <summary>
        /// Success method
        /// </summary>
        internal void CrossPromotionSuccess()
        {
            if (OnCrossPromotionSuccess != null && result != null)
            {
                result.showed = true;
                OnCrossPromotionSuccess(result.texture);
            }
        }

        //--------------------------------------------------------------------------------------------
        void Awake()
        {
            // if not set before
            if (instance == null)
                // set instance to this
                instance = this;
            else // otherwise destroy this object
            {
                Destroy(gameObject);
                enabled = false;
                return;
            }

            advertisingId = null;

            headers["Content-Type"] = "application/json";
            runtimePlatform = Application.platform.ToString();
#if !UNITY_EDITOR && UNITY_ANDROID
            runtimePlatform = RuntimePlatform.Android.ToString();
#elif !UNITY_EDITOR && UNITY_IOS
            runtimePlatform = RuntimePlatform.IPhonePlayer.ToString();
#endif

            Initialize();
            Application.RequestAdvertisingIdentifierAsync(HandleAdvertisingIdentifierCallback);
        }

        void OnEnable()
        {
            Utils.OnSessionCountChanged += Handle_OnSessionCountChanged;
        }

        void OnDisable()
        {
            Utils.OnSessionCountChanged -= Handle_OnSessionCountChanged;
            // clear result
            result = null;
        }

        void Handle_OnSessionCountChanged()
        {
            RequestAd();
        }

        void Initialize()
        {
            result = null;

            API_KEY = config.API_KEY;
            API_SECRET = config.API_SECRET;

            if (string.IsNullOrEmpty(API_KEY) || API_KEY.Length != 32)
            {
                throw new Exception("Crosspromo - Check your api key");
            }

            if (string.IsNullOrEmpty(API_SECRET) || API_SECRET.Length != 32)
            {
                throw new Exception("Crosspromo - Check your api secret");
            }

            commonMeta = new CrossPromotionActionMeta(
                SystemInfo.deviceUniqueIdentifier,
                runtimePlatform,
                string.Empty,
                Application.identifier,
                0,
                SDK_VERSION,
                SystemInfo.operatingSystem,
                SystemInfo.deviceModel,
                string.Empty,
                Application.version,
                config.BUILD,
                Application.unityVersion,
                GetUTCTimeAsMilliseconds()
                );

            clickAction = new CrossPromotionClickAction(
                "CLICK",
                commonMeta,
                new CrossPromotionActionData(
                    string.Empty,
                    new CrossPromotionActionStrategy(string.Empty, string.Empty),
                    new CrossPromotionActionCampaign(string.Empty, string.Empty)
                )
            );
            requestAction = new CrossPromotionRequestAction("REQUEST", commonMeta, new CrossPromotionActionPlacement("CENTER_LEFT"));
        }

        void HandleAdvertisingIdentifierCallback(string advertisingID, bool trackingEnabled, string errorMsg)
        {
            advertisingId = advertisingID;
            if (advertisingId == null)
                advertisingId = string.Empty;

            commonMeta.advertising_id = advertisingId;
        }

        void RequestAd()
        {
            result = null;

            StopAllCoroutines();
            clickSending = false;
            StartCoroutine(DataFromServer(requestTimeout));
        }

        public bool IsAdLoaded()
        {
            return result != null;
        }

        public bool IsAdShowed()
        {
            if (result != null)
                return result.showed;

            return false;
        }

        public Texture2D GetAdTexture()
        {
            if (result != null)
            {
                result.showed = true;
                return result.texture;
            }

            return null;
        }

        IEnumerator DataFromServer(int timeOut)
        {
            // waiting for advertising id indefinetly...
            if (advertisingId == null)
            {
                yield return new WaitUntil(() => advertisingId != null);
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitUntil(() => Application.internetReachability != NetworkReachability.NotReachable);
            }

            result = null;

            commonMeta.SetValues(Utils.instance.SessionCount, GetConnetionType(), GetUTCTimeAsMilliseconds());
            string data = JsonUtility.ToJson(requestAction, true);
            string dataString = "{\"data\":\"" + DalraVoSecurity.EncryptStringAES(data, API_SECRET) + "\"}";

            byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataString);

            UnityWebRequest request = new UnityWebRequest(REQUEST_URL + API_KEY, "POST");
            request.uploadHandler = new UploadHandlerRaw(dataBytes);
            request.downloadHandler = new DownloadHandlerBuffer();

            request.SetRequestHeader("Content-Type", "application/json");
            request.timeout = timeOut;

            yield return (request.Send());

            if (request.responseCode == 200)
            {
                bool isFill = false;
                CrossPromotionResponse response = null;
                string decryptedData = string.Empty;
                // try parse common response first to catch status
                try
                {
                    // get data object
                    Data encryptedData = JsonUtility.FromJson<Data>(request.downloadHandler.text);
                    // decrypt data from object
                    decryptedData = DalraVoSecurity.DecryptStringAES(encryptedData.data, API_SECRET);
                    // parse response
                    response = JsonUtility.FromJson<CrossPromotionResponse>(decryptedData);
                    // check is status correct
                    isFill = response.status.Equals("FILL");
                }
                catch (System.Exception et)
                {
                    Debug.Log(string.Format("cross - response parse error : {0}", et.Message));
                }

                // check his not null
                if (response != null)
                {
                    // check we have added, or fail to load
                    if (isFill)
                    {
                        CrossPromotionFillResponse fillResponse = null;
                        try
                        {
                            // parse fill response
                            fillResponse = JsonUtility.FromJson<CrossPromotionFillResponse>(decryptedData);
                        }
                        catch (System.Exception et)
                        {
                            Debug.Log(string.Format("cross success - response parse error : {0}", et.Message));
                        }

                        // check fill response is not null
                        if (fillResponse != null)
                        {
                            yield return StartCoroutine(DownloadImageOrLoadFromCache(fillResponse.campaign.image_url, fillResponse.campaign.id, fillResponse.campaign.version, (Texture2D texture)
                                   =>
                            {
                                if (texture != null)
                                {
                                    result = new CrossPromotionResult(fillResponse, texture, false);
                                    CrossPromotionSuccess();
                                }
                            }
                                ));
                        }

                    }
                    else
                    {
                        // if no fill is returned, clear result
                        result = null;
                    }
                }
            }
            else if (request.responseCode >= 400)
            {
                try
                {
                    CrossPromotionErrorResponse errorResponse = JsonUtility.FromJson<CrossPromotionErrorResponse>(request.downloadHandler.text);
                }
                catch (System.Exception et)
                {
                    Debug.Log(string.Format("cross error - response parse error : {0}", et.Message));
                }
            }
            else
            {
                Debug.Log(string.Format("unknown response -> code : {0} - text : {1}", request.responseCode, string.IsNullOrEmpty(request.downloadHandler.text) ? request.error : request.downloadHandler.text));
            }
            request.Dispose();
        }

        string GetConnetionType()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return "carrier";
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return "wifi";
                case NetworkReachability.NotReachable:
                    return "none";
                default:
                    return "none";
            }
        }

        long GetUTCTimeAsMilliseconds()
        {
            return (long)(DateTime.Now.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        IEnumerator DownloadImageOrLoadFromCache(string url, string campaingId, string campaignVersion, System.Action<Texture2D> callback)
        {
            Texture2D texture = new Texture2D(2, 2);

            string filename = string.Format("{0}-{1}-{2}", campaingId, Path.GetFileNameWithoutExtension(url), campaignVersion);

            if (PlayerPrefs.HasKey(filename))
            {
                // load from cache
                texture.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString(filename)));

                while (texture == null)
                    yield return 0;

                callback(texture);
            }
            else
            {
                // the download brings its own texture
                Destroy(texture);
                WWW www = new WWW(url);
                yield return www;

                // each read of www.texture makes a new texture: read it once
                if (string.IsNullOrEmpty(www.error) && (texture = www.texture) != null)
                {
                    PlayerPrefs.SetString(filename, Convert.ToBase64String(texture.EncodeToPNG()));
                    callback(texture);
                }
                else
                {
                    Debug.Log(www.error);
                    callback(null);
                }
                www.Dispose();
            }
        }

        public void ShowStorePage()
        {
            if (result != null)
            {
                StartCoroutine(SendClickRoutine(result.response.project.store_url, requestTimeout));
            }
        }

        IEnumerator SendClickRoutine(string url, int timeOut)
        {
            if (!clickSending)
            {
                clickSending = true;

                bool errorOccured = false;

                // create action data
                try
                {
                    commonMeta.SetValues(Utils.instance.SessionCount, GetConnetionType(), GetUTCTimeAsMilliseconds());

                    clickAction.data.req_id = result.response.req_id;
                    clickAction.data.campaign.SetData(result.response.campaign.id, result.response.campaign.version);
                    clickAction.data.strategy.SetData(result.response.strategy.id, result.response.strategy.version);

                    errorOccured = false;
                }
                catch (Exception e)
                {
                    errorOccured = true;

                    Debug.Log("crosspromo onClick error : " + e.Message);
                }

                // if no error occured
                if (!errorOccured)
                {
                    // send request
                    string data = JsonUtility.ToJson(clickAction, true);
                    string dataString = "{\"data\":\"" + DalraVoSecurity.EncryptStringAES(data, API_SECRET) + "\"}";

                    byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataString);

                    UnityWebRequest request = new UnityWebRequest(ACTION_URL + API_KEY, "POST");
                    request.uploadHandler = new UploadHandlerRaw(dataBytes);
                    request.downloadHandler = new DownloadHandlerBuffer();
                    request.SetRequestHeader("Content-Type", "application/json");
                    request.timeout = timeOut;

                    yield return (request.Send());

                    if (request.responseCode == 200)
                    {
                        try
                        {
                            CrossPromotionResponse response = JsonUtility.FromJson<CrossPromotionResponse>(DalraVoSecurity.DecryptStringAES(JsonUtility.FromJson<Data>(request.downloadHandler.text).data, API_SECRET));
                        }
                        catch (System.Exception et)
                        {
                            Debug.Log(string.Format("crosspromo click error : {0}", et.Message));
                        }

                    }
                    request.Dispose();

                    // if url is not null, use it
                    if (url != null)
                    {
                        Application.OpenURL(url);
                    }

                }
                clickSending = false;
            }
        }
    }

}
