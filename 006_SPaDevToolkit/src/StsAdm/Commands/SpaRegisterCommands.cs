/*
 * Implements the spa-registercommands stsadm command: it loads a command assembly from a file,
 * finds its single concrete SPaCommandInterpreter subclass and each ISPaCommandTemplate class
 * carrying SPaCommand attributes, writes an stsadmcommands XML file into the SharePoint CONFIG
 * folder, then adds the assembly to the GAC. Run calls LoadAndValidateAssembly, which fills
 * _CommandInterpreterType and a map from template type to command names, and only on success calls
 * RegisterCommands, which reads both. Every command name in the file points at the one interpreter
 * type, not at the template that declared it. Most failures come back as an error message with a
 * return of 1 rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using SPaDevToolkit.StsAdm.Commands.Utilities;

namespace SPaDevToolkit.StsAdm.Commands
{
    /// <summary>
    /// Command that registers commands into an stsadm file.
    /// </summary>
    [SPaCommand("spa-registercommands", HelpMessage = "-file <commands assembly> [-configname <configuration name>] [-overwrite] [-v]")]
    public class SpaRegisterCommands : SpaRegisterCommandsBase, ISPaCommandTemplate
    {
        #region Non-public fields
        /// <summary>
        /// Holds the flag text as given; RegisterCommands parses it with bool.TryParse, so only
        /// "true" or "false" in any letter case count, and anything else, such as "1", means no
        /// overwrite.
        /// </summary>
        private string _Overwrite = String.Empty;
        /// <summary>
        /// Set by LoadAndValidateAssembly once exactly one interpreter is found, and read by
        /// RegisterCommands for the class attribute of every command element; null until then.
        /// </summary>
        private Type _CommandInterpreterType;
        #endregion

        #region Public Parameters Exposed to stsadm
        [SPaParameter("overwrite", DisplayName = "", HelpMessage = "Overwrite command configuration file and asssembly in GAC if they exist", IsFlag = true, IsRequired = false, DefaultValue = "false")]
        public string Overwrite
        {
            get { return _Overwrite; }
            set { _Overwrite = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor matters: template classes without one are skipped with a
        /// warning during registration.
        /// </summary>
        public SpaRegisterCommands()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the command
        /// </summary>
        /// <param name="command">Command to be run passed from the ISPACommand Interface</param>
        /// <param name="output">Output returned by the command</param>
        /// <returns>Returns an integer representing the success or failure of the command (or some other custom status)</returns>
        public int Run(string command, out string output)
        {
            // Output stays null on success and when the command name is anything other than
            // spa-registercommands, which returns 0 without doing any work.
            output = null;

            try
            {
                Dictionary<Type, List<string>> types;
                string strErrMessage;

                if (command == "spa-registercommands")
                {
                    // Registration runs only after the load succeeds, because it relies on
                    // _CommandInterpreterType and the template map filled there.
                    if (LoadAndValidateAssembly(out types, out strErrMessage))
                    {
                        if (!RegisterCommands(types, out strErrMessage))
                        {
                            output = strErrMessage; return 1;
                        }
                    }
                    else
                    {
                        output = strErrMessage;
                        return 1;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            // 0 means success; 1 means failure with the reason in output.
            return 0;
        }
        #endregion

        #region Non-public Methods
        /// <summary>
        /// Searches the assembly for SPa command templates and commands.
        /// </summary>
        /// <param name="commandTemplates">A collection of SPACommands aggregated by SPaCommandTemplate classes</param>
        /// <param name="errMessage">Returns any error message if the method fails</param>
        /// <returns></returns>
        private bool LoadAndValidateAssembly(out Dictionary<Type, List<string>> commandTemplates, out string errMessage)
        {
            Assembly asmbFile = null;
            errMessage = "";
            // The interpreter list collects candidates so their count can be checked; commands
            // gathers names across all templates to catch duplicates, while commandTemplates
            // groups the accepted names by template type.
            List<Type> commandInterpreterTypes = new List<Type>();
            commandTemplates = new Dictionary<Type, List<string>>();
            List<string> commands = new List<string>();

            // Load the file
            if (!GetCommandAssembly(out asmbFile, out errMessage)) return false;

            try
            {
                // Search through the assembly for an SPA Command Interpretor
                if (Verbose == "true") Console.WriteLine("Checking for command interpreter class...");
                // GetExportedTypes returns only public types, so the interpreter must be public;
                // the template search below uses GetTypes, which also includes non-public classes.
                Type[] types = asmbFile.GetExportedTypes();

                foreach (Type type in types)
                {
                    // IsSubclassOf follows the whole inheritance chain, so an indirect subclass
                    // also counts, but SPaCommandInterpreter itself does not.
                    if (type.IsClass && !type.IsAbstract && type.IsSubclassOf(typeof(SPaCommandInterpreter)))
                    {
                        commandInterpreterTypes.Add(type);
                    }
                }

                // Validate that there was at least one command interpreter in the assembly
                if (commandInterpreterTypes.Count == 0)
                {
                    errMessage += "Error: Command Interpreter class not found. Exiting\n";
                    return false;
                }
                else if (commandInterpreterTypes.Count > 1)
                {
                    // All commands in the file share one interpreter, so more than one candidate
                    // makes loading fail after the candidates are printed.
                    errMessage += "Error: Multiple Command Interpreters found. Only one can exist per assembly in order to automatically register the assembly";
                    Console.WriteLine("Command Interpreters");
                    Console.WriteLine("-------------------------------------");
                    foreach (Type type in commandInterpreterTypes)
                        Console.WriteLine(type.FullName);
                    return false;
                }

                // Exactly one interpreter remains at this point.
                _CommandInterpreterType = commandInterpreterTypes[0];

                if (_Verbose == "true")
                    Console.WriteLine("Found Command Interpreter: " + commandInterpreterTypes[0].FullName);

                // Loop through this assembly checking for any types that implement the command template interface
                types = asmbFile.GetTypes();
                if (Verbose == "true") Console.WriteLine("Looking for command templates...");

                foreach (Type type in types)
                {
                    // IsAssignableFrom matches classes implementing ISPaCommandTemplate directly
                    // or through a base class.
                    if (type.IsClass && !type.IsAbstract && typeof(ISPaCommandTemplate).IsAssignableFrom(type))
                    {
                        if (Verbose == "true")
                            Console.WriteLine("Command Template found: " + type.FullName);

                        // Every command template must have a default constructor
                        if (Verbose == "true") Console.WriteLine("Checking for default constructor...");
                        // GetConstructor with Type.EmptyTypes looks for a public parameterless
                        // instance constructor; a missing one only warns, and scanning goes on
                        // with the next type.
                        ConstructorInfo info = type.GetConstructor(Type.EmptyTypes);

                        if (info == null)
                        {
                            Console.WriteLine(String.Format("Warning: Command Template {0} does not have a default constructor. A default constructor is required. Command Template will be ignored", type.FullName));
                            continue;
                        }
                        else
                            if (Verbose == "true") Console.WriteLine("Default constructor found");

                        // Find commands registered through the attribute
                        if (Verbose == "true") Console.WriteLine("Looking for commands using template...");

                        // Retrieve the command using attribute on the input type
                        object[] CmdAttributes = type.GetCustomAttributes(typeof(SPaCommandAttribute), false);

                        // Attributes are read with inherit set to false, so SPaCommand attributes
                        // on a base class give the derived template no commands.
                        if (CmdAttributes.Length == 0)
                        {
                            Console.WriteLine(String.Format("Warning: No commands are specified for Command Template class {0}. Template ignored", type.FullName));
                            continue;
                        }

                        // Loop through all commands associated with the template
                        foreach (SPaCommandAttribute att in CmdAttributes)
                        {
                            // Check to see if command already exists
                            if (commands.Contains(att.Name))
                            {
                                // A duplicate name stays with the template seen first in GetTypes
                                // order; later attributes with that name are skipped with a
                                // warning, not an error.
                                Console.WriteLine(String.Format("Warning: Command with name '{0}' already exists. SPaCommandAttribute on command template {1} will be ignored", att.Name, type.FullName));
                                continue;
                            }
                            else
                            {
                                if (Verbose == "true") Console.WriteLine("Found command " + att.Name);

                                commands.Add(att.Name);

                                List<string> lstCommands;

                                // A template with several SPaCommand attributes builds up one
                                // list; the assignment below stores a newly created list and is
                                // harmless for an existing one.
                                if (commandTemplates.ContainsKey(type))
                                    lstCommands = commandTemplates[type];
                                else
                                    lstCommands = new List<string>();

                                lstCommands.Add(att.Name);
                                commandTemplates[type] = lstCommands;
                            }
                        }
                    }
                }

                // Check to see if the assemblies exposes anything. If not return an error
                if (commandTemplates.Count == 0)
                {
                    // Reached when every template was skipped, for example because all lacked a
                    // default constructor or attributes.
                    errMessage += "Error: Aseembly does not have an command templates and commands that have the required criteria for registration. Check warning messages for more info.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the scan, such as ReflectionTypeLoadException when GetTypes
                // cannot load some types, becomes a failure with its message appended.
                errMessage += String.Format("Error: An error occured while regsitering the commands: {0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves the assembly containing the commands to register.
        /// </summary>
        /// <param name="assembly">The loaded command assembly</param>
        /// <param name="errMessage">Message describing an error that occured during the method's execution</param>
        /// <returns>Returns true if the load is successful, otherwise false</returns>
        private bool GetCommandAssembly(out Assembly assembly, out string errMessage)
        {
            // Uses the file name and verbose text held by this command.
            return GetCommandAssembly(_Filename, _Verbose, out assembly, out errMessage);
        }

        /// <summary>
        /// Relative names are resolved against the current directory through FileInfo.FullName,
        /// since Assembly.LoadFile needs an absolute path. Only the four exception types caught
        /// below become error messages; any other, such as ArgumentException for an empty name,
        /// reaches the caller.
        /// </summary>
        public static bool GetCommandAssembly(string fileName, string verbose, out Assembly assembly, out string errMessage)
        {
            assembly = null;
            errMessage = String.Empty;

            try
            {
                if (verbose == "true") Console.WriteLine("Loading assembly file " + fileName + "...");
                // If an absolute path is given, don't append the directory name to it. It will fail.

                if (Path.IsPathRooted(fileName))
                    assembly = Assembly.LoadFile(fileName);
                else
                {
                    FileInfo file = new FileInfo(fileName);
                    assembly = Assembly.LoadFile(file.FullName);
                }

                if (verbose == "true") Console.WriteLine("Assembly file loaded");

                return true;
            }
            catch (ArgumentNullException)
            {
                // A null name surfaces as ArgumentNullException while the path is built or loaded.
                errMessage = "Error: Assembly file name not supplied";
                return false;
            }
            catch (FileNotFoundException)
            {
                errMessage = "Error: Specified file not found";
                return false;
            }
            catch (FileLoadException)
            {
                errMessage = "Error: Error loading assembly";
                return false;
            }
            catch (BadImageFormatException)
            {
                // BadImageFormatException means the file is not a managed assembly, for example a
                // native DLL or a text file.
                errMessage = "Error: File not a valid assembly";
                return false;
            }
        }

        /// <summary>
        /// Create the configuration file for STSADM to run SPaDevToolkit commands
        /// </summary>
        /// <param name="commandTemplates">Types of ISPaCommandTemplate objects</param>
        /// <param name="errMessage">Error message set when registering commands fails</param>
        /// <returns></returns>
        private bool RegisterCommands(Dictionary<Type, List<string>> commandTemplates, out string errMessage)
        {
            errMessage = String.Empty;

            if ( Verbose == "true" ) Console.WriteLine("Building command configuration file...");
            // The XML is built as text: a declaration, a commands root and one command element per
            // name, each holding the command name and the interpreter's assembly-qualified type
            // name, so templates with names a and b give two elements with the same class value.
            StringBuilder strbldCommands = new StringBuilder();
            strbldCommands.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            strbldCommands.AppendLine("<commands>");

            // Convert a type object that can run the command
            foreach (Type t in commandTemplates.Keys)
            {
                foreach (string strCommand in commandTemplates[t])
                {
                    strbldCommands.AppendFormat("\t<command name=\"{0}\" class=\"{1}\" />", strCommand, _CommandInterpreterType.AssemblyQualifiedName).AppendLine();
                }
            }

            strbldCommands.AppendLine("</commands>");

            if ( Verbose == "true" ) Console.WriteLine("Command configuration file contents complete");

            if ( Verbose == "true" ) Console.WriteLine("Checking for SharePoint installation folder...");
            // When no installation folder is found, the fixed default path is tried instead; only
            // its existence is checked below.
            string strSharePointFolder = SPaDevToolkit.StsAdm.Utilities.SharePointInstallationFolder();

            if (strSharePointFolder == null)
                strSharePointFolder = SPaDevToolkit.StsAdm.Utilities.DefaultSharePointInstallFolder;

            DirectoryInfo dir = new DirectoryInfo(strSharePointFolder);

            try
            {
                if ( dir.Exists )
                {
                    if ( Verbose == "true" ) Console.WriteLine("SharePoint installation folder found");
                    // The file goes into the CONFIG subfolder of the installation folder.
                    string strCommandConfigurationFileName = System.IO.Path.Combine(strSharePointFolder, "CONFIG");
                    string strCommandConfigurationFile;

                    // Without a configuration name, the file name is derived from the assembly
                    // file's own name with spaces and ".dll" removed, so "My Cmds.dll" becomes
                    // stsadmcommands.MyCmds.xml.
                    if (String.IsNullOrEmpty(_ConfigurationName))
                        strCommandConfigurationFile = "stsadmcommands." + System.IO.Path.GetFileName(_Filename).Replace(" ", "").Replace(".dll","").Trim() + ".xml";
                    else
                        strCommandConfigurationFile = "stsadmcommands." + _ConfigurationName + ".xml";

                    // Gives the full path, for example the installation folder's
                    // CONFIG\stsadmcommands.Tools.xml for configuration name Tools.
                    strCommandConfigurationFileName = System.IO.Path.Combine(strCommandConfigurationFileName, strCommandConfigurationFile);

                    FileInfo file = new FileInfo(strCommandConfigurationFileName);

                    if ( Verbose == "true" ) Console.WriteLine("Writing command configuration contents to file in SharePoint CONFIG folder " + strCommandConfigurationFileName);

                    bool boolOverwrite;
    
                    if ( !bool.TryParse(_Overwrite, out boolOverwrite) )
                        boolOverwrite = false;

                    // An existing file without -overwrite stops here, before anything is written
                    // and before the GAC step.
                    if ( file.Exists && !boolOverwrite )
                    {
                        errMessage += "Error: Configuration file already exsists. Include -overwrite on the command line to overwrite an existing configuration file";
                        return false;
                    }

                    // WriteRaw copies the built string as it is, so the declaration and layout in
                    // the file are exactly those appended above.
                    using (XmlTextWriter xtWriter = new XmlTextWriter(strCommandConfigurationFileName, UTF8Encoding.UTF8))
                    {
                        xtWriter.WriteRaw(strbldCommands.ToString());
                        xtWriter.Close();
                        if ( Verbose == "true" ) Console.WriteLine("Command configuration file written.");
                    }
                }
                else
                {
                    errMessage += "Error: Could not find installation folder for WSS 3.0 or MOSS 2007.";
                    return false;
                }
            }
            catch (Exception e)
            {
                // This replaces errMessage rather than appending, and carries the full exception
                // text including its stack trace.
                errMessage = String.Format("Error: An exception occurred while writing the command configuration file: {0}", e.ToString());
                return false;
            }

            // Register the assembly in GAC
            try
            {
                if (Verbose == "true") Console.WriteLine("Adding specified command assembly to the GAC...");
                // The GAC step runs only after the configuration file is written, so a GAC failure
                // leaves the new file in place; RegisterAssembly's message becomes the returned
                // error.
                if (RegisterAssembly(_Filename, out errMessage))
                {
                    if (Verbose == "true") Console.WriteLine("Command assembly successfully added to the GAC");
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                errMessage = String.Format("Error: An exception occurred while registering in the GAC: {0}", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Register the assembly in the GAC.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        private bool RegisterAssembly(string filePath, out string errMsg)
        {
            errMsg = string.Empty;

            try
            {
                // Gac.AddAssembly throws when the add reports a nonzero code, and that message is
                // captured here.
                SPaDevToolkit.StsAdm.Commands.Utilities.Gac.AddAssembly(filePath);
            }
            catch (Exception e)
            {
                errMsg = "Error: An error occured while adding the assembly to the gac: " + e.Message;
                return false;
            }

            return true;

        }
        #endregion
    }
}
