using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Samples.Tests
{
    /// <summary>
    /// Starts the site with start.sh, as the README does, on a free loopback port, and ends what it started
    /// </summary>
    public class SiteFixture : IDisposable
    {
        private readonly Process _site;
        private readonly string _baseUrl;

        public SiteFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh")))
            {
                root = Path.GetDirectoryName(root);
            }

            // Port 0 lets the system pick a free port. The listener is stopped so the site can
            // bind the same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _baseUrl = "http://127.0.0.1:" + port + "/";

            // setsid puts the script and the servers it starts in a process group of their own, ended as one in Dispose
            ProcessStartInfo startInfo = new ProcessStartInfo("setsid", "./start.sh") { WorkingDirectory = root, UseShellExecute = false };
            // start.sh receives the chosen port through the PORT environment variable.
            startInfo.EnvironmentVariables["PORT"] = port.ToString();
            _site = Process.Start(startInfo);

            // The loop polls every half second. A failed request is retried only while the three
            // minutes last and the site is still running; otherwise the WebException fails the
            // fixture.
            for (DateTime deadline = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            {
                try
                {
                    Get("default.aspx");
                    return;
                }
                catch (WebException) when (DateTime.Now < deadline && !_site.HasExited)
                {
                }
            }
        }

        public string Get(string page)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadString(_baseUrl + page);
            }
        }

        /// <summary>
        /// Posts the page's form back as a browser does: its hidden fields with the given fields (name, value, ...)
        /// </summary>
        public string Post(string page, string html, params string[] fields)
        {
            NameValueCollection form = new NameValueCollection();
            // This matches hidden inputs whose attributes are written in the order type, name, id,
            // value.
            foreach (Match hidden in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                // The values are HTML-decoded because the page encodes them in the attribute.
                form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            }
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Given fields come in name, value pairs and override hidden fields of the same
                // name.
                form[fields[i]] = fields[i + 1];
            }

            using (WebClient client = new WebClient())
            {
                try
                {
                    return Encoding.UTF8.GetString(client.UploadValues(_baseUrl + page, form));
                }
                catch (WebException e) when (e.Response != null)
                {
                    return "Error " + new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                }
            }
        }

        public void Dispose()
        {
            // The leading minus signals the whole process group, whose id is the script's id
            // because setsid started it.
            Process.Start("kill", "-TERM -- -" + _site.Id).WaitForExit();
            _site.WaitForExit(10000);
        }
    }

    /// <summary>
    /// Every class in the "Site" collection shares one started site. Its tests do not run in
    /// parallel.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
