// Stand-in for the Unity engine: UnityWebRequest doing real HTTP with HttpClient; a request completes inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        byte[] body;
        string contentType;
        bool sent;

        // The device's view of the network: hosts the host program points elsewhere (EngineHost.MapHost).
        internal static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public float downloadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), body = formData.data, contentType = formData.headers["Content-Type"] };

        /// <summary>
        /// Accepts any name at any time, whereas Unity rejects system-set headers and throws once
        /// the request has been sent.
        /// </summary>
        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
            sent = true;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) Fail("Malformed URL");
            else try
            {
                // Unlike Unity, which always contacts the URL's own host, a match in HostMap on
                // host:port or else on the bare host replaces it; the original port is then
                // dropped unless the mapped value carries one.
                if (HostMap.TryGetValue(uri.Authority, out var to) || HostMap.TryGetValue(uri.Host, out to))
                    uri = new Uri(uri.Scheme + "://" + to + uri.PathAndQuery);
                using var cts = new CancellationTokenSource();
                if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                using var request = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null) { request.Content = new ByteArrayContent(body); request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType); }
                foreach (var h in requestHeaders)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using var response = client.Send(request, cts.Token);
                responseCode = (long)response.StatusCode;
                byte[] bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                downloadedBytes = (ulong)bytes.Length;
                downloadHandler?.Receive(bytes);
                if (isHttpError) error = "HTTP/" + response.Version + " " + responseCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) { Fail("Request timeout"); }
            catch (NotSupportedException) { Fail("Unsupported Protocol"); }
            catch (HttpRequestException e)
            {
                Fail(e.HttpRequestError switch
                {
                    HttpRequestError.NameResolutionError => "Cannot resolve destination host",
                    HttpRequestError.ConnectionError => "Cannot connect to destination host",
                    HttpRequestError.SecureConnectionError => "Unable to complete SSL connection",
                    _ => "Unknown Error"
                });
            }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }

        void Fail(string message) { isNetworkError = true; error = message; }

        /// <summary>
        /// Does nothing; Unity frees the native request and, by default, the download handler too.
        /// </summary>
        public void Dispose() { }
    }
}
