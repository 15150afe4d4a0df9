// Stand-in for the engine's WWW: reads file:// paths and sends http:// requests, finishing on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;
        volatile bool m_isDone;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Task.Run(() => run(postData, headers));
        }

        async Task run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                else
                {
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                    }
                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            {
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (var response = await s_client.SendAsync(request, m_cancel.Token))
                    {
                        m_bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            m_error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            finally
            {
                m_isDone = true;
            }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            // Only 0 before completion or 1 after; Unity's WWW reports partial download progress
            // in between.
            get { return m_isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !m_isDone; }
        }

        public string error
        {
            get { return m_isDone ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return m_isDone ? m_bytes : new byte[0]; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.LoadFromMemory(bytes); }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public void Dispose()
        {
            m_cancel.Cancel();
        }
    }
}
