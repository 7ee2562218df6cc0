using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Administration
{
    /// <summary>
    /// Base of the databases of service applications.
    /// </summary>
    public abstract class SPaWebServiceApplicationDatabase : SPDatabase, ISPaWebServiceApplicationDatabase
    {
        #region Constructors

        protected SPaWebServiceApplicationDatabase()
        {
        }

        protected SPaWebServiceApplicationDatabase(SPDatabaseParameters databaseParameters)
            : base(databaseParameters)
        {
        }

        protected SPaWebServiceApplicationDatabase(string name, SPDatabaseServiceInstance serviceInstance)
            : base(name, serviceInstance)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the account of the parameters (null for the farm's account) and saves it.
        /// </summary>
        public void UpdateDatabaseAuth(SPDatabaseParameters databaseParameters)
        {
            Username = databaseParameters.Username;
            Password = databaseParameters.Password;
            Update();
        }

        #endregion
    }
}
