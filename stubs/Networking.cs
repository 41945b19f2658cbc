// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest, WWW): real HTTP through HttpClient, done synchronously.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Requests time out after 10 seconds here; Unity's UnityWebRequest has no timeout by
        /// default.
        /// </summary>
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string _url, _body;

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest { _url = uri, _body = Uri.EscapeDataString(postData) };
        }

        /// <summary>
        /// Blocks until the whole reply is read, so the returned operation is already done; Unity's
        /// Send returns at once and finishes later.
        /// </summary>
        public AsyncOperation Send()
        {
            try
            {
                var content = new StringContent(_body, Encoding.UTF8, "application/x-www-form-urlencoded");
                using (HttpResponseMessage response = _client.Send(new HttpRequestMessage(HttpMethod.Post, _url) { Content = content }))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine
{
    public class WWW
    {
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
    }
}
