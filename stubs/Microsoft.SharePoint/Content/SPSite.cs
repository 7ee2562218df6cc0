// Stand-in for SharePoint's SPSite: the site collection whose URL the request URL starts with.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        private readonly XElement _Element;
        private readonly string _RequestUrl;

        public SPSite(string requestUrl)
        {
            FarmData.Refresh();
            _RequestUrl = FarmData.Trim(new Uri(requestUrl).GetLeftPart(UriPartial.Path));
            _Element = FarmData.Root.Elements("Site")
                .Where(s => IsUnder(_RequestUrl, (string)s.Attribute("Url")))
                .OrderByDescending(s => ((string)s.Attribute("Url")).Length)
                .FirstOrDefault();
            if (_Element == null)
                throw new FileNotFoundException(string.Format("The Web application at {0} could not be found. Verify that you have typed the URL correctly. If the URL should be serving existing content, the system administrator may need to add a new request URL mapping to the intended application.", requestUrl));
        }

        internal static bool IsUnder(string url, string baseUrl)
        {
            string root = FarmData.Trim(baseUrl);
            url = Uri.UnescapeDataString(url);
            return url == root || url.StartsWith(root + "/");
        }

        internal XElement Element
        {
            get { return _Element; }
        }

        public Guid ID
        {
            get { return (Guid)_Element.Attribute("ID"); }
        }

        public string HostName
        {
            get { return new Uri((string)_Element.Attribute("Url")).Host; }
        }

        public bool IISAllowsAnonymous
        {
            get { return (bool?)_Element.Attribute("IISAllowsAnonymous") ?? false; }
        }

        public SPWeb RootWeb
        {
            get { return new SPWeb(this, _Element.Elements("Web").First(w => FarmData.Trim((string)w.Attribute("Url")) == FarmData.Trim((string)_Element.Attribute("Url")))); }
        }

        /// <summary>
        /// Opens the deepest web that the request URL lies under.
        /// </summary>
        public SPWeb OpenWeb()
        {
            return new SPWeb(this, _Element.Elements("Web")
                .Where(w => IsUnder(_RequestUrl, (string)w.Attribute("Url")))
                .OrderByDescending(w => ((string)w.Attribute("Url")).Length)
                .First());
        }

        /// <summary>
        /// Does nothing here, unlike SharePoint, where SPSite.Dispose releases the resources the
        /// site object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
