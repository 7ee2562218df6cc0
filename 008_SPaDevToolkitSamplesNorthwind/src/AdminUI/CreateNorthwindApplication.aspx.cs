/*
 * Drives the admin page that creates or edits a Northwind service application and its proxy. On
 * the first load, OnLoad fills the form, and in Edit mode it shows the existing application's
 * name, pool and database. On a post, OnLoad builds database parameters from the database section
 * and keeps them in a field. OnCreateApplication or OnUpdateApplication then reads that field.
 * Creation runs inside a long operation that closes the popup when it succeeds, and it rolls back
 * what was made when a step fails.
 */
using System;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using SPaDevToolkit.Administration.UI;

namespace SPaDevToolkit.Samples.Northwind.AdminUI
{
    public class CreateNorthwindApplication :
        SPaWebServiceApplicationAdminPage<NorthwindApplication, NorthwindService>
    {
        #region -- Protected Controls Instance --

        protected Literal litPageTitle;
        protected Literal litPageDescription;
        protected FormDigest FormDigest1;
        protected Label lblApplicationDescription;
        protected InputFormTextBox txtBoxServiceName;
        protected InputFormRequiredFieldValidator vdtxbServiceName;
        protected System.Web.UI.UserControl appPoolSection;
        protected System.Web.UI.UserControl dbSection_Northwind;
        protected System.Web.UI.UserControl proxyGroupSection;
        protected Label DescriptionLabelDefaultProxyGroup;
        protected DropDownList defaultProxyGroupDropDown;

        #endregion

        /// <summary>
        /// Filled on every post by OnLoad and read by both create and update. In Edit mode it is
        /// null when the credentials match the stored database.
        /// </summary>
        private SPDatabaseParameters m_northwindDatabaseParameters;

        /// <summary>
        /// True when the usernames differ, or when a username is given with a non-empty password
        /// that differs from the stored one. For example, user "a" against stored "a" with a blank
        /// password gives false, so a blank password field never counts as a change.
        /// </summary>
        private static bool DatabaseCredentialsChanged(SPDatabaseParameters parameters, SPDatabase database)
        {
            return parameters.Username != database.Username ||
                 (parameters.Username != null && !string.IsNullOrEmpty(parameters.Password) && parameters.Password != database.Password);
        }

        /// <summary>
        /// The first load sets up the proxy group drop-down, and in Edit mode shows the application's
        /// name, pool and database. A post takes the database parameters
        /// from the database section; the edit path hands them on only when the credentials changed,
        /// else null, which leaves the database untouched.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The cast throws if the control in that slot is not a ContentDatabaseSection.
            var dbSection = (ContentDatabaseSection)dbSection_Northwind;
            if (!IsPostBack)
            {
                ShowHideDefaultProxyGroupDropDown();
                if (IsEditMode)
                {
                    NorthwindApplication application = ServiceApplication;
                    txtBoxServiceName.Text = application.Name;
                    ((IisWebServiceApplicationPoolSection)appPoolSection).SetSelectedApplicationPool(application.ApplicationPool);
                    dbSection.DatabaseServer = application.NorthwindDatabase.ServiceInstance.NormalizedDataSource;
                    dbSection.DatabaseName = application.NorthwindDatabase.Name;
                }
                // A first load stops here, so no database parameters are built until a post.
                return;
            }
            m_northwindDatabaseParameters = SPDatabaseParameters.CreateParameters(dbSection.DatabaseName, dbSection.DatabaseServer, dbSection.DatabaseUserName, dbSection.DatabasePassword, SPDatabaseParameterOptions.None);
            // Only the edit path clears the parameters. Create always passes what the form holds.
            if (IsEditMode && !DatabaseCredentialsChanged(m_northwindDatabaseParameters, ServiceApplication.NorthwindDatabase))
                m_northwindDatabaseParameters = null;
        }

