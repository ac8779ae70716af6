/*
 * Starts the site and talks to it over HTTP. Site binds a free loopback port, runs run.sh from the
 * nearest directory above the test binaries that holds it, and polls Error.aspx until the site
 * answers, the process exits or three minutes pass. Dispose then stops it with SIGTERM. Browser
 * keeps cookies and the last page's HTML and final URL, and builds postbacks from that HTML, so
 * Post, Rows and Name work only after a Get or Post has loaded a page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace FlappyBird.Tests
{
    /// <summary>The site as the README starts it: run.sh on a free port, stopped with SIGTERM.</summary>
    public class Site : IDisposable
    {
        readonly Process run;
        readonly StringBuilder log = new StringBuilder();
        public string Url { get; }

        public Site()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped at once so that
            // run.sh can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}/";

            // Walks up from the binaries' directory. Path.GetDirectoryName gives null at the root,
            // so if run.sh is found nowhere, Path.Combine throws.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "run.sh"))) root = Path.GetDirectoryName(root);
            var start = new ProcessStartInfo("bash", "run.sh")
            {
                WorkingDirectory = root, UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardError = true
            };
            start.EnvironmentVariables["PORT"] = port.ToString();
            run = Process.Start(start);
            // Both streams go to log, so a startup failure can report what run.sh printed.
            run.OutputDataReceived += (s, e) => log.AppendLine(e.Data);
            run.ErrorDataReceived += (s, e) => log.AppendLine(e.Data);
            run.BeginOutputReadLine();
            run.BeginErrorReadLine();

            // Polls every 500 ms. A failed request is swallowed while time remains and the process
            // is still running. Otherwise the error is rethrown with the captured log. Get throws
            // on non-success statuses, so only a successful answer returns.
            for (var until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            {
                try { new Browser(Url).Get("Error.aspx"); return; }
                catch (Exception) when (DateTime.Now < until && !run.HasExited) { }
                catch (Exception ex) { throw new Exception("run.sh did not serve the site:\n" + log, ex); }
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM through kill, then waits up to 30 seconds for run.sh to exit.
            Process.Start("kill", "-TERM " + run.Id).WaitForExit();
            run.WaitForExit(30000);
        }
    }

    /// <summary>Cookies, and postbacks that carry the page's hidden fields and the controls' names.</summary>
    public class Browser
    {
        readonly HttpClient http;
        public string Html { get; private set; }
        public Uri Location { get; private set; }

        public Browser(string url)
        {
            // Each Browser has its own CookieContainer, so its session cookie carries across its
            // requests and is kept apart from other Browsers.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(url) };
        }

        public string Get(string path) => Read(http.GetAsync(path).Result);

        /// <summary>Posts the game page back with a name, the hidden score and the button pressed.</summary>
        public string Post(string playerName, string score, string button)
        {
            // Copies every hidden input, such as view state, with its HTML-decoded value.
            // ToDictionary throws if two hidden inputs share a name.
            var fields = Regex.Matches(Html, "<input [^>]*type=\"hidden\"[^>]*>").Cast<Match>()
                .ToDictionary(m => Attr(m.Value, "name"), m => WebUtility.HtmlDecode(Attr(m.Value, "value")));
            // Controls are posted under their full generated names, which are found in the page by
            // the id they end with.
            fields[Name("hdnCurrentScore")] = score;
            fields[Name("txtPlayerName")] = playerName;
            // The pressed button is recognised by its name being present in the form. Its value
            // here is simply the id.
            fields[Name(button)] = button;
            return Read(http.PostAsync("Default.aspx", new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>The score board's rows: rank, name and score.</summary>
        public List<string[]> Rows() => Regex.Matches(Html, "<tr>\\s*<td>(.*?)</td><td>(.*?)</td><td>(.*?)</td>").Cast<Match>()
            .Select(m => new[] { 1, 2, 3 }.Select(i => WebUtility.HtmlDecode(m.Groups[i].Value)).ToArray()).ToList();

        /// <summary>
        /// Location is the URI of the request that produced the response. After HttpClient follows
        /// redirects, this is the final page, which the error tests check.
        /// </summary>
        string Read(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            Location = response.RequestMessage.RequestUri;
            return Html = response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Matches a name attribute ending in "$" plus id. With no match it yields an empty string.
        /// </summary>
        string Name(string id) => Regex.Match(Html, "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;

        /// <summary>
        /// Returns the attribute's quoted value, or an empty string when the attribute is absent.
        /// </summary>
        static string Attr(string input, string name) => Regex.Match(input, name + "=\"([^\"]*)\"").Groups[1].Value;
    }
}
