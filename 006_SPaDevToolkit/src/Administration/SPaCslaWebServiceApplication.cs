using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Administration
{
    /// <summary>
    /// Base of service applications that keep their data in databases of their own.
    /// </summary>
    public abstract class SPaCslaWebServiceApplication : SPIisWebServiceApplication
    {
        #region Constructors

        protected SPaCslaWebServiceApplication()
        {
        }

        protected SPaCslaWebServiceApplication(string name, SPIisWebService service, SPIisWebServiceApplicationPool applicationPool)
            : base(name, service, applicationPool)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The databases of the application.
        /// </summary>
        public abstract List<ISPaWebServiceApplicationDatabase> Databases { get; }

        #endregion

        #region Methods

        /// <summary>
        /// True when one of the application's databases has that name on that server.
        /// </summary>
        public abstract bool IsDatabaseNameInUse(string databaseName, string databaseServerName);

        /// <summary>
        /// A name is valid when it is not empty and no other application of the farm's TService has it (in any
        /// letter case).
        /// </summary>
        public static bool IsServiceApplicationNameValid<TApp, TService>(string name, out string reason)
            where TApp : SPaCslaWebServiceApplication
            where TService : SPIisWebService
        {
            reason = null;
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                reason = "The name of the service application must not be empty.";
                return false;
            }

            TService service = SPFarm.Local.Services.GetValue<TService>();
            if (service != null && service.Applications.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                reason = string.Format("The name '{0}' is already used by another service application.", name);
                return false;
            }
            return true;
        }

        #endregion
    }
}
