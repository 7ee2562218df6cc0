// Stand-in for SharePoint's Microsoft.SharePoint.Utilities.SPUtility: Redirect and GetGenericSetupPath.
using System;
using System.Web;

namespace Microsoft.SharePoint.Utilities
{
    [Flags]
    public enum SPRedirectFlags
    {
        Default = 0,
        UseSource = 1
    }

    public static class SPUtility
    {
        /// <summary>
        /// Redirects the response; with UseSource, to the request's Source value where it has one. Ends the response.
        /// </summary>
        public static bool Redirect(string url, SPRedirectFlags flags, HttpContext context)
        {
            string source = context.Request.QueryString["Source"];
            if ((flags & SPRedirectFlags.UseSource) != 0 && !string.IsNullOrEmpty(source))
                url = source;
            context.Response.Redirect(url, true);
            return true;
        }

        /// <summary>
        /// The path of a file under the installation folder (the hive).
        /// </summary>
        public static string GetGenericSetupPath(string subDirectory)
        {
            return System.IO.Path.Combine(FarmData.Hive, subDirectory.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }
    }
}
