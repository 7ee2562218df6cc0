// Stand-in for SharePoint's SPContext: the web of the current request's URL.
using System.Web;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Only Web is offered here; SharePoint's SPContext also has Site, List, Item and further
    /// members.
    /// </summary>
    public class SPContext
    {
        private readonly SPWeb _Web;

        private SPContext(SPWeb web)
        {
            _Web = web;
        }

        public static SPContext Current
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                    return null;
                SPContext current = context.Items["SPContext"] as SPContext;
                if (current == null)
                    context.Items["SPContext"] = current = new SPContext(new SPSite(context.Request.Url.AbsoluteUri).OpenWeb());
                return current;
            }
        }

        public SPWeb Web
        {
            get { return _Web; }
        }
    }
}