        protected override void OnCreateApplication()
        {
            // Declared outside the try so the catch can tell how far creation got and undo only
            // what exists.
            NorthwindApplication northwindApplication = null;
            NorthwindApplicationProxy northwindApplicationProxy = null;
            
            //We use SPLongOperation here because the creation of the service application and service application proxy take a long time and can eventually generate
            //a 500 error if it takes more than the server's timeout value. By using an SPLongOperation we prevent this error for occurring.
            using (var longOperation = new SPLongOperation(this))
            {
                longOperation.Begin();
                try
                {
                    var applicationName = txtBoxServiceName.Text.Trim();
                    SPIisWebServiceApplicationPool spIisWebServiceApplicationPool = ((IisWebServiceApplicationPoolSection)appPoolSection).GetOrCreateApplicationPool();

                    //Create the service application and provision it
                    northwindApplication = NorthwindApplication.Create(applicationName, NorthwindService.Local, spIisWebServiceApplicationPool, m_northwindDatabaseParameters);
                    if (northwindApplication == null)
                        throw new NullReferenceException("NorthwindApplication");
                    // The application is persisted with Update before Provision, and the proxy
                    // below follows the same order.
                    northwindApplication.Update(true);
                    northwindApplication.Provision();

                    //Create the proxy, and provision it
                    northwindApplicationProxy = (NorthwindApplicationProxy)NorthwindService.Local.CreateProxy(applicationName, northwindApplication, null);
                    if (northwindApplicationProxy == null)
                        throw new NullReferenceException("NorthwindApplicationProxy");
                    northwindApplicationProxy.Update(true);

                    // The proxy joins the default group only when
                    // ShowHideDefaultProxyGroupDropDown enabled the list and the first entry is
                    // still selected.
                    if (defaultProxyGroupDropDown.Enabled && defaultProxyGroupDropDown.SelectedIndex == 0)
                    {
                        var spServiceApplicationProxyGroup = SPServiceApplicationProxyGroup.Default;
                        spServiceApplicationProxyGroup.Add(northwindApplicationProxy);
                        spServiceApplicationProxyGroup.Update();
                    }
                    // Provisioning happens after the group membership is saved. The popup is
                    // closed only after every step has passed.
                    northwindApplicationProxy.Provision();
                    longOperation.EndScript("window.frameElement.commitPopup();");
                }
                catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                {
                    // Removal runs in reverse order of creation: the proxy goes first, then the
                    // application.
                    if (northwindApplicationProxy != null)
                    {
                        northwindApplicationProxy.Unprovision();
                        northwindApplicationProxy.Delete();
                    }

                    if (northwindApplication != null)
                    {
                        northwindApplication.Unprovision();
                        northwindApplication.Delete();
                    }

                    // The original exception is kept as the inner exception of the SPException.
                    throw new SPException("Failed to create Northwind Service Application", ex);
                }
            }
        }

        protected override void OnUpdateApplication()
        {
            SPFarm.Local.Services.GetValue<NorthwindService>();

            using (var longOperation = new SPLongOperation(this))
            {
                longOperation.LeadingHTML = "Please wait while the service application is updated";
                longOperation.Begin();
                var applicationName = txtBoxServiceName.Text.Trim();
                SPIisWebServiceApplicationPool spIisWebServiceApplicationPool = ((IisWebServiceApplicationPoolSection)appPoolSection).GetOrCreateApplicationPool();


                // A null third argument comes from OnLoad when the credentials are unchanged.
                ServiceApplication.Update(applicationName, spIisWebServiceApplicationPool, m_northwindDatabaseParameters);
                longOperation.EndScript("window.frameElement.commitPopup();");
            }
        }

        private void SendResponseForPopUI()
        {
            Context.Response.Write("<script type='text/javascript'>window.frameElement.commitPopup();</script>");
            Context.Response.Flush();
            Context.Response.End();
        }

        private void ShowHideDefaultProxyGroupDropDown()
        {
            // The list starts disabled. It is enabled, with its first entry selected, only when
            // the enumerator's Current is null.
            defaultProxyGroupDropDown.Enabled = false;
            if (SPServiceApplicationProxyGroup.Default.Proxies.GetEnumerator().Current == null)
            {
                defaultProxyGroupDropDown.Enabled = true;
                defaultProxyGroupDropDown.SelectedIndex = 0;
            }
        }
    }
}
