// Stand-in for SharePoint's service classes: services and their instances on servers, service proxies, service
// applications and their proxies, application pools, the default proxy group and the administration types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public enum SPIisWebServiceBindingType
    {
        Http,
        Https
    }

    public interface IServiceAdministration
    {
        SPServiceApplication CreateApplication(string name, Type serviceApplicationType, SPServiceProvisioningContext provisioningContext);

        SPServiceApplicationProxy CreateProxy(string name, SPServiceApplication serviceApplication, SPServiceProvisioningContext provisioningContext);

        SPPersistedTypeDescription GetApplicationTypeDescription(Type serviceApplicationType);

        Type[] GetApplicationTypes();
    }

    public interface IServiceProxyAdministration
    {
        SPServiceApplicationProxy CreateProxy(Type serviceApplicationProxyType, string name, Uri serviceApplicationUri, SPServiceProvisioningContext provisioningContext);

        SPPersistedTypeDescription GetProxyTypeDescription(Type serviceApplicationProxyType);

        Type[] GetProxyTypes();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedServiceApplicationAttribute : Attribute
    {
        /// <summary>
        /// This stub drops all three arguments, unlike SharePoint, where the attribute keeps them
        /// and exposes them as properties.
        /// </summary>
        public SupportedServiceApplicationAttribute(string serviceApplicationClassId, string serviceApplicationMinimumVersion, Type serviceApplicationProxyType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IisWebServiceApplicationBackupBehaviorAttribute : Attribute
    {
    }

    public class SPAdministrationLink
    {
        private readonly string _Url;

        public SPAdministrationLink(string url)
        {
            _Url = url;
        }

        public string Url
        {
            get { return _Url; }
        }
    }

    public sealed class SPPersistedTypeDescription
    {
        private readonly string _Name;
        private readonly string _Description;

        public SPPersistedTypeDescription(string name, string description)
        {
            _Name = name;
            _Description = description;
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Description
        {
            get { return _Description; }
        }
    }

    /// <summary>
    /// What SharePoint's administration hands to a service that creates an application: the pool it runs in.
    /// </summary>
    public sealed class SPServiceProvisioningContext
    {
        private readonly SPIisWebServiceApplicationPool _Pool;

        public SPServiceProvisioningContext(SPIisWebServiceApplicationPool iisWebServiceApplicationPool)
        {
            _Pool = iisWebServiceApplicationPool;
        }

        public SPIisWebServiceApplicationPool IisWebServiceApplicationPool
        {
            get { return _Pool; }
        }
    }

    public class SPService : SPPersistedObject
    {
        protected SPService()
        {
        }

        protected SPService(string name, SPFarm farm) : base(name, farm)
        {
        }

        public virtual SPAdministrationLink GetCreateApplicationLink(Type serviceApplicationType)
        {
            return null;
        }

        /// <summary>
        /// The instances of this service on the farm's servers.
        /// </summary>
        public IEnumerable<SPServiceInstance> Instances
        {
            get { return Store.All.OfType<SPServiceInstance>().Where(i => i.Service != null && i.Service.Id == Id).ToList(); }
        }

        public SPPersistedChildCollection<SPServiceApplication> Applications
        {
            get { return new SPPersistedChildCollection<SPServiceApplication>(this); }
        }
    }

    /// <summary>
    /// The farm's web service, the parent of a farm-scoped feature.
    /// </summary>
    public class SPWebService : SPService
    {
        internal SPWebService(SPFarm farm) : base(string.Empty, farm)
        {
        }
    }

    public class SPIisWebService : SPService
    {
        protected SPIisWebService()
        {
        }

        protected SPIisWebService(SPFarm farm) : base(string.Empty, farm)
        {
        }
    }

    public class SPServiceInstance : SPPersistedObject
    {
        [Persisted]
        private SPService _Service;

        protected SPServiceInstance()
        {
        }

        /// <summary>
        /// An instance is stopped (Disabled) until it is provisioned.
        /// </summary>
        protected SPServiceInstance(SPServer server, SPService service) : base(string.Empty, server)
        {
            _Service = service;
            Status = SPObjectStatus.Disabled;
        }

        public SPService Service
        {
            get { return _Service; }
        }

        /// <summary>
        /// Starts the instance on its server.
        /// </summary>
        public override void Provision()
        {
            Status = SPObjectStatus.Online;
            Update();
        }

        public override void Unprovision()
        {
            Status = SPObjectStatus.Disabled;
            Update();
        }
    }

    public class SPIisWebServiceInstance : SPServiceInstance
    {
        protected SPIisWebServiceInstance()
        {
        }

        protected SPIisWebServiceInstance(SPServer server, SPIisWebService service) : base(server, service)
        {
        }
    }

    public class SPServiceProxy : SPPersistedObject
    {
        protected SPServiceProxy()
        {
        }

        protected SPServiceProxy(string name, SPFarm farm) : base(name, farm)
        {
        }
    }

    public class SPIisWebServiceProxy : SPServiceProxy
    {
        protected SPIisWebServiceProxy()
        {
        }

        protected SPIisWebServiceProxy(SPFarm farm) : base(string.Empty, farm)
        {
        }
    }

    public class SPIisWebServiceApplicationPool : SPPersistedObject
    {
        internal SPIisWebServiceApplicationPool(string name, SPFarm farm) : base(name, farm)
        {
        }
    }

    public class SPServiceApplication : SPPersistedObject
    {
        protected SPServiceApplication()
        {
        }

        protected SPServiceApplication(string name, SPService service) : base(name, service)
        {
        }

        public virtual Guid ApplicationClassId
        {
            get { return GetType().GUID; }
        }

        public virtual SPAdministrationLink ManageLink
        {
            get { return null; }
        }

        public virtual SPAdministrationLink PropertiesLink
        {
            get { return null; }
        }

        public override void Unprovision()
        {
            Unprovision(false);
        }

        public virtual void Unprovision(bool deleteData)
        {
        }
    }

    public class SPIisWebServiceApplication : SPServiceApplication
    {
        [Persisted]
        private SPIisWebServiceApplicationPool _ApplicationPool;
        [Persisted]
        private List<string> _Endpoints;

        protected SPIisWebServiceApplication()
        {
        }

        protected SPIisWebServiceApplication(string name, SPIisWebService service, SPIisWebServiceApplicationPool applicationPool) : base(name, service)
        {
            _ApplicationPool = applicationPool;
        }

        public SPIisWebServiceApplicationPool ApplicationPool
        {
            get { return _ApplicationPool; }
            set { _ApplicationPool = value; }
        }

        /// <summary>
        /// Adds an endpoint, kept as "name binding relative address".
        /// </summary>
        public void AddServiceEndpoint(string name, SPIisWebServiceBindingType bindingType)
        {
            AddServiceEndpoint(name, bindingType, string.Empty);
        }

        public void AddServiceEndpoint(string name, SPIisWebServiceBindingType bindingType, string relativeAddress)
        {
            if (_Endpoints == null)
                _Endpoints = new List<string>();
            _Endpoints.Add(string.Join(" ", name, bindingType, relativeAddress).Trim());
        }

        /// <summary>
        /// The address of the application's first endpoint on the web services site of the local server.
        /// </summary>
        public Uri Uri
        {
            get
            {
                string[] endpoint = (_Endpoints == null || _Endpoints.Count == 0 ? "http Http" : _Endpoints[0]).Split(' ');
                bool https = endpoint[1] == SPIisWebServiceBindingType.Https.ToString();
                return new Uri(string.Format("{0}://{1}:{2}/{3}/{4}", https ? "https" : "http", Environment.MachineName.ToLowerInvariant(), https ? 32844 : 32843, Id.ToString("N"), endpoint.Length > 2 ? endpoint[2] : string.Empty));
            }
        }
    }

    public class SPServiceApplicationProxy : SPPersistedObject
    {
        protected SPServiceApplicationProxy()
        {
        }

        protected SPServiceApplicationProxy(string name, SPServiceProxy serviceProxy) : base(name, serviceProxy)
        {
        }

        public override void Unprovision()
        {
            Unprovision(false);
        }

        public virtual void Unprovision(bool deleteData)
        {
        }
    }

    public class SPIisWebServiceApplicationProxy : SPServiceApplicationProxy
    {
        [Persisted]
        private Uri _ServiceEndpointUri;

        protected SPIisWebServiceApplicationProxy()
        {
        }

        protected SPIisWebServiceApplicationProxy(string name, SPIisWebServiceProxy serviceProxy, Uri serviceEndpointUri) : base(name, serviceProxy)
        {
            _ServiceEndpointUri = serviceEndpointUri;
        }
    }

    /// <summary>
    /// The farm's default group of service application proxies, which web applications connect to.
    /// </summary>
    public class SPServiceApplicationProxyGroup : SPPersistedObject
    {
        [Persisted]
        private List<string> _Proxies;

        private SPServiceApplicationProxyGroup(SPFarm farm) : base(string.Empty, farm)
        {
        }

        public static SPServiceApplicationProxyGroup Default
        {
            get
            {
                SPFarm farm = SPFarm.Local;
                return (SPServiceApplicationProxyGroup)farm.GetObject(string.Empty, farm.Id, typeof(SPServiceApplicationProxyGroup)) ?? new SPServiceApplicationProxyGroup(farm);
            }
        }

        public IEnumerable<SPServiceApplicationProxy> Proxies
        {
            get { return (_Proxies ?? new List<string>()).Select(id => Store.Get(new Guid(id))).OfType<SPServiceApplicationProxy>(); }
        }

        public void Add(SPServiceApplicationProxy serviceApplicationProxy)
        {
            if (_Proxies == null)
                _Proxies = new List<string>();
            _Proxies.Add(serviceApplicationProxy.Id.ToString());
        }
    }
}
