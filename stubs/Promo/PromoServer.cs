// Stand-in for the cross-promo web server: a tiny HTTP server on 127.0.0.1 that serves
// promo/<app>/manifest.json and its pictures from the files under Promo/ (copied beside the
// binaries). Requests come either plain (GET /promo/...) or through it as an HTTP proxy
// (GET http://promo-server.example/promo/...), which is how http_proxy points the game at it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Promo
{
    public class PromoServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly string _root;
        private readonly Thread _thread;
        private volatile bool _running = true;

        private PromoServer(int port, string root)
        {
            _root = root;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Loop) { IsBackground = true, Name = "PromoServer" };
            _thread.Start();
        }

        /// <summary>The port it listens on (useful when started with port 0).</summary>
        public int Port { get; }

        /// <summary>The address to put in http_proxy.</summary>
        public string Address => "http://127.0.0.1:" + Port + "/";

        /// <summary>
        /// Starts serving on 127.0.0.1:port (0 picks a free port) from root, by default the Promo
        /// folder beside the binaries.
        /// </summary>
        public static PromoServer Start(int port = 0, string root = null)
        {
            return new PromoServer(port, root ?? Path.Combine(AppContext.BaseDirectory, "Promo"));
        }

        public void Stop()
        {
            _running = false;
            _listener.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Loop()
        {
            while (_running)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                    var requestLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }

                    if (requestLine == null)
                        return;
                    var parts = requestLine.Split(' ');
                    if (parts.Length < 2 || parts[0] != "GET")
                    {
                        Respond(stream, 405, "Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("GET only"));
                        return;
                    }

                    var file = MapToFile(parts[1]);
                    if (file == null || !File.Exists(file))
                    {
                        Console.Error.WriteLine("[Promo] 404 " + parts[1]);
                        Respond(stream, 404, "Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
                        return;
                    }

                    var type = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "application/json";
                    Respond(stream, 200, "OK", type, File.ReadAllBytes(file));
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>Request target (absolute or path form) to a file under the root; null if outside promo/.</summary>
        private string MapToFile(string target)
        {
            var path = target;
            var scheme = path.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                var slash = path.IndexOf('/', scheme + 3);
                path = slash >= 0 ? path.Substring(slash) : "/";
            }

            var query = path.IndexOfAny(new[] { '?', '#' });
            if (query >= 0)
                path = path.Substring(0, query);

            var segments = Uri.UnescapeDataString(path).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length < 2 || segments[0] != "promo")
                return null;
            foreach (var segment in segments)
            {
                if (segment == ".." || segment == ".")
                    return null;
            }

            return Path.Combine(_root, Path.Combine(segments));
        }

        private static void Respond(Stream stream, int code, string reason, string type, byte[] body)
        {
            var head = "HTTP/1.1 " + code + " " + reason + "\r\n" +
                       "Content-Type: " + type + "\r\n" +
                       "Content-Length: " + body.Length + "\r\n" +
                       "Connection: close\r\n\r\n";
            var bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
