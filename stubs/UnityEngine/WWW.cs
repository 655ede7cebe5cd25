// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET through System.Net.Http, run asynchronously.
// `yield return www` waits until isDone; while a request is in flight EngineLoop lets each frame last up to
// FrameTime of real time, so virtual time does not race ahead of the network. error is null on success, else
// the message ("404 Not Found", or the exception's message). assetBundle reads the answer as a bundle (AssetBundle.cs).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class WWW
    {
        private static readonly HttpClient s_client = new HttpClient();
        private static readonly List<WWW> s_pending = new List<WWW>();

        private readonly string m_url;
        private readonly Task m_task;
        private volatile bool m_isDone;
        private byte[] m_bytes;
        private string m_error;

        public WWW(string url)
        {
            m_url = url;
            lock (s_pending)
            {
                s_pending.Add(this);
            }
            m_task = Task.Run(() => Fetch());
        }

        private async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(m_url).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    m_bytes = body;
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_bytes = new byte[0];
                m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_isDone = true;
                lock (s_pending)
                {
                    s_pending.Remove(this);
                }
            }
        }

        // Lets a frame wait up to `seconds` of real time for a request in flight to finish.
        internal static void WaitForPending(float seconds)
        {
            Task[] tasks;
            lock (s_pending)
            {
                if (s_pending.Count == 0)
                {
                    return;
                }
                tasks = new Task[s_pending.Count];
                for (int i = 0; i < tasks.Length; i++)
                {
                    tasks[i] = s_pending[i].m_task;
                }
            }
            Task.WaitAny(tasks, TimeSpan.FromSeconds(seconds));
        }

        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return m_isDone ? m_error : null; }
        }

        public string text
        {
            get
            {
                if (!m_isDone || m_bytes == null)
                {
                    return "";
                }
                return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF');
            }
        }

        public AssetBundle assetBundle
        {
            get { return m_isDone && m_error == null ? new AssetBundle(JObject.Parse(text)) : null; }
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }
}
