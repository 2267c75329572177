// Stand-in for Unity's UnityWebRequest: real HTTP requests through HttpClient on a worker thread (file:// URLs read from disk);
// the async operation is done once the whole body is in, and the coroutine waiting on it resumes on the next frame after.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name; sectionData = data; this.fileName = fileName; this.contentType = contentType ?? "application/octet-stream";
        }
        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName { get; }
        public string contentType { get; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data => received;
        public string text => received == null ? null : new StreamReader(new MemoryStream(received), System.Text.Encoding.UTF8, true).ReadToEnd();
        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's DownloadHandler.Dispose frees the
        /// native buffer behind data and text.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource abort = new CancellationTokenSource();
        HttpContent content;
        long received, total;
        volatile bool done;
        int sentFrame;

        public string url;
        public string method;
        public DownloadHandler downloadHandler;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var form = new MultipartFormDataContent();
            foreach (IMultipartFormSection s in multipartFormSections)
            {
                var part = new ByteArrayContent(s.sectionData ?? new byte[0]);
                if (s.contentType != null) part.Headers.ContentType = MediaTypeHeaderValue.Parse(s.contentType);
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "\"" + s.sectionName + "\"", FileName = s.fileName == null ? null : "\"" + s.fileName + "\""
                };
                form.Add(part);
            }
            return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), content = form };
        }

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone => done && Time.frameCount > sentFrame;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => done ? 1f : total > 0 ? Math.Min(Interlocked.Read(ref received), total - 1) / (float)total : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            sentFrame = Time.frameCount;
            Task.Run(async () =>
            {
                await Fetch();
                done = true;
                op.SetDone();
            });
            return op;
        }

        async Task Fetch()
        {
            try
            {
                byte[] body;
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? 7 : 5));
                    if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
                    body = await File.ReadAllBytesAsync(path, abort.Token);
                }
                else
                {
                    using var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
                    using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, abort.Token);
                    responseCode = (long)response.StatusCode;
                    total = response.Content.Headers.ContentLength ?? 0;
                    using Stream stream = await response.Content.ReadAsStreamAsync(abort.Token);
                    var buffer = new MemoryStream();
                    var chunk = new byte[81920];
                    for (int n; (n = await stream.ReadAsync(chunk, 0, chunk.Length, abort.Token)) > 0;)
                    {
                        buffer.Write(chunk, 0, n);
                        Interlocked.Add(ref received, n);
                    }
                    body = buffer.ToArray();
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        result = Result.ProtocolError;
                    }
                }
                if (downloadHandler != null) downloadHandler.received = body;
                if (result == Result.InProgress) result = Result.Success;
            }
            catch (Exception e)
            {
                error = abort.IsCancellationRequested ? "Request aborted"
                    : (e.InnerException as SocketException)?.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
                result = Result.ConnectionError;
            }
        }

        public void Dispose()
        {
            abort.Cancel();
            downloadHandler = null;
        }
    }
}
