/*
 * Runs webhost.sh on a free loopback port and talks to it the way a browser submits forms. Get and
 * Post both go through Send, which records the last response's status, Location header and body in
 * Status, Location and Page. Post builds its form body from the current Page, so it needs an
 * earlier Get or Post of the same form. Start polls until the host answers. Dispose kills the
 * process and disposes the Host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// The web host (webhost.sh) on a fresh hive and a free port, and a browser's way with its forms: a post
    /// sends the page's hidden, text and checked inputs, the values given and the button pressed.
    /// </summary>
    public sealed class WebHost : IDisposable
    {
        public readonly Host Host = new Host();
        public readonly string Site;
        private Process _Server;

        public WebHost()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the web
            // host can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Host.Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Site = "http://127.0.0.1:" + Host.Port;
        }

        public void Start()
        {
            _Server = Host.Start("webhost.sh");
            // Both output streams are drained in the background and the results discarded, so the
            // child never blocks on a full pipe.
            _Server.StandardOutput.ReadToEndAsync();
            _Server.StandardError.ReadToEndAsync();
            // Any HTTP answer, even an error status, ends the wait. Only a WebException without a
            // response leads to a retry, giving up after 120 tries 500 ms apart.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    Get("/");
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(500);
                }
            }
            throw new TimeoutException("The web host did not answer.");
        }

        /// <summary>
        /// These hold the last response. Location is filled on redirects because Send turns
        /// auto-redirect off.
        /// </summary>
        public int Status;
        public string Location;
        public string Page;

        public string Get(string url)
        {
            return Send(WebRequest.Create(Site + url) as HttpWebRequest, null);
        }

        public string Post(string url, Dictionary<string, string> values, string button)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Only self-closing inputs are matched. Inputs that are unnamed, disabled or submit
            // are skipped, as are radios and checkboxes without checked=, so an unchecked
            // "Approved" radio sends nothing. A missing value sends "".
            foreach (Match input in Regex.Matches(Page, "<input ([^>]*)/>"))
            {
                string attributes = input.Groups[1].Value;
                string name = Attribute(attributes, "name");
                string type = Attribute(attributes, "type");
                if (name == null || attributes.Contains("disabled=") || type == "submit" || (type == "radio" || type == "checkbox") && !attributes.Contains("checked="))
                    continue;
                fields[name] = Attribute(attributes, "value") ?? string.Empty;
            }
            // The textarea text runs up to the first '<'. A newline right after the opening tag is
            // not sent.
            foreach (Match area in Regex.Matches(Page, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>\r?\n?([^<]*)</textarea>"))
                fields[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value);
            foreach (Match select in Regex.Matches(Page, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The selected option is used, or else the first option's value.
                Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                fields[WebUtility.HtmlDecode(select.Groups[1].Value)] = WebUtility.HtmlDecode((option.Success ? option : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"")).Groups[1].Value);
            }
            // Given values override what the page holds. The pressed button is sent with the value
            // "OK".
            foreach (KeyValuePair<string, string> value in values)
                fields[value.Key] = value.Value;
            fields[button] = "OK";

            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
                body.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value)).Append('&');
            HttpWebRequest request = WebRequest.Create(Site + url) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            return Send(request, Encoding.UTF8.GetBytes(body.ToString()));
        }

        /// <summary>
        /// Returns the HTML-decoded value of name="..." in an attribute string, or null when there
        /// is none.
        /// </summary>
        public static string Attribute(string attributes, string name)
        {
            Match match = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        private string Send(HttpWebRequest request, byte[] body)
        {
            // Auto-redirect is off so that tests see a 302 and its Location instead of the next
            // page.
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (body != null)
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Status = (int)response.StatusCode;
                Location = response.Headers["Location"];
                return Page = reader.ReadToEnd();
            }
        }

        public void Dispose()
        {
            // The process is killed only while it is still running.
            if (_Server != null && !_Server.HasExited)
                _Server.Kill();
            Host.Dispose();
        }
    }
}
