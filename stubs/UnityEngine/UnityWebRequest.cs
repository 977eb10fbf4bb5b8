// Stand-in for Unity's UnityWebRequest: a GET of http(s):// with HttpClient or of file:// from disk, in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        /// <summary>
        /// Every request has a fixed 10 s timeout, whereas Unity's UnityWebRequest has none unless
        /// its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        volatile bool finished;
        int sentFrame;

        public UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler();
        }

        public string url { get; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; }

        // Done at the earliest on the frame after it was sent.
        public bool isDone
        {
            get { return finished && Time.frameCount > sentFrame; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public void SendWebRequest()
        {
            sentFrame = Time.frameCount;
            Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    error = "Malformed URL";
                }
                else if (uri.IsFile)
                {
                    downloadHandler.text = await File.ReadAllTextAsync(uri.LocalPath);
                }
                else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    using (HttpResponseMessage response = await client.GetAsync(uri))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            downloadHandler.text = await response.Content.ReadAsStringAsync();
                        }
                        else
                        {
                            // On a non-success status the body is dropped and text stays empty,
                            // whereas Unity still downloads the error response's body.
                            error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    error = "Unsupported protocol: " + uri.Scheme;
                }
            }
            catch (Exception e)
            {
                error = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
            }
            finished = true;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }
}
