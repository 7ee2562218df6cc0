/*
 * Drives the Northwind administration pages through the web host and checks each result both in
 * the returned page and in the persisted farm state and the PostgreSQL databases. Root, Objects
 * and Field reread the hive's farm.xml on every call, so each assertion sees what the last request
 * stored. The single test runs in a fixed order: stsadm activates the feature, the host starts,
 * then one application is created, edited twice and managed, each step reusing the name, database,
 * application or pool left by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Npgsql;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// J15, J16 and J18: the Northwind admin pages through the web host, with the databases on PostgreSQL.
    /// </summary>
    public class AdminPageTests
    {
        private const string CreatePage = "/_admin/Northwind/CreateNorthwindApplication.aspx";

        /// <summary>
        /// Loads farm.xml from disk each time rather than caching it, so a read made after a post
        /// reflects that post.
        /// </summary>
        private static XElement Root(WebHost web)
        {
            return XDocument.Load(Path.Combine(web.Host.Hive, "farm.xml")).Root;
        }

        private static XElement[] Objects(WebHost web, string type)
        {
            // The type name must be followed straight by a comma, so for X.NorthwindApplication
            // the value "X.NorthwindApplication, Asm" matches while "X.NorthwindApplicationProxy,
            // Asm" does not.
            return Root(web).Elements("Object").Where(o => ((string)o.Attribute("Type")).StartsWith(type + ",")).ToArray();
        }

        private static string Field(XElement persisted, string name)
        {
            // Gives null when the object has no Field of that name and throws when it has two; the
            // check for the unset user name relies on the null.
            return persisted.Elements("Field").Where(f => (string)f.Attribute("Name") == name).Select(f => f.Value).SingleOrDefault();
        }

        [Fact]
        public void AdministratorCreatesEditsAndManagesAnApplication()
        {
            using (WebHost web = new WebHost())
            {
                // The feature is activated before the host starts; an exit code of 0 means the
                // receiver ran without error.
                Assert.Equal(0, web.Host.Stsadm("-o", "activatefeature", "-filename", "NorthwindServiceApplication/feature.xml", "-url", web.Site));
                web.Start();
                // The eight-digit hex suffix keeps runs apart on a shared PostgreSQL server; for
                // example "Sales 1a2b3c4d" gives the database name "Sales_1a2b3c4d_DB".
                string name = "Sales " + Guid.NewGuid().ToString("N").Substring(0, 8);
                string database = name.Replace(' ', '_') + "_DB";
                // Keys are the posted control names; the database box is a child of the
                // dbSection_Northwind control, hence the $ in its name.
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { "txtBoxServiceName", "" },
                    { "dbSection_Northwind$databaseName", database },
                };

                web.Get(CreatePage + "?Mode=Create");
                Assert.Equal(200, web.Status);
                web.Post(CreatePage + "?Mode=Create", values, "btnOK");
                Assert.Contains("You must type a name for the service application.", web.Page);
                Assert.Empty(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplication"));

                web.Get(CreatePage + "?Mode=Create");
                values["txtBoxServiceName"] = name;
                web.Post(CreatePage + "?Mode=Create", values, "btnOK");
                Assert.Equal(200, web.Status);
                // This is exactly what SPLongOperation.EndScript writes, so it shows the create
                // ran to the end of its long operation.
                Assert.Contains("<script type=\"text/javascript\">window.frameElement.commitPopup();</script>", web.Page);
                XElement application = Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplication"));
                Assert.Equal(name, (string)application.Attribute("Name"));
                Assert.Equal("Online", Field(application, "SPPersistedObject._Status"));
                XElement proxy = Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplicationProxy"));
                Assert.Equal(name, (string)proxy.Attribute("Name"));
                // The new proxy's Id must appear among the Item elements of the one proxy group.
                Assert.Contains((string)proxy.Attribute("Id"), Assert.Single(Objects(web, "Microsoft.SharePoint.Administration.SPServiceApplicationProxyGroup")).Descendants("Item").Select(i => i.Value));
                Assert.Equal(new[] { "orders", "products" }, NorthwindTests.Tables(database));

                web.Get(CreatePage + "?Mode=Create");
                values["dbSection_Northwind$databaseName"] = database + "2";
                web.Post(CreatePage + "?Mode=Create", values, "btnOK");
                // Same name with a new database: the create must fail, keep one application and
                // leave no second database behind.
                Assert.Equal(500, web.Status);
                Assert.Contains("Failed to create Northwind Service Application", web.Page);
                Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplication"));
                Assert.False(NorthwindTests.DatabaseExists(database + "2"));

                string edit = CreatePage + "?ID=" + (string)application.Attribute("Id") + "&Mode=Edit";
                web.Get(edit);
                Assert.Contains("value=\"" + name + "\" name=\"txtBoxServiceName\"", web.Page);
                Assert.Contains("value=\"127.0.0.1\" name=\"dbSection_Northwind$databaseServer\"", web.Page);
                Assert.Contains("value=\"" + database + "\" name=\"dbSection_Northwind$databaseName\"", web.Page);
                // Only the name and a new pool name are posted; a typed new pool name wins over
                // the selected one, so a pool named Northwind Pool is created and assigned.
                web.Post(edit, new Dictionary<string, string> { { "txtBoxServiceName", name + " Renamed" }, { "appPoolSection$newPoolName", "Northwind Pool" } }, "btnOK");
                Assert.Contains("Please wait while the service application is updated", web.Page);
                application = Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplication"));
                Assert.Equal(name + " Renamed", (string)application.Attribute("Name"));
                // The application's pool field holds the pool's Id, which is how the two persisted
                // objects are linked.
                XElement pool = Objects(web, "Microsoft.SharePoint.Administration.SPIisWebServiceApplicationPool").Single(p => (string)p.Attribute("Id") == Field(application, "SPIisWebServiceApplication._ApplicationPool"));
                Assert.Equal("Northwind Pool", (string)pool.Attribute("Name"));
                XElement stored = Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindDatabase"));
                Assert.Null(Field(stored, "SPDatabase._Username"));
                Assert.Equal(new[] { "orders", "products" }, NorthwindTests.Tables(database));

                // The pool stays selected, and the name is trimmed.
                web.Get(edit);
                Assert.Contains("<option selected=\"selected\" value=\"Northwind Pool\">", web.Page);
                web.Post(edit, new Dictionary<string, string> { { "txtBoxServiceName", " " + name + " " }, { "dbSection_Northwind$databaseUserName", "spadev" }, { "dbSection_Northwind$databasePassword", "spadev" } }, "btnOK");
                Assert.Equal("spadev", Field(Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindDatabase")), "SPDatabase._Username"));
                application = Assert.Single(Objects(web, "SPaDevToolkit.Samples.Northwind.NorthwindApplication"));
                Assert.Equal(name, (string)application.Attribute("Name"));
                // No new pool name was typed this time, so the selected pool is kept rather than
                // replaced.
                Assert.Equal((string)pool.Attribute("Id"), Field(application, "SPIisWebServiceApplication._ApplicationPool"));

                // Pooling=false makes Dispose close the server connection instead of returning it
                // to Npgsql's pool.
                using (NpgsqlConnection connection = new NpgsqlConnection("Host=127.0.0.1;Username=spadev;Password=spadev;Pooling=false;Database=" + database))
                using (NpgsqlCommand command = new NpgsqlCommand("INSERT INTO products (product_name) VALUES (@name), (@name); INSERT INTO orders (customer_id) VALUES (@customer)", connection))
                {
                    command.Parameters.AddWithValue("name", "Chai");
                    command.Parameters.AddWithValue("customer", "ALFKI");
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                web.Get("/_admin/Northwind/ManageNorthwindApplication.aspx?ID=" + (string)application.Attribute("Id"));
                Assert.Equal(200, web.Status);
                Assert.Contains("<span id=\"lblNumProducts\">2</span>", web.Page);
                Assert.Contains("<span id=\"lblNumOrders\">1</span>", web.Page);
                web.Get("/_layouts/Northwind/ApplicationPage1.aspx");
                Assert.Equal(200, web.Status);
                Assert.Contains("<h2>Northwind</h2>", web.Page);
            }
        }
    }
}
