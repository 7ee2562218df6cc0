/*
 * Feature receiver that sets up and tears down the Northwind service in the SharePoint farm. On
 * activation it registers a logging category, creates the service and its proxy only if the farm
 * lacks them, and then creates a service instance for every server whose role is not Invalid. Each
 * instance is saved, but it is provisioned only on the server running the code. Failures are
 * logged, and the NorthwindServiceFactory removes the service, proxy or instances before the error
 * is rethrown. Deactivation and uninstall both remove the service and everything that depends on
 * it, and uninstall also removes the logging area.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.Practices.SharePoint.Common.Logging;
using SPaDevToolkit.Samples.Northwind;
using SPaDevToolkit.Diagnostics;

namespace Northwind.ServiceApplication
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("8d43f398-9ca7-4676-ab6d-459eb2bed9da")]
    public class NorthwindServiceEventReceiver : SPFeatureReceiver
    {
        
        /// <summary>
        /// The logging category is registered first so that later Logger calls have it, and the
        /// service is created before the proxy and instances because each instance is created
        /// against northwindService.
        /// </summary>
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            try
            {
                AddDiagnosticAreas();
                
                // The feature's parent must be an SPWebService; otherwise the cast throws before
                // anything is created, and the outer catch logs the error.
                var service = (SPWebService) properties.Feature.Parent;
                var factory = new NorthwindServiceFactory(service);
                var farm = service.Farm;

                // Create the service object
                var northwindService = farm.Services.GetValue<NorthwindService>();
                // Recorded so that a proxy failure does not remove a service that was there before
                // activation.
                bool serviceExisted = northwindService != null;

                // An existing service is reused, so activating again does not create a second one.
                if (northwindService == null)
                {
                    try
                    {
                        northwindService = factory.CreateService();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex, "Error creating Northwind Service", 0, EventSeverity.Error, "Northwind", "Service");
                        // Anything left from the failed creation is removed before rethrowing, and
                        // the outer catch then logs the error a second time.
                        factory.RemoveObject(northwindService, false);
                        throw;
                    }

                }
                
               // Create the service proxy
                var northwindServiceProxy = farm.ServiceProxies.GetValue<NorthwindServiceProxy>();

                // The proxy follows the same rule: it is reused if present and created only when
                // missing.
                if (northwindServiceProxy == null)
                {
                    try
                    {
                        northwindServiceProxy = factory.CreateServiceProxy(NorthwindServiceProxy.DefaultName);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex, string.Format("Error creating {0}", NorthwindServiceProxy.DefaultName), 0, EventSeverity.Error, "Northwind", "Service");
                        // The service is removed as well, unless it existed before activation.
                        factory.RemoveObject(northwindServiceProxy, false);
                        if (!serviceExisted)
                            factory.RemoveObject(northwindService, false);
                        throw;
                    }
                    
                }

                // Create the service instance for each server
                bool errOccurredCreatingInstance = false;

                // Servers with role Invalid are skipped.
                var servers = farm.Servers.Where(s => s.Role != SPServerRole.Invalid);
                foreach (var server in servers)
                {
                    NorthwindServiceInstance northwindServiceInstance = null;

                    // A failure on one server does not stop the loop, so every server is tried and
                    // each error is logged before the shared cleanup below.
                    try
                    {
                        northwindServiceInstance = factory.CreateServiceInstance(NorthwindServiceInstance.DefaultName, server, northwindService);
                        northwindServiceInstance.Update();

                        // Instances for other servers are saved with Update but not provisioned
                        // here.
                        if (SPServer.Local.Id == server.Id)
                        {                            
                            northwindServiceInstance.Provision();
                        }
                    }
                    catch (Exception ex)
                    {
                        errOccurredCreatingInstance = true;
                        Logger.WriteException(ex, string.Format("Error creating {0} Instance on {1}", NorthwindServiceInstance.DefaultName, server.Name), 0, EventSeverity.Error, "Northwind", "Service");                                                
                    }
                }

                // Any instance failure removes all instances, the proxy and the service, and
                // fails the activation.
                if (errOccurredCreatingInstance)
                {
                    factory.RemoveServiceInstances(northwindService, false);
                    factory.RemoveObject(northwindServiceProxy, false);
                    factory.RemoveObject(northwindService, false);
                    throw new Exception(string.Format("Error creating {0} Instances. See the server log for details", NorthwindServiceInstance.DefaultName));
                }

            }
            catch (Exception ex)
            {
                // Every activation failure reaches this catch, including ones already logged by
                // inner catches, and rethrowing makes the feature activation fail.
                Logger.WriteException(ex, "Error installing Northwind Service", 0, EventSeverity.Error, "Northwind", "Service");
                throw;
            }
        }

        /// <summary>
        /// Deactivation removes the service even if it existed before activation, while the
        /// diagnostic area stays registered until uninstall.
        /// </summary>
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {

            try
            {
                var service = (SPWebService) properties.Feature.Parent;
                var factory = new NorthwindServiceFactory(service);

                // Remove all Northwind Services from Farm
                factory.RemoveServiceAndAllDependentObjects();
            }
            catch (Exception)
            {
                // The original exception is not attached as an inner exception, so only this
                // generic message is passed on.
                throw new Exception("An error deactivating the feature. See the server log for details");
            }
            
        }

        /// <summary>
        /// Uninstall repeats the removal, then drops the logging area; if the removal throws,
        /// RemoveDiagnosticAreas never runs.
        /// </summary>
        public override void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
            try
            {
                var service = (SPWebService)properties.Feature.Parent;
                var factory = new NorthwindServiceFactory(service);

                // Remove all Northwind Services from Farm
                factory.RemoveServiceAndAllDependentObjects();
                RemoveDiagnosticAreas();
            }
            catch (Exception)
            {
                throw new Exception("An error uninstalling the feature. See the server log for details");
            }                            
        }


        /// <summary>
        /// Adds the "Service" category under the "Northwind" area, the same pair every Logger call
        /// in this class uses.
        /// </summary>
        private void AddDiagnosticAreas()
        {
            try
            {
                //ULS
                AreaManager.AddCategory("Northwind", "Service", true);
                DiagnosticsAreaEventSource.EnsureConfiguredAreasRegistered();
            }
            catch (Exception)
            {
                // No point rethrowing an exception that only affects logging
            }
        }

        /// <summary>
        /// Removing the area also removes its "Service" category.
        /// </summary>
        private void RemoveDiagnosticAreas()
        {
            try
            {                
                //ULS
                AreaManager.RemoveArea("Northwind");
            }
            catch (Exception)
            {
                // No point rethrowing an exception that only affects logging
            }
        }

    }
}
