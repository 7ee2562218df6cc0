using System;
using System.Runtime.InteropServices;
using Microsoft.SharePoint.Administration;
using SPaDevToolkit.Administration;
using SPaDevToolkit.Diagnostics;
using SPaDevToolkit.Samples.Northwind.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("00D6487F-5247-4340-9E6B-E7740A6AD922")]
    [SupportedServiceApplication(
        NorthwindApplication.SupportedApplicationClassId,
        "1.0.0.0",
        typeof(NorthwindServiceProxy))]
    public sealed class NorthwindApplicationProxy : SPaCslaWebServiceApplicationProxy
    {
        /// <summary>
        /// Parameterless constructor needed for rebuilding the persisted object from storage.
        /// </summary>
        public NorthwindApplicationProxy()
            : base()
        {
        }

        /// <summary>
        /// Called from NorthwindService.CreateProxy and NorthwindServiceProxy.CreateProxy with the
        /// application's Uri.
        /// </summary>
        public NorthwindApplicationProxy(string name, NorthwindServiceProxy serviceProxy, Uri serviceEndpointUri)
            : base(name, serviceProxy, serviceEndpointUri)
        {
        }

        public override string TypeName
        {
            get { return "Northwind Application Proxy"; }
        }

        public override void Provision()
        {
            Logger.WriteTrace(string.Format("Provisioning service application operation proxy '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            try
            {
                base.Provision();
                // Saved after the base step so whatever it changed is stored; a failure in either
                // lands in the catch.
                Update();
                Logger.WriteTrace(string.Format("Finished Provisioning service application operation proxy '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                // Logs with the proxy name and rethrows, so the caller still sees the failure.
                Logger.WriteException(exc, string.Format("Error provisioning service application proxy '{0}'", Name), 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        public override void Unprovision(bool deleteData)
        {
            Logger.WriteTrace(string.Format("Unprovisioning service application operation proxy '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            try
            {
                base.Unprovision(deleteData);
                // Same order as Provision: base step first, then save.
                Update();
                Logger.WriteTrace(string.Format("Finished Unprovisioning service application operation proxy '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, string.Format("Error Unprovisioning service application proxy '{0}'", Name), 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }
    }
}
