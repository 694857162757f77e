// Unity engine stand-in: WWW does a real HTTP GET (or reads a file:// path).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        readonly string url;
        byte[] data;
        string failure;
        bool finished;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://")) task = Task.Run(() => File.ReadAllBytes(url.Substring(7)));
            else task = client.GetByteArrayAsync(url);
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        internal void WaitUntilDone()
        {
            if (finished) return;
            try { data = task.GetAwaiter().GetResult(); }
            catch (Exception e) { failure = e.Message; data = new byte[0]; }
            finished = true;
        }

        /// <summary>
        /// Reading error or text blocks until the request finishes here, where Unity throws before
        /// it is done.
        /// </summary>
        public string error { get { WaitUntilDone(); return failure; } }
        public string text { get { WaitUntilDone(); return System.Text.Encoding.UTF8.GetString(data); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.name = Path.GetFileName(url);
                WaitUntilDone();
                if (failure == null) t.LoadImage(data);
                return t;
            }
        }
    }
}
