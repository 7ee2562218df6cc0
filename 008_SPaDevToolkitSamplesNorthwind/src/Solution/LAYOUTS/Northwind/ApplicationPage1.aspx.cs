/*
 * Holds a layouts page whose load handler does nothing.
 */
namespace SPaDevToolkit.Samples.Northwind.Solution.LAYOUTS.Northwind
{
    using System;
    using Microsoft.SharePoint.WebControls;

    public class ApplicationPage1 : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
