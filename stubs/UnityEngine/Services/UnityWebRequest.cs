// Stand-in for Unity's UnityWebRequest with its upload and download handlers and async operation:
// sending goes to the web stand-in (WebStandIn, shared with WWW) and completes at once.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Hands each request to WebStandIn inside SendWebRequest, so unlike Unity, responseCode,
    /// error, the downloaded data and isDone are all set before the operation is returned; timeout
    /// is stored but never applied.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            var request = new WebStandIn.Request
            {
                url = url,
                method = method,
                headers = new Dictionary<string, string>(headers),
                body = uploadHandler?.data
            };
            WebStandIn.Complete(request, out long code, out byte[] body, out string err);
            responseCode = code;
            error = err;
            downloadHandler?.Receive(body);
            isDone = true;
            operation = new UnityWebRequestAsyncOperation(this);
            return operation;
        }

        // Unity's older name for SendWebRequest.
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        // Releases the handlers, as Unity does with their native buffers.
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest) => this.webRequest = webRequest;

        public UnityWebRequest webRequest { get; }

        public override bool isDone => webRequest.isDone;
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text => data == null ? string.Empty : Encoding.UTF8.GetString(data);

        internal void Receive(byte[] body) => data = body;
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
