// Stand-in for SharePoint's databases on SQL Server, here on PostgreSQL (through Npgsql): the server and account are
// settings of the farm (DatabaseServer, DatabaseAccount, DatabasePassword attributes of the farm file's root).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Npgsql;

namespace Microsoft.SharePoint.Administration
{
    public enum SPDatabaseParameterOptions
    {
        None,
        ResolveNameConflict
    }

    public enum SPDatabaseValidation
    {
        CreateNew,
        AttachExisting
    }

    /// <summary>
    /// A database server, by its data source.
    /// </summary>
    public class SPDatabaseServiceInstance : SPPersistedObject
    {
        internal SPDatabaseServiceInstance(string dataSource, SPFarm farm) : base(dataSource, farm)
        {
        }

        public string NormalizedDataSource
        {
            get { return Name; }
        }
    }

    public class SPDatabaseParameters
    {
        private string _Database;
        private string _Server;
        private string _Username;
        private string _Password;

        private SPDatabaseParameters()
        {
        }

        /// <summary>
        /// A database on the farm's database server under the farm's account; with ResolveNameConflict a name already
        /// taken on the server gets a unique suffix.
        /// </summary>
        public static SPDatabaseParameters CreateParameters(string database, SPDatabaseParameterOptions options)
        {
            return CreateParameters(database, (string)FarmData.Root.Attribute("DatabaseServer"), null, null, options);
        }

        public static SPDatabaseParameters CreateParameters(string database, string server, string username, string password, SPDatabaseParameterOptions options)
        {
            SPDatabaseParameters parameters = new SPDatabaseParameters();
            parameters._Database = database;
            parameters._Server = server;
            parameters._Username = string.IsNullOrEmpty(username) ? null : username;
            parameters._Password = password;
            if (options == SPDatabaseParameterOptions.ResolveNameConflict && SPDatabase.DatabaseExists(parameters.ConnectionString))
                parameters._Database += "_" + Guid.NewGuid().ToString("N");
            return parameters;
        }

        public string Database
        {
            get { return _Database; }
        }

        public string Server
        {
            get { return _Server; }
        }

        public string Username
        {
            get { return _Username; }
        }

        public string Password
        {
            get { return _Password; }
        }

        internal string ConnectionString
        {
            get { return SPDatabase.ConnectionString(_Server, _Database, _Username, _Password); }
        }

        /// <summary>
        /// Refuses an empty name or server, and a new database whose name the server already has.
        /// </summary>
        public void Validate(SPDatabaseValidation validation)
        {
            if (string.IsNullOrEmpty(_Database) || string.IsNullOrEmpty(_Server))
                throw new SPException("The database name and the database server must be given.");
            if (validation == SPDatabaseValidation.CreateNew && SPDatabase.DatabaseExists(ConnectionString))
                throw new SPException(string.Format("The database {0} already exists on {1}.", _Database, _Server));
        }

        /// <summary>
        /// The farm's object for the database server, made when the farm has none.
        /// </summary>
        public SPDatabaseServiceInstance EnsureServiceInstance()
        {
            SPFarm farm = SPFarm.Local;
            SPDatabaseServiceInstance instance = (SPDatabaseServiceInstance)farm.GetObject(_Server, farm.Id, typeof(SPDatabaseServiceInstance));
            if (instance == null)
            {
                instance = new SPDatabaseServiceInstance(_Server, farm);
                instance.Update();
            }
            return instance;
        }
    }

    public class SPDatabase : SPPersistedObject
    {
        /// <summary>
        /// SQL Server's database options, by the index the provisioning code uses; PostgreSQL has no such options.
        /// </summary>
        public static readonly string[] SqlDatabaseOption =
        {
            "autoclose", "autoshrink", "ANSI null default", "ANSI nulls", "ANSI padding", "ANSI warnings",
            "arithabort", "auto create statistics", "auto update statistics", "concat null yields null",
            "cursor close on commit", "dbo use only", "default to local cursor", "merge publish", "numeric roundabort",
            "offline", "published", "quoted identifier", "read only", "recursive triggers", "select into/bulkcopy",
            "single user", "subscribed", "torn page detection"
        };

