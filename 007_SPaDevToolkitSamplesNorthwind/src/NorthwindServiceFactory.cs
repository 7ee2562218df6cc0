using System.Linq;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Samples.Northwind
{
    /// <summary>
    /// Creates the farm objects of the Northwind service and removes them again, in the farm of the
    /// given web service.
    /// </summary>
    public sealed class NorthwindServiceFactory
    {
        #region Fields

        private readonly SPFarm _Farm;

        #endregion

        #region Constructors

        public NorthwindServiceFactory(SPWebService webService)
        {
            _Farm = webService.Farm;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates and saves the farm's Northwind service.
        /// </summary>
        public NorthwindService CreateService()
        {
            NorthwindService service = new NorthwindService(_Farm);
            service.Update();
            return service;
        }

        /// <summary>
        /// Creates and saves the farm's Northwind service proxy under the given name.
        /// </summary>
        public NorthwindServiceProxy CreateServiceProxy(string name)
        {
            NorthwindServiceProxy serviceProxy = new NorthwindServiceProxy(name, _Farm);
            serviceProxy.Update();
            return serviceProxy;
        }

        /// <summary>
        /// The instance of that name on the server, a new one (not yet saved) when the server has
        /// none.
        /// </summary>
        public NorthwindServiceInstance CreateServiceInstance(string name, SPServer server, NorthwindService service)
        {
            NorthwindServiceInstance instance = (NorthwindServiceInstance)_Farm.GetObject(name, server.Id, typeof(NorthwindServiceInstance));
            return instance ?? new NorthwindServiceInstance(name, server, service);
        }

        /// <summary>
        /// Unprovisions and deletes the object; a null object is nothing to remove. deleteData also
        /// drops the data of an application.
        /// </summary>
        public void RemoveObject(SPPersistedObject persistedObject, bool deleteData)
        {
            if (persistedObject == null)
                return;

            SPServiceApplication application = persistedObject as SPServiceApplication;
            if (application != null)
                application.Unprovision(deleteData);
            else
                persistedObject.Unprovision();
            persistedObject.Delete();
        }

        /// <summary>
        /// Removes the instances of the service from every server.
        /// </summary>
        public void RemoveServiceInstances(NorthwindService service, bool deleteData)
        {
            if (service == null)
                return;

            foreach (SPServiceInstance instance in service.Instances)
                RemoveObject(instance, deleteData);
        }

        /// <summary>
        /// Removes the applications with their data, the application proxies, the instances, the
        /// service proxy and the service.
        /// </summary>
        public void RemoveServiceAndAllDependentObjects()
        {
            NorthwindService service = _Farm.Services.GetValue<NorthwindService>();
            NorthwindServiceProxy serviceProxy = _Farm.ServiceProxies.GetValue<NorthwindServiceProxy>();

            if (service != null)
                foreach (SPServiceApplication application in service.Applications.ToList())
                    RemoveObject(application, true);
            if (serviceProxy != null)
                foreach (NorthwindApplicationProxy applicationProxy in serviceProxy.ApplicationProxies.ToList())
                    RemoveObject(applicationProxy, true);
            RemoveServiceInstances(service, true);
            RemoveObject(serviceProxy, false);
            RemoveObject(service, false);
        }

        #endregion
    }
}
