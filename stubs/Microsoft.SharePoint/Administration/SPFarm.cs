// Stand-in for SharePoint's SPFarm and SPServer: the farm object of the farm file, its services, proxies and servers.
using System;
using System.Collections;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public class SPFarm : SPPersistedObject
    {
        [Persisted]
        private Hashtable _Properties;

        /// <summary>
        /// The farm of the farm file, loaded again when another process saved it.
        /// </summary>
        public static SPFarm Local
        {
            get
            {
                FarmData.Refresh();
                return Store.All.OfType<SPFarm>().Single();
            }
        }

        public SPPersistedChildCollection<SPService> Services
        {
            get { return new SPPersistedChildCollection<SPService>(this); }
        }

        public SPPersistedChildCollection<SPServiceProxy> ServiceProxies
        {
            get { return new SPPersistedChildCollection<SPServiceProxy>(this); }
        }

        public SPPersistedChildCollection<SPServer> Servers
        {
            get { return new SPPersistedChildCollection<SPServer>(this); }
        }

        /// <summary>
        /// The farm's property bag, saved with the farm.
        /// </summary>
        public Hashtable Properties
        {
            get { return _Properties ?? (_Properties = new Hashtable()); }
        }

        /// <summary>
        /// The object of that name and exact type under that parent, or null.
        /// </summary>
        public SPPersistedObject GetObject(string name, Guid parentId, Type type)
        {
            return Store.Children(parentId).FirstOrDefault(o => o.GetType() == type && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public enum SPServerRole
    {
        Invalid,
        WebFrontEnd,
        Application,
        SingleServer
    }

    public class SPServer : SPPersistedObject
    {
        [Persisted]
        private SPServerRole _Role;

        /// <summary>
        /// The farm's server of this machine's name (its host name, or the first part of it).
        /// </summary>
        public static SPServer Local
        {
            get { return SPFarm.Local.Servers.FirstOrDefault(s => string.Equals(s.Name.Split('.')[0], Environment.MachineName.Split('.')[0], StringComparison.OrdinalIgnoreCase)); }
        }

        public SPServerRole Role
        {
            get { return _Role; }
        }
    }
}
