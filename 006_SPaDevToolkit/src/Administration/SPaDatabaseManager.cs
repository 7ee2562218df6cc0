using System.Linq;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Administration
{
    /// <summary>
    /// Creates or attaches the databases of the TApp applications of TService.
    /// </summary>
    public abstract class SPaDatabaseManager<TApp, TService>
        where TApp : SPaCslaWebServiceApplication
        where TService : SPIisWebService
    {
        #region Methods

        public abstract DBT CreateDatabase<DBT>(SPDatabaseParameters parameters)
            where DBT : SPaWebServiceApplicationDatabase;

        /// <summary>
        /// A database is valid when it has a name and no TA application of the farm's TS uses that name on that
        /// server; otherwise reason says why.
        /// </summary>
        protected static bool IsDatabaseValid<TA, TS>(string databaseName, string databaseServerName, ref string reason)
            where TA : SPaCslaWebServiceApplication
            where TS : SPIisWebService
        {
            if (string.IsNullOrEmpty(databaseName))
            {
                reason = "The name of the database must not be empty.";
                return false;
            }

            TS service = SPFarm.Local.Services.GetValue<TS>();
            TA user = service == null ? null : service.Applications.OfType<TA>().FirstOrDefault(a => a.IsDatabaseNameInUse(databaseName, databaseServerName));
            if (user != null)
            {
                reason = string.Format("The database '{0}' on '{1}' is already used by the service application '{2}'.", databaseName, databaseServerName, user.Name);
                return false;
            }
            return true;
        }

        #endregion
    }
}
