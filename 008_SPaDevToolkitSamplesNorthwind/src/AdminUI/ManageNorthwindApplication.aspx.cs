/*
 * Shows how many rows the products and orders tables hold in the database of the Northwind
 * application whose ID is given in the query string, by querying it over an Npgsql connection.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.WebControls;
using Npgsql;

namespace SPaDevToolkit.Samples.Northwind.AdminUI
{
    /// <summary>
    /// Page behind the manage screen: the number of products and orders in the database of the
    /// application of the ID in the query.
    /// </summary>
    public class ManageNorthwindApplication : LayoutsPageBase
    {
        #region -- Protected Controls Instance --
        protected Label lblNumProducts;
        protected Label lblNumOrders;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // new Guid throws when the ID parameter is missing or malformed. First throws when no
            // Northwind application has that ID.
            Guid id = new Guid(Request.QueryString["ID"]);
            NorthwindApplication application = NorthwindService.Local.Applications.OfType<NorthwindApplication>().First(a => a.Id == id);
            using (NpgsqlConnection connection = new NpgsqlConnection(application.NorthwindDatabase.DatabaseConnectionString))
            {
                connection.Open();
                // Both counts run on the one connection opened above, which is closed when the
                // using block ends.
                lblNumProducts.Text = Count(connection, "products");
                lblNumOrders.Text = Count(connection, "orders");
            }
        }

        /// <summary>
        /// Runs count(*) on the named table and returns the scalar result as text, for example
        /// "77".
        /// </summary>
        private static string Count(NpgsqlConnection connection, string table)
        {
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT count(*) FROM " + table, connection))
                return command.ExecuteScalar().ToString();
        }
    }
}
