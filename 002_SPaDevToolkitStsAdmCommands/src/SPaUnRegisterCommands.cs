/*
 * Handles the spa-unregistercommands command in two stages. It deletes the command configuration
 * XML from the SharePoint CONFIG folder, then removes the command assembly from the GAC. The GAC
 * stage runs only if the first stage did not fail, that is, the installation folder was found and
 * no exception was thrown. A missing configuration file alone is just a warning. _Filename,
 * _ConfigurationName and Verbose are not declared here and are read as inherited state.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using SPaDevToolkit.StsAdm.Commands.OutputSchemas;
using SPaDevToolkit.StsAdm.Commands.Utilities;

namespace SPaDevToolkit.StsAdm.Commands {
    [SPaCommand("spa-unregistercommands", HelpMessage = "-file <commands assembly> [-configname <configuration name>] [-v]")]
    public class SPaUnRegisterCommands : SpaRegisterCommandsBase, ISPaCommandTemplate {        
        #region ISPaCommandTemplate Members

        /// <summary>
        /// Returns 0 on success and 1 on failure. On failure, output gets errMessage, which only
        /// the GAC stage fills. Failures in the configuration stage are written to the console, and
        /// output is then an empty string.
        /// </summary>
        public int Run(string command, out string output) {
            output = null;

            try {
                string errMessage;

                if (!UnRegisterCommands(out errMessage)) {
                    output = errMessage;
                    return 1;
                }
            }
            catch (Exception) {
                throw;
            }

            return 0;
        }

        #endregion

        private bool UnRegisterCommands(out string errMessage) {
            errMessage = string.Empty;

            // A null lookup result falls back to the default installation folder.
            string sharePointInstallationFolder = SPaDevToolkit.StsAdm.Utilities.SharePointInstallationFolder();
            if (sharePointInstallationFolder == null) {
                sharePointInstallationFolder = SPaDevToolkit.StsAdm.Utilities.DefaultSharePointInstallFolder;
            }

            DirectoryInfo di = new DirectoryInfo(sharePointInstallationFolder);
            try {
                if (di.Exists) {
                    // Verbose is compared with the exact string "true", so any other value,
                    // including "True", hides the progress messages.
                    if (Verbose == "true") {
                        Console.WriteLine("SharePoint installation folder found");
                    }
                    string spConfigPath = Path.Combine(sharePointInstallationFolder, "CONFIG");

                    string configFilename;
                    // Without a configuration name, the name is derived from the file's own name: "My
                    // Cmds.dll" becomes "stsadmcommands.MyCmds.xml".
                    if (string.IsNullOrEmpty(_ConfigurationName)) {
                        // Both Replace calls are case-sensitive and remove every match. For
                        // example, "Cmds.DLL" keeps its extension and becomes
                        // "stsadmcommands.Cmds.DLL.xml".
                        configFilename = "stsadmcommands." + Path.GetFileName(_Filename).Replace(" ", "").Replace(".dll", "").Trim() + ".xml";
                    }
                    else {
                        // An explicit configuration name is inserted as given, with no trimming or
                        // space removal.
                        configFilename = "stsadmcommands." + _ConfigurationName + ".xml";
                    }

                    spConfigPath = Path.Combine(spConfigPath, configFilename);

                    FileInfo configFile = new FileInfo(spConfigPath);

                    // When the file is absent, only a warning is printed and the method goes on to
                    // the GAC stage.
                    if (configFile.Exists) {
                        if (Verbose == "true") {
                            Console.WriteLine("Configuration file found in SharePoint CONFIG folder: " + spConfigPath + ". Deleteing file...");
                        }
                        configFile.Delete();

                        if (Verbose == "true") {
                            Console.WriteLine("Configuration file deleted");
                        }
                    }
                    else {
                        Console.WriteLine("Warning: Configuration file not found in SharePoint CONFIG folder: " + spConfigPath);
                    }
                }
                else {
                    // Returns false without setting errMessage, so the assembly stays in the GAC
                    // and Run's output is empty.
                    Console.WriteLine("Warning: Could not find installation folder for WSS 3.0 or MOSS 2007 in order to delete command configuration file.");
                    return false;
                }
            }
            catch (Exception e) {
                // Any exception while building the path or deleting the file ends the method here,
                // before the GAC stage.
                Console.WriteLine(string.Format("Error: An exception occurred while deleting the command configuration file: {0}", e.Message));
                return false;
            }

            try {
                if (Verbose == "true") {
                    Console.WriteLine("Removing specified command assembly from the GAC...");
                }

                // UnRegisterAssembly catches its own exceptions and reports them through
                // errMessage, which becomes Run's output when false is returned.
                if (UnRegisterAssembly(_Filename, out errMessage)) {
                    if (Verbose == "true") {
                        Console.WriteLine("Command assembly successfully removed from the GAC");
                    }
                }
                else {
                    return false;
                }

            }
            catch (Exception e) {
                Console.WriteLine(string.Format("Error: An exception occurred while un-registering the command assembly from the GAC: {0}.", e.Message));
                Console.WriteLine("You must remove the command assembly manually.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns any exception from Gac.RemoveAssembly into a false result plus a message, so
        /// callers only need to check the return value.
        /// </summary>
        private bool UnRegisterAssembly(string filePath, out string errMsg) {
            errMsg = string.Empty;

            try {
                Gac.RemoveAssembly(filePath);
            }
            catch (Exception e) {
                errMsg = "Error: An error occured while removing the assembly from the gac: " + e.Message;
                return false;
            }

            return true;
        }
    }
}
