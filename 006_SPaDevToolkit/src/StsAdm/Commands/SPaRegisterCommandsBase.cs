/*
 * Holds the command-line parameters shared by the register and unregister commands. Each
 * property's SPaParameter attribute names its switch: -file (required), -configname and the -v
 * flag. Subclasses read the protected fields directly.
 */
using System.IO;
using System.Web.UI;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.StsAdm.Commands
{
	public class SpaRegisterCommandsBase
	{
		protected string _Filename = string.Empty;
		protected string _ConfigurationName = string.Empty;
		protected string _Verbose = string.Empty;
		
		[SPaParameter(
			"file",
			DisplayName = "file name",
			HelpMessage = "File name of assembly containing commands",
			IsRequired = true)]
		public string Filename
		{
			get { return _Filename; }
			set { _Filename = value; }
		}

		[SPaParameter(
			"configname",
			DisplayName = "Configuration name",
			HelpMessage = "Name given to command set defined in the assembly. Used to construct the configuration file name.",
			IsRequired = false)]
		public string ConfigurationName
		{
			get { return _ConfigurationName; }
			set { _ConfigurationName = value; }
		}

		/// <summary>
		/// The flag is kept as a string. The unregister command turns on its console messages only
		/// when the value equals "true".
		/// </summary>
		[SPaParameter(
			"v",
			DisplayName = "Verbose",
			HelpMessage = "",
			IsFlag = true,
			IsRequired = false,
			DefaultValue = "false")]
		public string Verbose
		{
			get { return _Verbose; }
			set { _Verbose = value; }
		}
	}
}
