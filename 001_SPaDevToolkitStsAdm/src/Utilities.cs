/*
 * Reads the SharePoint 12.0 installation folder from the local machine registry.
 */
using Microsoft.Win32; 

namespace SPaDevToolkit.StsAdm
{
    public static class Utilities
    {
        public static string DefaultSharePointInstallFolder = @"C:\Program Files\Common Files\Microsoft Shared\Web Server Extensions\12\";

        public static string SharePointInstallationFolder()
        {
            // The key is opened read-only and closed when the value is read.
            using (RegistryKey spf = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0", false))
            {
                if (spf == null)
                    return null;
                // A missing key gives null, while a key without a Location value gives
                // DefaultSharePointInstallFolder instead.
                return (string)spf.GetValue("Location", DefaultSharePointInstallFolder);
            }

        }
    }
}
