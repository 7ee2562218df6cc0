// Stand-in for SharePoint's Microsoft.SharePoint.SPException.
using System;

namespace Microsoft.SharePoint
{
    public class SPException : Exception
    {
        public SPException(string message) : base(message) { }

        public SPException(string message, Exception innerException) : base(message, innerException) { }
    }
}
