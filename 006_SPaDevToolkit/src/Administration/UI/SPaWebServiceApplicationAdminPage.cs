using System;
using System.Linq;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;

namespace SPaDevToolkit.Administration.UI
{
    /// <summary>
    /// Base of the administration page that creates a TApp application of TService (Mode=Create) or edits one
    /// (Mode=Edit&amp;ID=...). Its OK button calls BtnOK_Click.
    /// </summary>
    public abstract class SPaWebServiceApplicationAdminPage<TApp, TService> : LayoutsPageBase
        where TApp : SPaCslaWebServiceApplication
        where TService : SPIisWebService
    {
        #region Properties

        /// <summary>
        /// True for Mode=Edit; any other mode creates.
        /// </summary>
        protected bool IsEditMode
        {
            get { return string.Equals(Request.QueryString["Mode"], "Edit", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The application of the ID in the query.
        /// </summary>
        public TApp ServiceApplication
        {
            get
            {
                Guid id = new Guid(Request.QueryString["ID"]);
                return SPFarm.Local.Services.GetValue<TService>().Applications.OfType<TApp>().FirstOrDefault(a => a.Id == id);
            }
        }

        #endregion

        #region Methods

        protected abstract void OnCreateApplication();

        protected abstract void OnUpdateApplication();

        protected void BtnOK_Click(object sender, EventArgs e)
        {
            if (!IsValid)
                return;
            if (IsEditMode)
                OnUpdateApplication();
            else
                OnCreateApplication();
        }

        #endregion
    }
}