        [Persisted]
        private SPDatabaseServiceInstance _ServiceInstance;
        [Persisted]
        private string _Username;
        [Persisted]
        private string _Password;
        [Persisted]
        private bool _NeedsUpgrade;

        protected SPDatabase()
        {
        }

        protected SPDatabase(SPDatabaseParameters parameters) : this(parameters.Database, parameters.EnsureServiceInstance())
        {
            _Username = parameters.Username;
            _Password = parameters.Password;
        }

        protected SPDatabase(string name, SPDatabaseServiceInstance serviceInstance) : base(name, serviceInstance)
        {
            _ServiceInstance = serviceInstance;
        }

        public SPDatabaseServiceInstance ServiceInstance
        {
            get { return _ServiceInstance; }
        }

        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public bool NeedsUpgrade
        {
            get { return _NeedsUpgrade; }
            set { _NeedsUpgrade = value; }
        }

        public string DatabaseConnectionString
        {
            get { return ConnectionString(_ServiceInstance.NormalizedDataSource, Name, _Username, _Password); }
        }

        /// <summary>
        /// True when the server has a database of this name.
        /// </summary>
        public bool Exists
        {
            get { return DatabaseExists(DatabaseConnectionString); }
        }

        /// <summary>
        /// Creates the database (empty).
        /// </summary>
        public override void Provision()
        {
            Provision(DatabaseConnectionString, null, null);
            Status = SPObjectStatus.Online;
            Update();
        }

        /// <summary>
        /// Drops the database from its server.
        /// </summary>
        public override void Unprovision()
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(DatabaseConnectionString);
            string database = builder.Database;
            if (DatabaseExists(DatabaseConnectionString))
                Execute(Maintenance(builder), "DROP DATABASE " + Quote(database) + " WITH (FORCE)");
        }

        /// <summary>
        /// Makes the farm's account the owner of the database.
        /// </summary>
        public void GrantOwnerAccessToDatabaseAccount()
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(DatabaseConnectionString);
            // Here the farm's account is made the owner of the database, whereas SharePoint adds
            // that account to the database's db_owner role.
            Execute(Maintenance(builder), "ALTER DATABASE " + Quote(builder.Database) + " OWNER TO " + Quote((string)FarmData.Root.Attribute("DatabaseAccount")));
        }

        /// <summary>
        /// Creates the database of the connection string and runs the script (if any) in it.
        /// </summary>
        public static void Provision(string connectionString, string scriptPath, Dictionary<string, bool> options)
        {
            // The options argument is ignored here, whereas SharePoint sets the given SQL Server
            // options on the new database.
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connectionString);
            Execute(Maintenance(builder), "CREATE DATABASE " + Quote(builder.Database));
            if (scriptPath != null)
                Execute(connectionString, File.ReadAllText(scriptPath));
        }

        internal static bool DatabaseExists(string connectionString)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connectionString);
            using (NpgsqlConnection connection = new NpgsqlConnection(Maintenance(builder)))
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @name", connection))
            {
                command.Parameters.AddWithValue("name", KeptName(builder.Database));
                connection.Open();
                return (long)command.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// The name PostgreSQL keeps of a longer one: its first 63 bytes, in whole characters.
        /// </summary>
        private static string KeptName(string name)
        {
            while (Encoding.UTF8.GetByteCount(name) > 63)
                name = name.Substring(0, name.Length - (char.IsLowSurrogate(name[name.Length - 1]) ? 2 : 1));
            return name;
        }

        internal static string ConnectionString(string server, string database, string username, string password)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
            builder.Host = server;
            builder.Database = database;
            // A null username gives the farm's account and password here and drops the password
            // argument, whereas SharePoint then connects with Windows authentication.
            builder.Username = username ?? (string)FarmData.Root.Attribute("DatabaseAccount");
            builder.Password = username == null ? (string)FarmData.Root.Attribute("DatabasePassword") : password;
            builder.Pooling = false;
            return builder.ConnectionString;
        }

        private static string Maintenance(NpgsqlConnectionStringBuilder builder)
        {
            NpgsqlConnectionStringBuilder maintenance = new NpgsqlConnectionStringBuilder(builder.ConnectionString);
            maintenance.Database = "postgres";
            return maintenance.ConnectionString;
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private static void Execute(string connectionString, string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
