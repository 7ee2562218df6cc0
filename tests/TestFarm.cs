using System;
using System.IO;
using Microsoft.SharePoint;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// Gives a test in this process a farm of its own: a new hive holding tests/farm.xml, which the registry
    /// value SharePoint's code reads points at. Mono reads its registry folder once, so it is set before
    /// any registry access here.
    /// </summary>
    public static class TestFarm
    {
        public const string Url = "http://test.spadev";
        public static readonly SPaListInfo Trips = new SPaListInfo(new Guid("AAAAAAAA-0000-0000-0000-000000000001"), Url);
        public static readonly SPaListInfo Tasks = new SPaListInfo(new Guid("AAAAAAAA-0000-0000-0000-000000000003"), Url);
        private const string Key = @"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0";

        static TestFarm()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "spa-registry-" + Guid.NewGuid().ToString("N")));
        }

        public static string Open()
        {
            string hive = Path.Combine(Path.GetTempPath(), "spa-farm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(hive);
            File.Copy(Path.Combine(Host.Root, "tests", "farm.xml"), Path.Combine(hive, "farm.xml"));
            return Use(hive);
        }

        /// <summary>
        /// Points this process's SharePoint at the hive (a start script's, say).
        /// </summary>
        public static string Use(string hive)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
                key.SetValue("Location", hive);
            return hive;
        }

        public static void NoHive()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
        }

        /// <summary>
        /// An item as SharePoint hands it to the toolkit.
        /// </summary>
        public static SPListItem Item(string list, int id)
        {
            using (SPSite site = new SPSite(Url))
                return site.OpenWeb().Lists[list].GetItemById(id);
        }
    }
}
