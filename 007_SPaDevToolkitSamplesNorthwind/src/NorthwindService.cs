/*
 * Defines the farm-level Northwind service, which creates Northwind service applications and their
 * proxies for the administration pages. CreateApplication returns an existing application of the
 * same name or builds database parameters named after the application and passes them to
 * NorthwindApplication.Create. CreateProxy finds the farm's NorthwindServiceProxy and returns an
 * existing proxy of the same name or a new one pointing at the application's Uri. The type methods
 * accept only NorthwindApplication, and both create methods log start and end and log then rethrow
 * any exception.
 */
using System;
using SPaDevToolkit.Diagnostics;
using Microsoft.SharePoint.Administration;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using SPaDevToolkit.Samples.Northwind.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("5A9097B1-137F-480B-B3E0-4A517CAE0FC7")]
    public sealed class NorthwindService : SPIisWebService, IServiceAdministration
    {
        #region Constructors

        public NorthwindService()
            : base()
        {
        }

        public NorthwindService(SPFarm farm)
            : base(farm)
        {
        }

        public NorthwindService(string name, SPFarm farm)
            : base(farm)
        {
            Name = name;
        }

        #endregion

        #region Service Data

        public static NorthwindService Local
        {
            // Finds the service by type in the local farm's Services collection.
            get { return SPFarm.Local.Services.GetValue<NorthwindService>(); }
        }

        #endregion Service Data

        #region Administration Data

        /// <summary>
        /// Shared by GetCreateApplicationLink with Mode=Create and
        /// NorthwindApplication.PropertiesLink with Mode=Edit and an ID.
        /// </summary>
        public static string CreateServiceApplicationLink = @"/_admin/Northwind/CreateNorthwindApplication.aspx";

        public static string ServiceDefaultTypeName = "Northwind Service";
        public static string ServiceDefaultDisplayName = "Northwind Service";


        #endregion

        #region Overridden Methods

        public override SPAdministrationLink GetCreateApplicationLink(Type serviceApplicationType)
        {
            // serviceApplicationType is not used, since NorthwindApplication is the only type
            // GetApplicationTypes offers.
            return new SPAdministrationLink(string.Format("{0}?Mode=Create", CreateServiceApplicationLink));
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get { return ServiceDefaultDisplayName; }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public override string TypeName
        {
            get { return ServiceDefaultTypeName; }
        }

        /// <summary>
        /// Provisions the Northwind Service application of the specified type, with the given name, and 
        /// customized bu the properties given ofr the function. Note that both the name and custom properties 
        /// can be changed after the service is provisioned.
        /// </summary>
        /// <param name="name">The name of the service application to be provisioned.</param>
        /// <param name="serviceApplicationType">Type of the service application to be provisioned. In this implementation, this can only be <see cref="NorthwindApplication"/></param>
        /// <param name="provisioningContext">The provisioning context.</param>
        /// <returns>A serivice application object instance of the given type.</returns>
        public SPServiceApplication CreateApplication(string name, Type serviceApplicationType, SPServiceProvisioningContext provisioningContext)
        {
            Logger.WriteTrace(string.Format("Creating service application '{0}' through service '{1}'", name, Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

            try
            {
                if (serviceApplicationType != typeof(NorthwindApplication))
                {
                    throw new NotSupportedException("Incorrect service application type specified: " + serviceApplicationType.FullName);
                }

                //
                // CreateApplicationReplica may be called more than once, so an existing service
                // application with the same name is returned rather than creating a new one.
                //
                NorthwindApplication app = Applications.GetValue<NorthwindApplication>(name);

                if (app != null)
                {
                    return app;
                }

                // Example: an application named "Sales" asks for a database named
                // "Sales_Northwind".
                SPDatabaseParameters northwindDatabaseParameters
                    = SPDatabaseParameters.CreateParameters(name + "_Northwind", SPDatabaseParameterOptions.ResolveNameConflict);

                // Validation for a new database runs before Create, so a problem is raised before
                // any application object exists.
                northwindDatabaseParameters.Validate(SPDatabaseValidation.CreateNew);

                // A null provisioning context passes a null pool, which Create rejects with
                // ArgumentNullException.
                app = NorthwindApplication.Create(name, this, provisioningContext == null ? null : provisioningContext.IisWebServiceApplicationPool,
                                               northwindDatabaseParameters);

                Logger.WriteTrace(string.Format("Finsinhed Creating service application '{0}' through service '{1}'", name, Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);
                return app;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, string.Format("Error creating service application '{0}' through service '{1}'", name, Name), 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }

        }

        public SPServiceApplicationProxy CreateProxy(
            string name,
            SPServiceApplication serviceApplication,
            SPServiceProvisioningContext provisioningContext)
        {

            Logger.WriteTrace(string.Format("Creating service application proxy '{0}' through service '{1}'", name, Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

            try
            {
                if (null == serviceApplication)
                {
                    throw new ArgumentNullException("serviceApplication");
                }

                // Exact type comparison; any other application type gets NotSupportedException.
                if (serviceApplication.GetType() != typeof(NorthwindApplication))
                {
                    throw new NotSupportedException();
                }

                // The proxy is looked up by NorthwindServiceProxy.DefaultName under the farm id;
                // if none is found InvalidOperationException is thrown.
                NorthwindServiceProxy serviceProxy = (NorthwindServiceProxy)Farm.GetObject(
                    NorthwindServiceProxy.DefaultName,
                    Farm.Id,
                    typeof(NorthwindServiceProxy));

                if (null == serviceProxy)
                {
                    throw new InvalidOperationException();
                }

                // Returns an existing proxy with this name instead of creating a second one, so
                // repeated calls give the same object.
                NorthwindApplicationProxy proxy = serviceProxy.ApplicationProxies.GetValue<NorthwindApplicationProxy>(name);

                if (proxy != null) return proxy;

                NorthwindApplication app = serviceApplication as NorthwindApplication;

                Logger.WriteTrace(string.Format("Finished Creating service application proxy '{0}' through service '{1}'", name, Name), 0,
                               TraceSeverity.High, AreaNames.Northwind, CategoryNames.Service);

                // The new proxy is not saved by this method; it only points at the application's
                // Uri.
                return new NorthwindApplicationProxy(name, serviceProxy, app.Uri);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, string.Format("Error creating service application proxy '{0}' through service '{1}'", name, Name), 0,
                                EventSeverity.Error, AreaNames.Northwind, CategoryNames.Service);
                throw;
            }
        }

        public SPPersistedTypeDescription GetApplicationTypeDescription(Type serviceApplicationType)
        {
            // Any type other than NorthwindApplication gets NotSupportedException.
            if (serviceApplicationType != typeof(NorthwindApplication))
            {
                throw new NotSupportedException();
            }

            return new SPPersistedTypeDescription(NorthwindApplication.ServiceApplicationDefaultTypeName,
                                                  NorthwindApplication.ServiceApplicationDefaultTypeDescription);
        }

        public Type[] GetApplicationTypes()
        {
            // The only type offered; CreateApplication and GetApplicationTypeDescription reject
            // any other.
            return new Type[] { typeof(NorthwindApplication) };
        }

        #endregion

    }
}
