// Stand-in hook (not Unity API): the web that WWW and UnityWebRequest both reach. There is no
// network here: a request completes at once when made or sent; it fails as offline unless a run or
// test playing the server sets `Server`, which answers in-process. Every request is recorded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public static class WebStandIn
    {
        public class Request
        {
            public string url;
            public string method;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
            public byte[] body;

            public string text => body == null ? string.Empty : Encoding.UTF8.GetString(body);
        }

        public class Response
        {
            public long code;
            public byte[] body;

            public Response(long code, byte[] body)
            {
                this.code = code;
                this.body = body ?? new byte[0];
            }

            public static Response FromText(string text, long code = 200) => new Response(code, Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        // The server a run or test plays; null (or a null answer) = offline.
        public static Func<Request, Response> Server;

        // Every request made, in order.
        public static readonly List<Request> Requests = new List<Request>();

        // Records the request and gives its outcome: response code (0 offline), body, error (null for 2xx).
        internal static void Complete(Request request, out long code, out byte[] body, out string error)
        {
            Requests.Add(request);
            Response response = Server?.Invoke(request);
            if (response == null)
            {
                code = 0;
                body = new byte[0];
                error = "Cannot resolve destination host";
                return;
            }
            code = response.code;
            body = response.body ?? new byte[0];
            error = code >= 200 && code < 300 ? null : "HTTP/1.1 " + code;
        }
    }
}
