// Stand-in for the update server: an HTTP listener on 127.0.0.1 that serves a folder the way the program's HostClient reads it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UpdateServerStandIn
{
    /// <summary>
    /// Serves the files of a folder over HTTP on 127.0.0.1. A request path names either a file of the folder (served as is,
    /// e.g. a change log) or a subfolder whose files are named by their version number (e.g. <c>confadm2/307021.exe</c>,
    /// <c>Adm100/73.bin</c>, <c>manAdm100/15.pdf</c>): then the file with the highest number is served.
    /// HEAD answers with an <c>ETag</c> holding that number and no body; GET answers with the file. A missing path is 404.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        private static readonly Regex VersionFileName = new Regex(@"^\d+$");

        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Host and port to put where the program expects the update server's address, e.g. <c>127.0.0.1:50123</c>.</summary>
        public string Address { get; }

        /// <summary>Starts serving <paramref name="folder"/> on 127.0.0.1 at <paramref name="port"/> (0: a free port).</summary>
        public UpdateServer(string folder, int port = 0)
        {
            _folder = Path.GetFullPath(folder);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Address = $"127.0.0.1:{port}";
            _listener.Prefixes.Add($"http://{Address}/");
            _listener.Start();
            Task.Run(AcceptLoopAsync);
        }

        private async Task AcceptLoopAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    // The client went away: nothing to answer.
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            var (filePath, version) = Resolve(Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
            if (filePath == null)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }

            if (version != null)
            {
                response.AddHeader("ETag", $"\"{version}\"");
            }

            var content = File.ReadAllBytes(filePath);
            response.ContentLength64 = content.Length;
            if (context.Request.HttpMethod == "GET")
            {
                response.OutputStream.Write(content, 0, content.Length);
            }

            response.Close();
        }

        /// <summary>The file a request path names, and its version number if it is taken from a versioned subfolder.</summary>
        private (string FilePath, string Version) Resolve(string requestPath)
        {
            var path = Path.GetFullPath(Path.Combine(_folder, requestPath));
            if (!path.StartsWith(_folder, StringComparison.Ordinal))
            {
                return (null, null);
            }

            if (File.Exists(path))
            {
                return (path, null);
            }

            if (!Directory.Exists(path))
            {
                return (null, null);
            }

            var latest = Directory.GetFiles(path)
                .Select(file => (File: file, Name: Path.GetFileNameWithoutExtension(file)))
                .Where(file => VersionFileName.IsMatch(file.Name))
                .OrderByDescending(file => ulong.Parse(file.Name))
                .FirstOrDefault();
            return latest.File == null ? (null, null) : (latest.File, latest.Name);
        }

        /// <summary>Stops serving.</summary>
        public void Dispose()
        {
            _listener.Close();
        }
    }
}
