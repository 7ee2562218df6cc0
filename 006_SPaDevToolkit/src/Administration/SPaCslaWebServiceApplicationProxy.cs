using System;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Administration
{
    /// <summary>
    /// Base of the proxies through which sites reach an SPaCslaWebServiceApplication.
    /// </summary>
    public abstract class SPaCslaWebServiceApplicationProxy : SPIisWebServiceApplicationProxy
    {
        #region Constructors

        protected SPaCslaWebServiceApplicationProxy()
        {
        }

        protected SPaCslaWebServiceApplicationProxy(string name, SPIisWebServiceProxy serviceProxy, Uri serviceEndpointUri)
            : base(name, serviceProxy, serviceEndpointUri)
        {
        }

        #endregion
    }
}
