/*
 * Defines the Northwind service application, a persisted farm object that owns one
 * NorthwindDatabase and reports it as its only database. Create checks its arguments and the name,
 * has NorthwindDatabaseManager create or attach the database, builds the application, saves it,
 * adds http and https endpoints and saves again; if a later step fails after the object was
 * stored, the catch deletes it. Provision and Unprovision move Status through Provisioning or
 * Unprovisioning to Online or Disabled, saving each change, and provision or drop the database
 * along the way. The overridden Update saves the database first while its WasCreated flag is
 * false, so the two objects are stored together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SPaDevToolkit.Administration;
using SPaDevToolkit.Diagnostics;
using Microsoft.SharePoint.Administration;
using SPaDevToolkit.Samples.Northwind.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("00D6487F-5247-4340-9E6B-E7740A6AD922")]
    [IisWebServiceApplicationBackupBehavior]
    public sealed class NorthwindApplication : SPaCslaWebServiceApplication
    {
        #region Constants

        /// <summary>
        /// Returned by ApplicationClassId and named in the SupportedServiceApplication attribute of
        /// NorthwindApplicationProxy and NorthwindServiceProxy, which is how those proxy types are
        /// tied to this application type; all three uses must keep the same value.
        /// </summary>
        internal const string SupportedApplicationClassId = "6C12856E-3CA9-4D0D-85AD-FEA81DD830EE";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Marked Persisted so the database reference is stored with the application; it is
        /// assigned only in the constructor, and Databases, Update, Delete, Provision and
        /// Unprovision all read it.
        /// </summary>
        [Persisted]
        private NorthwindDatabase _NorthwindDatabase;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Private, so new applications come only from Create, which checks the arguments and
        /// builds the database before calling this.
        /// </summary>
        private NorthwindApplication(
            string name,
            NorthwindService service,
            SPIisWebServiceApplicationPool applicationPool,
            NorthwindDatabase northwindDatabase)
            : base(name, service, applicationPool)
        {
            _NorthwindDatabase = northwindDatabase;
        }

        #endregion Constructors

        #region Default NorthwindApplication Data

        /// <summary>
        /// TypeName returns this text, and NorthwindService.GetApplicationTypeDescription pairs it
        /// with ServiceApplicationDefaultTypeDescription.
        /// </summary>
        public static string ServiceApplicationDefaultTypeName = "Northwind Service Application";

        public static string ServiceApplicationDefaultTypeDescription = "Northwind Service Application";


        public static string ServiceApplicationProxyDefaultTypeDescription = "Manages a Northwind";


        /// <summary>
        /// Base page for ManageLink, which appends the query string ?ID= followed by this
        /// application's Id.
        /// </summary>
        public static string ManageServiceApplicationLink = "/_admin/Northwind/ManageNorthwindApplication.aspx";

        #endregion

        #region Public properties

        public NorthwindDatabase NorthwindDatabase
        {
            get { return _NorthwindDatabase; }
        }

        /// <summary>
        /// Builds a new one-item list on every read, so changes to the returned list do not alter
        /// the application.
        /// </summary>
        public override List<ISPaWebServiceApplicationDatabase> Databases
        {
            get
            {
                List<ISPaWebServiceApplicationDatabase> databases = new List<ISPaWebServiceApplicationDatabase>();
                databases.Add(_NorthwindDatabase);
                return databases;
            }
        }

        #endregion Public properties

        #region Methods

        /// <summary>
        /// True only when the stored database has a non-empty name and a non-empty server data
        /// source and both match the arguments ignoring case; for example "northwind" on "sql01"
        /// matches a database named "Northwind" on "SQL01". A null databaseName or server name
        /// never matches, since Equals(null) is false.
        /// </summary>
        public override bool IsDatabaseNameInUse(string databaseName, string databaseServerName)
        {

            if ((!string.IsNullOrEmpty(_NorthwindDatabase.Name) &&
                !string.IsNullOrEmpty(_NorthwindDatabase.ServiceInstance.NormalizedDataSource) &&
                _NorthwindDatabase.Name.Equals(databaseName, StringComparison.OrdinalIgnoreCase) &&
                _NorthwindDatabase.ServiceInstance.NormalizedDataSource.Equals(databaseServerName, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        #endregion Methods

        #region Overriden Properties

        public override string DisplayName
        {
            // Example: an application whose Name is "Sales" is shown as "Northwind Service Sales".
            get { return string.Format("Northwind Service {0}", Name); }
        }

        public override string TypeName
        {
            get { return ServiceApplicationDefaultTypeName; }
        }

        public override Guid ApplicationClassId
        {
            // Parses the constant on every read; it must match the id in the proxies'
            // SupportedServiceApplication attributes.
            get { return new Guid(SupportedApplicationClassId); }
        }

        public override SPAdministrationLink ManageLink
        {
            get
            {
                // Example result: the manage page path followed by ?ID= and the Guid of this
                // application in its default string form.
                return
                    new SPAdministrationLink(ManageServiceApplicationLink + "?ID=" + Id.ToString());
            }
        }

        public override SPAdministrationLink PropertiesLink
        {
            get
            {
                // Points at the same page that NorthwindService.GetCreateApplicationLink uses,
                // told apart by Mode=Edit plus this Id instead of Mode=Create.
                return
                    new SPAdministrationLink(string.Format("{0}?ID={1}&Mode=Edit",
                                                           NorthwindService.CreateServiceApplicationLink,
                                                           Id.ToString()));
            }
        }

        #endregion

        #region Overridden Methods

        public override void Provision()
        {
            Logger.WriteTrace(string.Format("Provisioning service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            // Provisioning is saved before any database work, so if a later step throws the
            // application stays recorded as Provisioning, because this method has no catch.
            Status = SPObjectStatus.Provisioning;
            Update();

            // The database is provisioned before the base class runs its own steps;
            // NorthwindDatabase.Provision logs and rethrows failures, which stops this method
            // before Online is set.
            _NorthwindDatabase.Provision();

            ValidateDatabases();

            Install();

            // Do remaining provisioning steps
            base.Provision();

            // Reached only when every earlier step returned without throwing.
            Status = SPObjectStatus.Online;
            Update();
            Logger.WriteTrace(string.Format("Finished Provisioning service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
        }

        private void Install()
        {

        }

        private void ValidateDatabases()
        {

        }

        public override void Unprovision(bool deleteData)
        {
            Logger.WriteTrace(string.Format("Unprovisioning service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            try
            {

                // Skips the extra save when the status is already Unprovisioning, such as on a
                // repeated call after an earlier failure.
                if (SPObjectStatus.Unprovisioning != Status)
                {
                    Status = SPObjectStatus.Unprovisioning;
                    Update();
                }

                // The base class unprovisions first and the database is handled after it.
                base.Unprovision(deleteData);

                Uninstall();


                // The database is dropped only when deleteData is true; otherwise it is kept while
                // the application ends up Disabled.
                if (deleteData && _NorthwindDatabase != null)
                    _NorthwindDatabase.Unprovision();

                Status = SPObjectStatus.Disabled;
                Update();
                Logger.WriteTrace(string.Format("Finished Unprovisioning service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                // Logs and rethrows, so the caller still sees the failure and Status keeps its
                // last saved value.
                Logger.WriteException(exc, "Error unprovisioning Northwind service application: " + Name, 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        private void Uninstall()
        {

        }

        public override void Update()
        {
            Logger.WriteTrace(string.Format("Updating service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

            try
            {
                // Saves the database first only while its WasCreated flag is false, so it is
                // stored before the application whose persisted field refers to it; a null
                // database is skipped.
                if (_NorthwindDatabase != null && !_NorthwindDatabase.WasCreated)
                {
                    _NorthwindDatabase.Update();
                }

                base.Update();
                Logger.WriteTrace(string.Format("Finished updating service application '{0}'", Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, "Error updating Northwind service application: " + Name, 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        public override void Delete()
        {
            // The application is deleted before its database; a null database is skipped.
            base.Delete();

            if (_NorthwindDatabase != null)
            {
                _NorthwindDatabase.Delete();
            }
        }

        #endregion

        #region Methods

        public static NorthwindApplication Create(
            string name,
            NorthwindService service,
            SPIisWebServiceApplicationPool applicationPool,
            SPDatabaseParameters northwindDatabaseParameters)
        {
            // Declared outside the try so the catch can see and delete a partly created
            // application.
            NorthwindApplication app = null;
            Logger.WriteTrace(string.Format("Creating service application '{0}'", name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

            try
            {
                // The checks are inside the try, so argument errors are logged by the catch before
                // being rethrown.
                if (null == name) throw new ArgumentNullException("name");
                if (null == service) throw new ArgumentNullException("service");
                if (null == applicationPool) throw new ArgumentNullException("applicationPool");

                string reason;
                // The base helper decides whether the name is acceptable and supplies the reason
                // text placed in the exception.
                if (!IsServiceApplicationNameValid<NorthwindApplication, NorthwindService>(name, out reason))
                {
                    throw new InvalidOperationException(string.Format("Invalid service application name: {0}", reason));
                }

                NorthwindDatabase northwindDatabase;

                // A duplicate database object is reported as InvalidOperationException naming the
                // requested database; other errors from the manager go straight to the outer
                // catch.
                try
                {
                    NorthwindDatabaseManager manager = new NorthwindDatabaseManager();
                    northwindDatabase = manager.CreateDatabase<NorthwindDatabase>(northwindDatabaseParameters);
                }
                catch (SPDuplicateObjectException)
                {
                    throw new InvalidOperationException(
                        string.Format("A database with the name {0} already exists",
                        northwindDatabaseParameters.Database));

                }

                app = new NorthwindApplication(name, service, applicationPool, northwindDatabase);
                // Once this save succeeds WasCreated lets the catch below delete the application
                // if adding endpoints or the second save fails.
                app.Update();

                // Default endpoints
                app.AddServiceEndpoint("http", SPIisWebServiceBindingType.Http);
                app.AddServiceEndpoint("https", SPIisWebServiceBindingType.Https, "secure");
                // Second save stores the two endpoints added above.
                app.Update();
                Logger.WriteTrace(string.Format("Finshed creating service application '{0}'", name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
                return app;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, "Error creating Northwind Application: " + name, 0,
                               EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                // Only an application that was stored is deleted, and Delete also removes its
                // database; the exception is rethrown in every case.
                if (app != null && app.WasCreated)
                {
                    app.Delete();
                }
                throw;
            }
        }

        /// <summary>
        /// Renames the application, sets its pool and, when database parameters are given, updates
        /// the database authorization, then saves through the overridden Update; null parameters
        /// leave the database untouched.
        /// </summary>
        public void Update(string name, SPIisWebServiceApplicationPool appPool, SPDatabaseParameters northwindDatabaseParameters)
        {
            Logger.WriteTrace(string.Format("Updating service application '{0}' properties", name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

            try
            {
                Name = name;
                ApplicationPool = appPool;

                if (northwindDatabaseParameters != null)
                {
                    Logger.WriteTrace("Updating service application database authorization", 0,
                                   TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
                    _NorthwindDatabase.UpdateDatabaseAuth(northwindDatabaseParameters);
                }

                Update();
                Logger.WriteTrace(string.Format("Finshed updating service application '{0}' properties", name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, "Error updating Northwind Application: " + name, 0,
                               EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        #endregion Methods
    }
}
