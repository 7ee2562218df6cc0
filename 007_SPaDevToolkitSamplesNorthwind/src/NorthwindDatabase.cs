/*
 * Defines the Northwind database object and how its schema is created. Provision marks the object
 * Provisioning, runs the SQL script at ProvisioningScriptPath against DatabaseConnectionString
 * with three database options, clears NeedsUpgrade, grants owner access to the database account,
 * then marks it Online, saving each status change. Any exception is logged and rethrown, leaving
 * the last saved status in place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
using SPaDevToolkit.Administration;
using SPaDevToolkit.Samples.Northwind.Diagnostics;
using SPaDevToolkit.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("A7C9C974-950B-468C-BAA0-E154F5BDB292")]
    public sealed class NorthwindDatabase : SPaWebServiceApplicationDatabase
    {
        /// <summary>
        /// Relative path; SPUtility.GetGenericSetupPath turns it into a full path under the setup
        /// folder before the script runs.
        /// </summary>
        public static string ProvisioningScriptPath = @"Template\SQL\Northwind\NorthwindProvision.sql";

        #region Constructors

        /// <summary>
        /// Parameterless constructor needed for rebuilding the persisted object from storage.
        /// </summary>
        public NorthwindDatabase() : base() { }

        public NorthwindDatabase(SPDatabaseParameters northwindDatabaseParameters) : base(northwindDatabaseParameters) { }

        /// <summary>
        /// Used by NorthwindDatabaseManager.CreateOrAttachDatabase with the requested name and the
        /// server's database service instance.
        /// </summary>
        public NorthwindDatabase(string name, SPDatabaseServiceInstance serviceInstance)
            : base(name, serviceInstance)
        {
        }

        #endregion

        #region Overridden Methods

        public override void Provision()
        {
            Logger.WriteTrace(string.Format("Provisioning service application database '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            try
            {





                // Saved before the script runs, so a failure leaves the database recorded as
                // Provisioning.
                Status = SPObjectStatus.Provisioning;
                this.Update();


                Logger.WriteTrace(string.Format("Starting schema provisioning of Northwind database '{0}'", Name), 0,
                                   TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

                //Provision Northwind database
                Dictionary<string, bool> dbOptions = new Dictionary<string, bool>(
                    3 //# of database options
                    );

                // Option names are taken from SPDatabase.SqlDatabaseOption by position; the first
                // is switched off and the other two on.
                dbOptions.Add(SPDatabase.SqlDatabaseOption[2], false);
                dbOptions.Add(SPDatabase.SqlDatabaseOption[7], true);
                dbOptions.Add(SPDatabase.SqlDatabaseOption[23], true);

                SPDatabase.Provision(DatabaseConnectionString, SPUtility.GetGenericSetupPath(ProvisioningScriptPath), dbOptions);
                // Cleared once the script has run; CreateOrAttachDatabase sets it to true when it
                // builds the object.
                NeedsUpgrade = false;




                GrantOwnerAccessToDatabaseAccount();
                Logger.WriteTrace(string.Format("Finished schema provisioning of Northwind database '{0}'", Name), 0,
                                   TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

                Status = SPObjectStatus.Online;
                this.Update();

                Logger.WriteTrace(string.Format("Finished Provisioning service application database '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, "Error provisioning Northwind Application Database", 0, EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        #endregion
    }
}
