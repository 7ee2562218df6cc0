/*
 * Checks the Northwind sample service in two ways: through the stsadm script, reading back the
 * objects in the hive's farm.xml, and in-process through the SharePoint administration model
 * pointed at the same hive. Objects filters farm.xml by type, while DatabaseExists and Tables
 * query the local PostgreSQL server directly. That server outlives each hive, because Host's
 * Dispose deletes only the folder, so database names carry random suffixes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;
using Npgsql;
using SPaDevToolkit.Samples.Northwind;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// J14 and J17: the Northwind service feature through stsadm, and the administration calls SharePoint makes on
    /// the service, with the databases on PostgreSQL.
    /// </summary>
    public class NorthwindTests
    {
        private const string Feature = "NorthwindServiceApplication/feature.xml";

        /// <summary>
        /// Type holds an assembly-qualified name such as "Namespace.NorthwindService, Assembly...",
        /// so appending ',' makes the prefix match one full type name. For example,
        /// "…NorthwindService" does not pick up "…NorthwindServiceProxy, …".
        /// </summary>
        private static XElement[] Objects(Host host, string type)
        {
            return XDocument.Load(Path.Combine(host.Hive, "farm.xml")).Root.Elements("Object").Where(o => ((string)o.Attribute("Type")).StartsWith(type + ",")).ToArray();
        }

        public static bool DatabaseExists(string name)
        {
            // Connects to the postgres maintenance database, since the database being looked for
            // may not exist. count(*) comes back as bigint, hence the cast to long.
            using (NpgsqlConnection connection = new NpgsqlConnection("Host=127.0.0.1;Username=spadev;Password=spadev;Database=postgres;Pooling=false"))
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @name", connection))
            {
                command.Parameters.AddWithValue("name", name);
                connection.Open();
                return (long)command.ExecuteScalar() == 1;
            }
        }

        public static string[] Tables(string database)
        {
            // Pooling=false makes disposal close the server session rather than park it in a pool,
            // so no idle connection to the application's database stays open while later steps
            // expect that database to be dropped.
            using (NpgsqlConnection connection = new NpgsqlConnection("Host=127.0.0.1;Username=spadev;Password=spadev;Pooling=false;Database=" + database))
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT table_name FROM information_schema.tables WHERE table_schema = 'public' ORDER BY table_name", connection))
            {
                connection.Open();
                // Range(0, int.MaxValue) with TakeWhile(reader.Read()) turns the reader into a
                // sequence that stops after the last row. ToArray runs it before the reader is
                // disposed, and an empty public schema gives an empty array.
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    return Enumerable.Range(0, int.MaxValue).TakeWhile(i => reader.Read()).Select(i => reader.GetString(0)).ToArray();
            }
        }

        [Fact]
        public void FeatureInstallsTheServiceAndRemovesItAgain()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "activatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                Assert.Single(Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindService"));
                Assert.Equal("Northwind Service Proxy", (string)Assert.Single(Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindServiceProxy")).Attribute("Name"));
                XElement[] instances = Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindServiceInstance");
                Assert.Equal(2, instances.Length);
                // The local server is the SPServer whose name, cut at the first dot, equals this
                // machine's short name, so a fully qualified server name still matches. The
                // comparison is case-sensitive.
                XElement local = Objects(host, "Microsoft.SharePoint.Administration.SPServer").Single(s => ((string)s.Attribute("Name")).Split('.')[0] == Environment.MachineName.Split('.')[0]);
                // Sorting the instance on this server first pins the expected order: that instance
                // must be Online and the one on the other server Disabled.
                Assert.Equal(new[] { "Online", "Disabled" }, instances.OrderBy(i => (Guid)i.Attribute("Parent") == (Guid)local.Attribute("Id") ? 0 : 1)
                    .Select(i => i.Elements("Field").Single(f => (string)f.Attribute("Name") == "SPPersistedObject._Status").Value));
                XElement farm = Assert.Single(Objects(host, "Microsoft.SharePoint.Administration.SPFarm"));
                Assert.Contains(farm.Descendants("Entry"), e => (string)e.Attribute("Key") == "SPaDevToolkit.DiagnosticsArea.Northwind" && (string)e.Attribute("Value") == "Service");

                // Activating a second time must reuse the existing instances, keeping their Ids in
                // the same order, and must not add a second service.
                string[] ids = instances.Select(i => (string)i.Attribute("Id")).ToArray();
                Assert.Equal(0, host.Stsadm("-o", "activatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                Assert.Equal(ids, Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindServiceInstance").Select(i => (string)i.Attribute("Id")));
                Assert.Single(Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindService"));

                Assert.Equal(0, host.Stsadm("-o", "deactivatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                Assert.Empty(Objects(host, "SPaDevToolkit.Samples.Northwind."));

                Assert.Equal(0, host.Stsadm("-o", "activatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                Assert.Equal(0, host.Stsadm("-o", "uninstallfeature", "-filename", Feature));
                Assert.Empty(Objects(host, "SPaDevToolkit.Samples.Northwind."));
                Assert.DoesNotContain(Assert.Single(Objects(host, "Microsoft.SharePoint.Administration.SPFarm")).Descendants("Entry"), e => (string)e.Attribute("Key") == "SPaDevToolkit.DiagnosticsArea.Northwind");

                // Where the instances cannot be started (this machine is no longer a server of the farm), activation fails and leaves nothing.
                string farmFile = Path.Combine(host.Hive, "farm.xml");
                // A plain text replace of the Name attribute renames the local server to SPWEB09
                // in farm.xml. local was read before the edit, so it still holds the original
                // name.
                File.WriteAllText(farmFile, File.ReadAllText(farmFile).Replace("Name=\"" + (string)local.Attribute("Name") + "\"", "Name=\"SPWEB09\""));
                Assert.NotEqual(0, host.Stsadm("-o", "activatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                Assert.Empty(Objects(host, "SPaDevToolkit.Samples.Northwind."));
            }
        }

        [Fact]
        public void ServiceCreatesApplicationsAndProxiesAndRemovesThem()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "activatefeature", "-filename", Feature, "-url", "http://127.0.0.1:8080"));
                // TestFarm.Use comes before SPFarm.Local so the object model reads the hive the
                // stsadm run has just written, where the feature is already active.
                TestFarm.Use(host.Hive);
                SPFarm farm = SPFarm.Local;
                SPIisWebServiceApplicationPool pool = (SPIisWebServiceApplicationPool)farm.GetObject("SharePoint Web Services Default", farm.Id, typeof(SPIisWebServiceApplicationPool));
                SPServiceProvisioningContext context = new SPServiceProvisioningContext(pool);
                NorthwindService service = NorthwindService.Local;
                // An eight-hex-digit suffix, e.g. "Sales1a2b3c4d", keeps application and database
                // names apart from those left on the same PostgreSQL server by other runs.
                string name = "Sales" + Guid.NewGuid().ToString("N").Substring(0, 8);

                Assert.Equal(new[] { typeof(NorthwindApplication) }, service.GetApplicationTypes());
                Assert.Equal("Northwind Service Application", service.GetApplicationTypeDescription(typeof(NorthwindApplication)).Name);
                // Only NorthwindApplication is an application type, so asking for the proxy type
                // must throw NotSupportedException.
                Assert.Throws<NotSupportedException>(() => service.CreateApplication(name, typeof(NorthwindApplicationProxy), context));
                Assert.Equal("/_admin/Northwind/CreateNorthwindApplication.aspx?Mode=Create", service.GetCreateApplicationLink(typeof(NorthwindApplication)).Url);

                NorthwindApplication application = (NorthwindApplication)service.CreateApplication(name, typeof(NorthwindApplication), context);
                application.Provision();
                // A second CreateApplication with the same name must return the very same object,
                // not a duplicate.
                Assert.Same(application, service.CreateApplication(name, typeof(NorthwindApplication), context));
                Assert.Equal(name + "_Northwind", application.NorthwindDatabase.Name);
                Assert.Equal(new[] { "orders", "products" }, Tables(name + "_Northwind"));
                Assert.Equal(SPObjectStatus.Online, application.Status);
                Assert.Equal("http://" + Environment.MachineName.ToLowerInvariant() + ":32843/" + application.Id.ToString("N") + "/", application.Uri.ToString());
                Assert.Equal("/_admin/Northwind/ManageNorthwindApplication.aspx?ID=" + application.Id, application.ManageLink.Url);
                Assert.Equal("/_admin/Northwind/CreateNorthwindApplication.aspx?ID=" + application.Id + "&Mode=Edit", application.PropertiesLink.Url);
                Assert.Contains("Creating service application '" + name + "'", File.ReadAllText(Path.Combine(host.Hive, "LOGS", "spadev.log")));

                // Upper-casing changes the hex suffix and "Sales", so the clash shows that name
                // checks ignore case. A fresh database name ensures only the name can conflict.
                InvalidOperationException taken = Assert.Throws<InvalidOperationException>(() => NorthwindApplication.Create(name.ToUpperInvariant(), service, pool, SPDatabaseParameters.CreateParameters(name + "_Other", SPDatabaseParameterOptions.None)));
                Assert.Equal("Invalid service application name: The name '" + name.ToUpperInvariant() + "' is already used by another service application.", taken.Message);
                // Here the name is new but the database name belongs to the first application.
                // Only the message is pinned, not the exception type, and neither failed call may
                // leave an application behind.
                Exception databaseTaken = Assert.ThrowsAny<Exception>(() => NorthwindApplication.Create(name + "Two", service, pool, SPDatabaseParameters.CreateParameters(name + "_Northwind", SPDatabaseParameterOptions.None)));
                Assert.Contains("already used by the service application '" + name + "'", databaseTaken.Message);
                Assert.Single(service.Applications);

                NorthwindApplicationProxy proxy = (NorthwindApplicationProxy)service.CreateProxy(name, application, context);
                proxy.Update();
                XElement stored = Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindApplicationProxy").Single();
                // Update persists the proxy, and the endpoint field read back from farm.xml must
                // carry the application's Uri.
                Assert.Equal(application.Uri.ToString(), stored.Elements("Field").Single(f => (string)f.Attribute("Name") == "SPIisWebServiceApplicationProxy._ServiceEndpointUri").Value);
                Assert.Equal("Northwind Application Proxy", proxy.TypeName);

                // Unprovision(true) followed by Delete must drop the PostgreSQL database and
                // remove both the application and its database object from the farm.
                application.Unprovision(true);
                application.Delete();
                Assert.False(DatabaseExists(name + "_Northwind"));
                Assert.Empty(service.Applications);
                Assert.Empty(Objects(host, "SPaDevToolkit.Samples.Northwind.NorthwindDatabase"));

                // PostgreSQL keeps the first 63 bytes of a longer database name.
                string longName = "Northwind Service Application for the Sales Department " + name.Substring(5);
                // The fixed text is 55 characters and the suffix adds 8, giving 63. With
                // "_Northwind" the database name reaches 73 characters, so the part PostgreSQL
                // keeps is exactly longName.
                NorthwindApplication longApplication = (NorthwindApplication)service.CreateApplication(longName, typeof(NorthwindApplication), context);
                longApplication.Provision();
                Assert.True(DatabaseExists((longName + "_Northwind").Substring(0, 63)));
                longApplication.Unprovision(true);
                longApplication.Delete();
                Assert.False(DatabaseExists((longName + "_Northwind").Substring(0, 63)));

                // The default service proxy is deleted before the last CreateProxy call, which
                // must then throw InvalidOperationException.
                farm.GetObject(NorthwindServiceProxy.DefaultName, farm.Id, typeof(NorthwindServiceProxy)).Delete();
                Assert.Throws<InvalidOperationException>(() => service.CreateProxy(name, application, context));
            }
        }
    }
}
