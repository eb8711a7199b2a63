// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityEngine.WWW and WWWForm: real HTTP
// through HttpClient, done when the request is sent (so the awaiting coroutine resumes on the next
// frame), with a short timeout.
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(Encoded()); }
        }

        internal string Encoded()
        {
            return string.Join("&", Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest _request;

        public WWW(string url)
        {
            _request = UnityWebRequest.Get(url);
            _request.SendWebRequest();
        }

        public override bool keepWaiting => !isDone;
        public bool isDone => _request.isDone;
        public string url => _request.url;
        public byte[] bytes => _request.downloadHandler.data;

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2) { name = url };
                // A failed or non-image answer gives Unity's small error texture; here a blank one.
                texture.LoadImage(bytes);
                return texture;
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] _data = new byte[0];

        public byte[] data => _data;
        public string text => Encoding.UTF8.GetString(_data);
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        internal byte[] _data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            _data = data;
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Every request here gives up after five seconds, while a Unity request's timeout defaults
        /// to zero, which means no limit.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private string _contentType = "application/x-www-form-urlencoded";

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>
        /// Every request starts with a buffer download handler here, including one built with the
        /// constructor; in Unity that constructor attaches no handlers.
        /// </summary>
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }

        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, "POST");
            request.uploadHandler = new UploadHandlerRaw(formData.data);
            return request;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?._data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler._data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", _contentType);
                }
                // The whole exchange runs synchronously inside SendWebRequest, so isDone is
                // already true when it returns; Unity's SendWebRequest only starts the request.
                using (var response = _client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler._data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (responseCode >= 400)
                    {
                        result = Result.ProtocolError;
                    }
                    else
                    {
                        result = Result.Success;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
            {
                result = Result.ConnectionError;
            }
            isDone = true;
            operation.Complete();
            return operation;
        }

        /// <summary>
        /// Does nothing here, while Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
