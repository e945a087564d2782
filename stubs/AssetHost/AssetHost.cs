// Stand-in for the game's asset host (AssetBundleManager.baseUrl): a small HTTP file server on 127.0.0.1 at the
// ASSET_HOST_PORT setting (default 8002) over a folder of icons (icons/<name>.png) and bundles (<name>.unity3d, zips of
// assets, see stubs/UnityEngine/Rendering/WWW.cs). Each request is logged with its answer.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AssetHost
{
    public static class AssetHostServer
    {
        private static HttpListener _listener;

        /// <summary>The folder served: the files shipped with the stand-in.</summary>
        public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "AssetHost");

        public static int Port
        {
            get { return int.TryParse(Environment.GetEnvironmentVariable("ASSET_HOST_PORT"), out int port) ? port : 8002; }
        }

        private static string Prefix
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>Starts the server in this process unless one already answers at Port (or it runs there); true when started here.</summary>
        public static bool StartUnlessAnswering()
        {
            if (_listener != null && _listener.Prefixes.Contains(Prefix))
            {
                return false;
            }
            try
            {
                using (var probe = new TcpClient())
                {
                    probe.Connect(IPAddress.Loopback, Port);
                    return false;
                }
            }
            catch (SocketException)
            {
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            var listener = _listener;
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return true;
        }

        private static void Serve(HttpListener listener)
        {
            while (true)
            {
                var context = listener.GetContext();
                var path = Path.GetFullPath(Path.Combine(Folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                var found = path.StartsWith(Folder + Path.DirectorySeparatorChar) && File.Exists(path);
                context.Response.StatusCode = found ? 200 : 404;
                Console.WriteLine("[AssetHost] GET " + context.Request.Url.AbsolutePath + " " + context.Response.StatusCode);
                try
                {
                    if (found)
                    {
                        var bytes = File.ReadAllBytes(path);
                        context.Response.ContentLength64 = bytes.Length;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
                catch (HttpListenerException)
                {
                }
            }
        }
    }
}
