using System;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.WebControls;

namespace SPaDevToolkit.Samples.Northwind.AdminUI
{
    /// <summary>
    /// Page behind the manage screen; it only declares the product and order count labels and fills
    /// nothing on load.
    /// </summary>
    public class ManageNorthwindApplication : LayoutsPageBase
    {
        #region -- Protected Controls Instance --
        protected Label lblNumProducts;
        protected Label lblNumOrders;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
