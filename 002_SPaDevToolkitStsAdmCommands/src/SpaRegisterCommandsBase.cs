/*
 * Holds the option values for registering an assembly's commands as three string properties. Each
 * property carries an SPaParameterAttribute giving its switch name, help text and whether it is
 * required or a flag. Each property reads and writes a protected backing field.
 */
using System.Xml.Schema;

namespace SPaDevToolkit.StsAdm.Commands
{
    public class SpaRegisterCommandsBase
    {
        [SPaParameterAttribute("file",
            DisplayName = "file name",
            HelpMessage = "File name of assembly containing commands",
            IsRequired = true)]
        public string Filename
        {
            get { return _Filename; }
            set { _Filename = value; }
        }

        [SPaParameterAttribute("configname",
            DisplayName="Configuration name",
            HelpMessage="Name given to command set defined in the assembly. Used to construct the configuration file name.",
            IsRequired=false)]
        public string ConfigurationName
        {
            get { return _ConfigurationName; }
            set { _ConfigurationName = value; }
        }
        
        /// <summary>
        /// Even though it is declared as a flag, the value is kept as a string; the attribute's
        /// default is the text "false", not a bool.
        /// </summary>
        [SPaParameterAttribute("v",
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
        
        /// <summary>
        /// Fields start as empty strings, so each getter returns "" rather than null until it is
        /// set.
        /// </summary>
        protected string _Filename = string.Empty;
        protected string _ConfigurationName = string.Empty;
        protected string _Verbose = string.Empty;
    }
   }
