// Stand-in for the game's backend server: an HttpListener on 127.0.0.1 that answers the SPASProtocol requests and serves the asset bundle and its version.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class BackendServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        readonly string m_dataFolder;
        byte[] m_bundle;
        string m_bundleVersion;

        /// <summary>Serves the files of dataFolder as the bundle; by default the program's Resources/LogicData. Keeps the accounts in accountsFile if one is named.</summary>
        public BackendServer(string dataFolder = null, string accountsFile = null)
        {
            m_dataFolder = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources", "LogicData");
            m_accountsFile = accountsFile;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = string.Format("http://127.0.0.1:{0}/", port);
            m_listener.Prefixes.Add(Url);
        }

        public string Url { get; private set; }

        /// <summary>The folder URL the service status names: it holds "version" and "logicdata".</summary>
        public string BundleUrl
        {
            get { return Url + "bundle/"; }
        }

        public string BundleVersion
        {
            get
            {
                buildBundle();
                return m_bundleVersion;
            }
        }

        public BackendServer Start()
        {
            loadAccounts();
            m_listener.Start();
            Task.Run(listen);
            return this;
        }

        async Task listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => serve(context));
            }
        }

        void serve(HttpListenerContext context)
        {
            try
            {
                byte[] body = answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, readBody(context.Request));
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                Console.Error.WriteLine("server: " + e);
            }
            finally
            {
                context.Response.Close();
            }
        }

        static byte[] readBody(HttpListenerRequest request)
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            return body.ToArray();
        }

        byte[] answer(string method, string path, byte[] body)
        {
            switch (path)
            {
                case "/bundle/version":
                    return Encoding.UTF8.GetBytes(BundleVersion);
                case "/bundle/logicdata":
                    buildBundle();
                    return m_bundle;
            }
            return method == "POST" ? answerRequest(body) : null;
        }

        /// <summary>Zips the data folder; the version is a hash of the files' names and contents.</summary>
        void buildBundle()
        {
            lock (m_listener)
            {
                if (m_bundle != null)
                {
                    return;
                }
                var zip = new MemoryStream();
                var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    foreach (var file in Directory.GetFiles(m_dataFolder).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        var bytes = File.ReadAllBytes(file);
                        hash.AppendData(Encoding.UTF8.GetBytes(Path.GetFileName(file)));
                        hash.AppendData(bytes);
                        using (var entry = archive.CreateEntry(Path.GetFileName(file)).Open())
                        {
                            entry.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                m_bundle = zip.ToArray();
                m_bundleVersion = Convert.ToHexString(hash.GetHashAndReset()).Substring(0, 16);
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
