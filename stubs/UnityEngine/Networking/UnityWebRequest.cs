// Part of the Unity engine stand-in: UnityWebRequest over HttpClient (http/https) or the file system (file:// and plain paths).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The transfer runs on a worker task. What it receives (status, length, body chunks, the end)
    /// is queued and handed to the request and its download handler on the thread that polls
    /// isDone or the operation, so handlers run on the main thread as in Unity.
    /// </summary>
    public partial class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        private CancellationTokenSource cancel;
        private UnityWebRequestAsyncOperation operation;
        private bool done;
        private bool delivering;

        private readonly string url;
        private readonly string method;

        public int timeout { get; set; }
        /// <summary>
        /// chunkedTransfer is stored but never read, so this stub always sends the body as
        /// HttpClient chooses, unlike Unity, where the flag switches chunked transfer encoding for
        /// the upload.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; } = -1;
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public bool isDone
        {
            get
            {
                // Status, body chunks and completion reach the request and its handler only when
                // isDone is read, directly or through the operation; in Unity they arrive on the
                // main thread each frame without any polling.
                Deliver();
                return done;
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            EngineDriver.RequestStarted();
            CancellationToken token = cancel.Token;
            Task.Run(() => Transfer(token));
            return operation;
        }

        public void Abort()
        {
            if (operation == null || done)
            {
                return;
            }
            cancel.Cancel();
            Fail("Request aborted");
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
            if (uploadHandler != null)
            {
                uploadHandler.Dispose();
            }
        }

        private async Task Transfer(CancellationToken token)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    await TransferHttp(token);
                }
                else
                {
                    await TransferFile(FilePath(url), token);
                }
            }
            catch (OperationCanceledException)
            {
                received.Enqueue(() => Fail("Request timeout"));
            }
            catch (Exception e)
            {
                received.Enqueue(() => Fail("Cannot connect to destination host (" + e.Message + ")"));
            }
            finally
            {
                EngineDriver.RequestFinished();
            }
        }

        private async Task TransferHttp(CancellationToken token)
        {
            using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url))
            {
                if (uploadHandler != null && uploadHandler.data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                }
                foreach (KeyValuePair<string, string> header in requestHeaders)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    long code = (long)response.StatusCode;
                    string httpError = code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null;
                    using (Stream body = await response.Content.ReadAsStreamAsync(token))
                    {
                        await Receive(code, response.Content.Headers.ContentLength, body, token);
                    }
                    received.Enqueue(() => Finish(code, httpError));
                }
            }
        }

        private async Task TransferFile(string path, CancellationToken token)
        {
            if (!File.Exists(path))
            {
                received.Enqueue(() => Fail("Cannot connect to destination host"));
                return;
            }
            using (FileStream body = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                await Receive(200, body.Length, body, token);
            }
            received.Enqueue(() => Finish(200, null));
        }

        private async Task Receive(long code, long? length, Stream body, CancellationToken token)
        {
            received.Enqueue(() =>
            {
                responseCode = code;
                if (length.HasValue && downloadHandler != null)
                {
                    downloadHandler.OnContentLength(length.Value);
                }
            });
            byte[] buffer = new byte[64 * 1024];
            int count;
            while ((count = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                byte[] chunk = new byte[count];
                Buffer.BlockCopy(buffer, 0, chunk, 0, count);
                received.Enqueue(() =>
                {
                    if (downloadHandler != null && !downloadHandler.OnData(chunk))
                    {
                        cancel.Cancel();
                        Fail("Request aborted");
                    }
                });
            }
        }

        /// <summary>
        /// Hands the queued results to the request and its handler, one at a time and in order.
        /// </summary>
        private void Deliver()
        {
            if (done || delivering)
            {
                return;
            }
            delivering = true;
            try
            {
                Action next;
                while (!done && received.TryDequeue(out next))
                {
                    next();
                }
            }
            finally
            {
                delivering = false;
            }
        }

        private void Finish(long code, string httpError)
        {
            if (done)
            {
                return;
            }
            responseCode = code;
            error = httpError;
            done = true;
            if (downloadHandler != null)
            {
                downloadHandler.OnComplete();
            }
        }

        /// <summary>
        /// Ends the request as a network error (no connection, missing file, timeout, abort).
        /// </summary>
        private void Fail(string message)
        {
            if (done)
            {
                return;
            }
            if (responseCode < 0)
            {
                responseCode = 0;
            }
            error = message;
            isNetworkError = true;
            done = true;
        }

        private static string FilePath(string url)
        {
            return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
        }
    }
}
