// Stand-in for UnityEngine.WWW over HttpClient (which honours the http_proxy setting). The request is
// made when the WWW is created; text, texture and error are ready when the coroutine resumes.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly byte[] _bytes = new byte[0];
        private readonly string _error;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var response = Client.GetAsync(url).GetAwaiter().GetResult())
                {
                    _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        _error = (int) response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.GetBaseException().Message;
            }
        }

        public string url { get; }
        public string error => _error;
        public string text => Encoding.UTF8.GetString(_bytes);

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8) { name = url };
                t.LoadImage(_bytes);
                return t;
            }
        }

        public override bool keepWaiting => false;

        public void Dispose() { }
    }
}
