// Stand-in for SharePoint's configuration and content databases: the whole farm is one XML file in the hive
// (farm.xml). Each process loads it and saves it on Update/Delete, so a process sees what another saved.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Microsoft.SharePoint
{
    internal static class FarmData
    {
        private static XDocument _Document;
        private static DateTime _Loaded;
        private static string _LoadedFile;

        /// <summary>
        /// The installation folder that SharePoint's setup writes into the registry.
        /// </summary>
        internal static string Hive
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0", false))
                {
                    if (key == null)
                        throw new SPException("SharePoint is not installed on this machine: the Web Server Extensions 12.0 key is missing.");
                    return (string)key.GetValue("Location");
                }
            }
        }

        private static string FarmFile
        {
            get { return Path.Combine(Hive, "farm.xml"); }
        }

        internal static XElement Root
        {
            get
            {
                if (_Document == null)
                    Refresh();
                return _Document.Root;
            }
        }

        /// <summary>
        /// Loads the farm again when another process saved it since.
        /// </summary>
        internal static void Refresh()
        {
            string file = FarmFile;
            DateTime written = File.GetLastWriteTimeUtc(file);
            if (_Document != null && written == _Loaded && file == _LoadedFile)
                return;
            _Document = XDocument.Load(file);
            _Loaded = written;
            _LoadedFile = file;
        }

        internal static void Save()
        {
            _Document.Save(FarmFile);
            _Loaded = File.GetLastWriteTimeUtc(FarmFile);
        }

        /// <summary>
        /// The login name of the user the farm runs requests as.
        /// </summary>
        internal static string CurrentUser
        {
            get { return (string)Root.Attribute("CurrentUser"); }
        }

        /// <summary>
        /// A fixed id for a built-in object, made from its name.
        /// </summary>
        internal static Guid NamedId(string name)
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }

        internal static string Trim(string url)
        {
            return url.TrimEnd('/').ToLowerInvariant();
        }
    }
}
