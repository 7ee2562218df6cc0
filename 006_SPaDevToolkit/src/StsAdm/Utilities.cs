/*
 * Finds the SharePoint installation folder from the local machine registry, with a default folder
 * as fallback.
 */
using Microsoft.Win32;

namespace SPaDevToolkit.StsAdm
{
  public static class Utilities
  {
    #region Consts (1)

    public static string DefaultSharePointInstallFolder = @"C:\Program Files\Common Files\Microsoft Shared\Web Server Extensions\12\";

    #endregion Consts 

    #region Methods (1)

    public static string SharePointInstallationFolder()
    {
      // Returns null when the registry key is missing. When the key is present but has no Location
      // value, it returns the default folder.
      using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0", false))
        return subkey == null ? null : ((string)subkey.GetValue("Location", DefaultSharePointInstallFolder));
    } 

    #endregion Methods 
  }
}
