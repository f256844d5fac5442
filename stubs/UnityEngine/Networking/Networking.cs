// Stand-in for the engine's UnityEngine.Networking: UnityWebRequest sending real HTTP through one HttpClient, off the main thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// A certificate error is accepted here when the request's host is localhost or a loopback
        /// address, whereas UnityWebRequest rejects invalid certificates unless a
        /// certificateHandler allows them.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            SslOptions = new SslClientAuthenticationOptions { RemoteCertificateValidationCallback = (sender, cert, chain, errors) => errors == SslPolicyErrors.None || IsLoopback(sender) }
        }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool useHttpContinue { get; set; } = true;
        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        static bool IsLoopback(object sender)
        {
            string host = sender is HttpRequestMessage m ? m.RequestUri?.Host : (sender as SslStream)?.TargetHostName;
            if (host == null) return false;
            host = host.Trim('[', ']');
            return host == "localhost" || IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip);
        }

        /// <summary>Sends the request; the operation is done on a later frame, after the answer is in.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its result cannot change.");
            operation = new UnityWebRequestAsyncOperation();
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler?.data != null) message.Content = new ByteArrayContent(uploadHandler.data);
            message.Headers.ExpectContinue = useHttpContinue;
            foreach (var h in headers)
            {
                if (message.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                else if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            var context = SynchronizationContext.Current;
            EngineHost.RequestStarted();
            Task.Run(() => Send(message)).ContinueWith(_ =>
            {
                if (context != null) context.Post(s => operation.Finish(), null); else operation.Finish();
                EngineHost.RequestEnded();
            });
            return operation;
        }

        async Task Send(HttpRequestMessage message)
        {
            using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using var response = await client.SendAsync(message, cts.Token);
                var body = await response.Content.ReadAsByteArrayAsync(cts.Token);
                responseCode = (long)response.StatusCode;
                if (downloadHandler != null) downloadHandler.data = body;
                if (response.IsSuccessStatusCode) result = Result.Success;
                else { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
            }
            catch (OperationCanceledException) { result = Result.ConnectionError; error = "Request timeout"; }
            catch (Exception e) { result = Result.ConnectionError; error = e.InnerException?.Message ?? e.Message; }
            finally { message.Dispose(); }
        }

        /// <summary>
        /// Dispose does nothing here. It neither aborts a request in flight nor disposes the upload
        /// and download handlers, which Unity's Dispose does by default.
        /// </summary>
        public void Dispose() { }
    }
}
