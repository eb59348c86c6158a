// Stand-in for Unity's WWW and WWWForm: a GET (or a POST with a body) that goes to the web stand-in
// (UnityEngine.Networking.WebStandIn, shared with UnityWebRequest) and is done at once.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private byte[] body;

        public WWW(string url) : this(url, null, "GET") { }

        public WWW(string url, byte[] postData) : this(url, postData, "POST") { }

        private WWW(string url, byte[] postData, string method)
        {
            var request = new WebStandIn.Request { url = url, method = method, body = postData };
            if (postData != null) request.headers["Content-Type"] = "application/x-www-form-urlencoded";
            WebStandIn.Complete(request, out _, out body, out string err);
            error = err;
            isDone = true;
        }

        public string error { get; }
        public bool isDone { get; }

        // The body decoded as an image (a new texture each time, as in Unity).
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(body);
                return t;
            }
        }

        public override bool keepWaiting => !isDone;

        // Releases the downloaded body.
        public void Dispose() => body = null;
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        // The fields as application/x-www-form-urlencoded bytes.
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? string.Empty));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
