using System;
using SPaDevToolkit.Diagnostics;
using Microsoft.SharePoint.Administration;
using System.Runtime.InteropServices;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;
using SPaDevToolkit.Samples.Northwind.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    /// <summary>
    /// Farm-level parent of every NorthwindApplicationProxy. NorthwindService.CreateProxy finds it
    /// with Farm.GetObject under DefaultName.
    /// </summary>
    [Guid("A0944FB6-DB29-410E-B5BD-43A15048E9C1")]
    [SupportedServiceApplication(
        NorthwindApplication.SupportedApplicationClassId,
        "1.0.0.0",
        typeof(NorthwindApplicationProxy))]
    public sealed class NorthwindServiceProxy : SPIisWebServiceProxy, IServiceProxyAdministration
    {
        #region Properties

        public static string DefaultName { get { return "Northwind Service Proxy"; } }

        #endregion

        #region Constructors

        public NorthwindServiceProxy()
            : base()
        {
        }

        /// <summary>
        /// Names the proxy DefaultName, the name NorthwindService.CreateProxy looks up. A proxy
        /// built with another name is not found there.
        /// </summary>
        public NorthwindServiceProxy(SPFarm farm)
            : this(DefaultName, farm)
        {
        }


        public NorthwindServiceProxy(string name, SPFarm farm)
            : base(farm)
        {
            Name = name;
        }
        #endregion

        #region IServiceProxy Method Implementations

        /// <summary>
        /// Creates a service application proxy of the specified type, with the given name, called by this service, and
        /// pointing at the given service application URI.
        /// </summary>
        /// <param name="serviceApplicationProxyType">The type of the service application proxy to be provisioned.</param>
        /// <param name="name">The name of the service application proxy to be provisioned.</param>
        /// <param name="serviceApplicationUri">The URI of the service application the service application proxy is pointing at.</param>
        /// <param name="provisioningContext">The provisioning context.</param>
        /// <returns>
        /// A service application proxy object instance of the given type.
        /// </returns>
        /// <exception cref="NotSupportedException">serviceApplicationProxyType is not of type <see cref="NorthwindApplicationProxy"/>.</exception>
        public SPServiceApplicationProxy CreateProxy(
            Type serviceApplicationProxyType,
            string name,
            Uri serviceApplicationUri,
            SPServiceProvisioningContext provisioningContext
            )
        {
            // Only NorthwindApplicationProxy is accepted. Unlike NorthwindService.CreateProxy,
            // there is no lookup of an existing proxy, so each call builds a new object.
            if (serviceApplicationProxyType != typeof(NorthwindApplicationProxy)) throw new NotSupportedException();

            return new NorthwindApplicationProxy(name, this, serviceApplicationUri);
        }

        /// <summary>
        /// Gets the name and description of the specified service application proxy type.
        /// </summary>
        /// <param name="serviceApplicationProxyType">The type of the service application proxy for which a
        /// name and description is requested.</param>
        /// <returns>
        /// The type name and type description of the proxy type.
        /// </returns>
        /// <exception cref="NotSupportedException">serviceApplicationProxyType is not of type
        /// <see cref="NorthwindApplicationProxy"/>.</exception>
        public SPPersistedTypeDescription GetProxyTypeDescription(
            Type serviceApplicationProxyType
            )
        {
            if (serviceApplicationProxyType != typeof(NorthwindApplicationProxy))
            {
                throw new NotSupportedException();
            }

            // Type name and description come from the static fields below.
            return new SPPersistedTypeDescription(
                ServiceApplicationProxyDefaultTypeName,
                ServiceApplicationProxyDefaultTypeDescription);
        }

        /// <summary>
        /// Gets all provisionable service application proxy types supported by this service.
        /// </summary>
        /// <returns>
        /// The list of provisionable service application proxy types.
        /// </returns>
        public Type[] GetProxyTypes()
        {
            return new Type[] { typeof(NorthwindApplicationProxy) };
        }
        #endregion

        #region Administration objects

        #region Default Service proxy properties

        public static string ServiceApplicationProxyDefaultTypeName = "Northwind Application";

        public static string ServiceApplicationProxyDefaultTypeDescription = "Manages a Northwind Service";      

        #endregion

        /// <summary>
        /// Returns a new wrapper on every read. Lookups go through the persisted children of this
        /// proxy.
        /// </summary>
        internal NorthwindApplicationProxyCollection ApplicationProxies
        {
            get
            {
                return new NorthwindApplicationProxyCollection(this);
            }
        }

        #endregion
    }
}
