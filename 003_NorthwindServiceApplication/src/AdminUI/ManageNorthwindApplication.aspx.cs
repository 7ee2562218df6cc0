/*
 * Code-behind for the Northwind management page, which declares labels for product and order
 * counts and has an empty Page_Load.
 */
using System;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;


namespace Northwind.ServiceApplication.AdminUI
{
    public class ManageNorthwindApplication : LayoutsPageBase
    {
        protected Label lblNumProducts;
        protected Label lblNumOrders;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
