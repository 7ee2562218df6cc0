/*
 * Persisted child collection of NorthwindApplicationProxy objects under one NorthwindServiceProxy;
 * NorthwindServiceProxy.ApplicationProxies builds one on each read for lookups by name.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("0AF7A388-C497-4413-9C8E-A51AF341E734")]
    internal sealed class NorthwindApplicationProxyCollection : SPPersistedChildCollection<NorthwindApplicationProxy>
    {
        internal NorthwindApplicationProxyCollection(NorthwindServiceProxy serviceProxy)
            : base(serviceProxy)
        {

        }
    }
}
