// Stand-in for the kidsearch service on 127.0.0.1 at a free port: the allow-list check from the
// hosts in allowlist.txt, the stop page, and a small page for every other address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TorveNia.Host
{
    public sealed class KidsearchService
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _allowedHosts;

        public KidsearchService(string allowListPath)
        {
            _allowedHosts = File.ReadAllLines(allowListPath)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && !line.StartsWith("#"))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public string BaseUrl { get; }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"[kidsearch] {e.Message}");
                }
            }
        }

        /// <summary>
        /// /api/check?url= answers {"Valid":…,"URL":…}, the URL being the stop page for a refused
        /// host; any other path gets a page whose title names the search term or the path.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var url = request.QueryString["url"];
            string body;

            if (path == "/api/check")
            {
                var valid = Uri.TryCreate(url, UriKind.Absolute, out var uri) && _allowedHosts.Contains(uri.Host);
                var answer = valid ? url : $"{BaseUrl}/stop/?url={Uri.EscapeDataString(url ?? "")}";
                body = JsonSerializer.Serialize(new { Valid = valid, URL = answer });
                context.Response.ContentType = "application/json";
            }
            else
            {
                var title = path == "/stop/" ? "Seite gesperrt" : request.QueryString["s"] ?? path;
                body = $"<html><head><title>{WebUtility.HtmlEncode(title)}</title></head><body>{WebUtility.HtmlEncode(url ?? title)}</body></html>";
                context.Response.ContentType = "text/html; charset=utf-8";
            }

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
