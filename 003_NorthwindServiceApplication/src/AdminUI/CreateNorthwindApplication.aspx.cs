/*
 * Admin page code that creates or updates a Northwind service application from the form's name,
 * application pool and database settings. OnCreateApplication creates the application, saves and
 * provisions it, then creates a proxy, may add it to the farm's default proxy group, and
 * provisions the proxy. OnUpdateApplication passes the new settings to the existing application.
 * Both run inside an SPLongOperation wait page and close the dialog by script on success. If
 * creation fails, whatever was already built is unprovisioned and deleted before an SPException is
 * thrown.
 */
using SPaDevToolkit.Samples.Northwind;
using SPaDevToolkit.Administration.UI;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Northwind.ServiceApplication.AdminUI
{
    public class CreateNorthwindApplication : SPaWebServiceApplicationAdminPage<NorthwindApplication, NorthwindService>
    {
        /// <summary>
        /// Database parameters passed unchanged to both NorthwindApplication.Create and
        /// ServiceApplication.Update.
        /// </summary>
        private SPDatabaseParameters m_northwindDatabaseParameters;

        protected Literal litPageTitle;
        protected Literal litPageDescription;
        protected FormDigest FormDigest1;
        protected Label lblApplicationDescription;
        protected InputFormTextBox txtBoxServiceName;
        protected InputFormRequiredFieldValidator vdtxbServiceName;
        protected UserControl appPoolSection;
        protected UserControl dbSection_Northwind;
        protected UserControl proxyGroupSection;
        protected Label DescriptionLabelDefaultProxyGroup;
        protected DropDownList defaultProxyGroupDropDown;

        /// <summary>
        /// True when the username differs, or when a username is set and a non-empty password
        /// differs from the stored one, so an empty password counts as unchanged; for example, the
        /// same user with password "" gives false, while stored "a" against new "b" gives true.
        /// </summary>
        private static bool DatabaseCredentialsChanged(SPDatabaseParameters parameters, SPDatabase database)
        {
            return parameters.Username != database.Username || 
                   (parameters.Username != null && !(String.IsNullOrEmpty(parameters.Password)) && parameters.Password != database.Password);
        }

        protected override void OnCreateApplication()
        {
            NorthwindApplication application = null;
            NorthwindApplicationProxy proxy = null;
            // The long operation shows a wait page while provisioning runs, and EndScript finishes
            // it by running the script that commits the popup dialog.
            using (var longOperation = new SPLongOperation(this))
            {
                longOperation.Begin();
                try
                {
                    var serviceName = txtBoxServiceName.Text.Trim();
                    var appPool = ((IisWebServiceApplicationPoolSection) appPoolSection).GetOrCreateApplicationPool();
                    application = NorthwindApplication.Create(serviceName, NorthwindService.Local, appPool, m_northwindDatabaseParameters);
                    // A null result throws inside the try, so the catch sees a null application,
                    // deletes nothing and wraps the error.
                    if (application == null)
                        throw new NullReferenceException("NorthwindApplication");
                    // The application is saved before Provision, and the proxy is only created
                    // once both steps have succeeded.
                    application.Update(true);
                    application.Provision();

                    proxy =
                        (NorthwindApplicationProxy) NorthwindService.Local.CreateProxy(serviceName, application, null);
                    if (proxy == null)
                        throw new NullReferenceException("NorthwindApplicationProxy");
                    proxy.Update(true);

                    // The proxy joins the default group only when the drop-down is enabled and its
                    // first entry is selected.
                    if (
                        defaultProxyGroupDropDown.Enabled && defaultProxyGroupDropDown.SelectedIndex == 0)
                    {
                        var proxyGroup = SPServiceApplicationProxyGroup.Default;
                        proxyGroup.Add(proxy);
                        proxyGroup.Update();
                    }

                    // The proxy is provisioned last, after any change to the default group has
                    // been saved.
                    proxy.Provision();
                    longOperation.EndScript("window.frameElement.commitPopup();");
                }
                catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                {
                    // Rollback runs in reverse order of creation, proxy first and then
                    // application, and each step runs only if that object was created.
                    if (proxy != null)
                    {
                        proxy.Unprovision();
                        proxy.Delete();
                    }
                    if (application != null)
                    {
                        application.Unprovision();
                        application.Delete();
                    }

                    throw new SPException("Failed to create Northwind Service Application", ex);
                }
            }
        }

        protected override void OnUpdateApplication()
        {
            // Call Farm.Services.GetValue<> to force a refresh
            SPFarm.Local.Services.GetValue<NorthwindService>();
            using (var longOperation = new SPLongOperation(this))
            {
                longOperation.LeadingHTML = "Please wait while the service application is updated";
                longOperation.Begin();
                try
                {
                    // Unlike creation, the name is not trimmed here.
                    var serviceName = txtBoxServiceName.Text;
                    var appPool = ((IisWebServiceApplicationPoolSection)appPoolSection).GetOrCreateApplicationPool();
                    ServiceApplication.Update(serviceName, appPool, m_northwindDatabaseParameters);
                    longOperation.EndScript("window.frameElement.commitPopup();");
                }
                catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                {
                    // No rollback happens on update, so the error is only wrapped.
                    throw new SPException("Failed to update Northwind Service Application", ex);
                }
            }
        }

        /// <summary>
        /// Disables the drop-down, then re-enables it with the first entry selected when the
        /// enumerator's current element for the default group's proxies is null.
        /// </summary>
        private void ShowHideDefaultProxyGroupDropDown()
        {
            defaultProxyGroupDropDown.Enabled = false;
            if (SPServiceApplicationProxyGroup.Default.Proxies.GetEnumerator().Current == null)
            {
                defaultProxyGroupDropDown.Enabled = true;
                defaultProxyGroupDropDown.SelectedIndex = 0;
            }
        }
    }
}
