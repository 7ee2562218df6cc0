/*
 * An stsadm command that removes a registered command set. It finds the SharePoint installation
 * folder, from the registry or else a default. It then deletes CONFIG\stsadmcommands.<name>.xml,
 * and only after that removes the assembly from the GAC. Run turns the boolean outcome into an
 * error code and passes any error text back as output.
 */
using System;

using System.IO;
using System.Configuration;
using System.Security.Permissions;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.StsAdm.Commands
{
	[SPaCommand(
		"spa-unregistercommands",
		HelpMessage = "-file <commands assembly> [-configname <configuration name>] [-v]")]
	public class SPaUnRegisterCommands : SpaRegisterCommandsBase, ISPaCommandTemplate
	{
		#region ISPaCommandTemplate Members
		public int Run(string command, out string output)
		{
			output = null;

			try
			{
				string errMessage;
				// When the failure comes from the configuration file stage, errMessage is still
				// empty and the details have already gone to the console.
				if (!UnRegisterCommands(out errMessage))
				{
					output = errMessage;
					return (int)SPaCommandErrorCodes.SPOStsAdmCommandError;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return (int)SPaCommandErrorCodes.Ok;
		}
		#endregion

		private bool UnRegisterCommands(out string errMessage)
		{
			errMessage = string.Empty;

			// Get installation folder from registry
			string configFilePath = SPaDevToolkit.StsAdm.Utilities.SharePointInstallationFolder();

			// Use default if null
			if (configFilePath == null) configFilePath = SPaDevToolkit.StsAdm.Utilities.DefaultSharePointInstallFolder;

			DirectoryInfo configPathInfo = new DirectoryInfo(configFilePath);

			try
			{
				// Construct configuration file path, then load config file.
				if (configPathInfo.Exists)
				{
					if (Verbose == "true") Console.WriteLine("SharePoint installation folder found");

					configFilePath = Path.Combine(configFilePath, "CONFIG");

					// Construct configuration file name
					string configFileName;
					// With no -configname, the name comes from the file. For "C:\build\My
					// Commands.dll", the spaces are removed and then ".dll" is removed, giving
					// "stsadmcommands.MyCommands.xml". The ".dll" replace is case-sensitive, so
					// ".DLL" stays in the name.
					if (string.IsNullOrEmpty(_ConfigurationName))
						configFileName = "stsadmcommands." + Path.GetFileName(_Filename).Replace(" ", "").Replace(".dll", "").Trim() + ".xml";
					else
						configFileName = "stsadmcommands." + _ConfigurationName + ".xml";

					configFilePath = Path.Combine(configFilePath, configFileName);

					FileInfo fileInfo = new FileInfo(configFilePath);
					if (fileInfo.Exists)
					{
						if (Verbose == "true") Console.WriteLine("Configuration file found in SharePoint CONFIG folder: " + configFilePath + ". Deleteing file...");
						fileInfo.Delete();
						if (Verbose == "true") Console.WriteLine("Configuration file deleted");
					}
					else
					{
						// A missing configuration file is only a warning. The method carries on
						// and still removes the assembly from the GAC.
						Console.WriteLine("Warning: Configuration file not found in SharePoint CONFIG folder: " + configFilePath);
					}
				}
				else
				{
					Console.WriteLine("Warning: Could not find installation folder for WSS 3.0 or MOSS 2007 in order to delete command configuration file.");
					// Returning here skips the GAC removal, so the assembly stays registered.
					return false;
				}
			}
			catch (Exception ex)
			{
				// If deleting the config file throws, the exception is reported and the assembly
				// stays in the GAC.
				Console.WriteLine(string.Format("Error: An exception occurred while deleting the command configuration file: {0}", ex.Message));
				return false;
			}

			try
			{
				if (Verbose == "true") Console.WriteLine("Removing specified command assembly from the GAC...");

				// UnRegisterAssembly catches its own exceptions and reports them through
				// errMessage, which Run returns as output.
				if (UnRegisterAssembly(_Filename, out errMessage))
				{
					if (Verbose == "true") Console.WriteLine("Command assembly successfully removed from the GAC");
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				Console.WriteLine(string.Format("Error: An exception occurred while un-registering the command assembly from the GAC: {0}.", ex.Message));
				Console.WriteLine("You must remove the command assembly manually.");

				return false;
			}
			return true;
		}

		private bool UnRegisterAssembly(string filePath, out string errMsg)
		{
			errMsg = string.Empty;
			try
			{
				Utilities.Gac.RemoveAssembly(filePath);
			}
			catch (Exception ex)
			{
				errMsg = "Error: An error occured while removing the assembly from the gac: " + ex.Message;
				return false;
			}
			return true;
		}
	}
}
