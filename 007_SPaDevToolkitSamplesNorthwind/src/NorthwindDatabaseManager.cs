using System;
using SPaDevToolkit.Administration;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Samples.Northwind
{
    /// <summary>
    /// Creates or attaches the Northwind database for a new application. CreateDatabase first
    /// checks the requested name and server through the base IsDatabaseValid and throws SPException
    /// with its reason, then accepts only DBT equal to NorthwindDatabase and throws
    /// ArgumentException for any other type. CreateOrAttachDatabase builds the object with the
    /// given credentials and saves it.
    /// </summary>
    internal class NorthwindDatabaseManager : SPaDatabaseManager<NorthwindApplication, NorthwindService>
    {
        #region Constructors

        public NorthwindDatabaseManager() : base(){}

        #endregion

        #region Overridden Methods

         public override DBT CreateDatabase<DBT>(SPDatabaseParameters parameters)
        {
            string reason = null;
            if (!IsDatabaseValid<NorthwindApplication, NorthwindService>(parameters.Database, parameters.Server, ref reason))
            {
                throw new SPException(reason);
            }

            if (typeof(DBT).Equals(typeof(NorthwindDatabase)))
            {
                NorthwindDatabase db = CreateOrAttachDatabase(parameters);
                // The cast uses as because the return type is the generic DBT; the check above
                // makes it the same type.
                return db as DBT;
            }

            throw new ArgumentException("Cannot create an application database of type " + typeof(DBT).ToString());
        }


       
        #endregion

        #region Database Operations Methods

        /// <summary>
        /// Creates or attaches the Northwind database of the specified name associated with the given database server.
        /// </summary>
        /// <param name="databaseParameters">The Bd setup parameters.</param>
        /// <returns>A Northwind database object.</returns>
        private static NorthwindDatabase CreateOrAttachDatabase(SPDatabaseParameters databaseParameters)
        {
            SPDatabaseServiceInstance databaseServiceInstance = databaseParameters.EnsureServiceInstance();

            NorthwindDatabase db = new NorthwindDatabase(databaseParameters.Database, databaseServiceInstance);

            db.Username = databaseParameters.Username;
            db.Password = databaseParameters.Password;



            // Set true whether the database exists or is new; NorthwindDatabase.Provision clears
            // it after the script runs.
            db.NeedsUpgrade = true;
            // An existing database is saved through Update(true) and a new one through Update().
            if (db.Exists)
            {
                db.Update(true);
            }
            else
            {
                db.Update();
            }

            return db;
        }
         
        #endregion
    }
}
