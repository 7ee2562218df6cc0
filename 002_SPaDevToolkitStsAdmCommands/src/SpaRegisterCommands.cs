/*
 * Registers an stsadm command assembly, given by file path, with a SharePoint installation. The
 * assembly is loaded and its one public concrete SPaCommandInterpreter subclass is found. Command
 * names are collected from SPaCommandAttribute on each concrete ISPaCommandTemplate class that has
 * a parameterless constructor. Those names are written into an XML file named
 * stsadmcommands.<name>.xml in the installation's CONFIG folder, each mapped to the interpreter's
 * assembly-qualified name, and the assembly is then added to the GAC. LoadAndValidateAssembly must
 * run before RegisterCommands because it stores the interpreter type that the XML needs; failures
 * come back as messages with exit code 1.
 */
using System;
using SPaDevToolkit.StsAdm;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using SPaDevToolkit.StsAdm.Commands.OutputSchemas;
using System.IO;
using System.Text;
using SPaDevToolkit.StsAdm.Commands.Utilities;


namespace SPaDevToolkit.StsAdm.Commands
{
    /// <summary>
    /// Run is the entry point; the file name, configuration name and verbose setting it uses come
    /// from members of the base class.
    /// </summary>
    [SPaCommand("spa-registercommands", HelpMessage = "-file <commands assembly> [-configname <configuration name>] [-overwrite] [-v]")]
    public class SpaRegisterCommands : SpaRegisterCommandsBase, ISPaCommandTemplate
    {
        /// <summary>
        /// Kept as text and parsed with bool.TryParse in RegisterCommands, so "true" in any letter
        /// case enables overwriting, while an empty or unparsable value, including the initial
        /// empty string, means false. Only the configuration file check reads it.
        /// </summary>
        [SPaParameter("overwrite", DisplayName = "",
            HelpMessage = "Overwrite command configuration file and asssembly in GAC if they exist",
            IsFlag = true, IsRequired = false, DefaultValue = "false")]
        public string Overwrite
        {
            get { return _Overwrite; }
            set { _Overwrite = value; }
        }

        private string _Overwrite = string.Empty;

        
        /// <summary>
        /// Returns 0 on success, or 1 with the error text in output on any validation or
        /// registration failure. A command name other than spa-registercommands does nothing and
        /// returns 0 with output still null.
        /// </summary>
        public int Run(string command, out string output)
        {
            output = null;

            try
            {
                if (command == "spa-registercommands")
                {
                    Dictionary<Type, List<string>> cmdTemplates;
                    string errMessage;

                    // Validation must succeed first: it fills cmdTemplates and sets
                    // _CommandInterpreterType, and RegisterCommands relies on both.
                    if (this.LoadAndValidateAssembly(out cmdTemplates, out errMessage))
                    {
                        if (!this.RegisterCommands(cmdTemplates, out errMessage))
                        {
                            output = errMessage;
                            return 1;
                        }
                    }
                    else
                    {
                        output = errMessage;
                        return 1;
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return 0;
        }

        /// <summary>
        /// Builds a map from each usable template type to the command names declared on it, and
        /// records the single interpreter type. Returns false with errMessage set when the assembly
        /// cannot be loaded, has zero or several interpreters, yields no usable template, or throws
        /// during reflection. Skipped templates and duplicate names only produce console warnings.
        /// </summary>
        private bool LoadAndValidateAssembly(out Dictionary<Type, List<string>> commandTemplates, out string errMessage)
        {
            Assembly cmdAssembly = null;
            errMessage = "";
            List<Type> cmdInterpreters = new List<Type>();
            commandTemplates = new Dictionary<Type, List<string>>();
            // Every name accepted so far, across all templates, so that each name is registered
            // once.
            List<string> cmdNames = new List<string>();

            if (!this.GetCommandAssembly(out cmdAssembly, out errMessage)) return false;


            try
            {
                if (Verbose == "true")
                    Console.WriteLine("Checking for command interpreter class...");

                //find command interpreter
                foreach (Type type in cmdAssembly.GetExportedTypes())
                {
                    // Only public types are searched here. IsSubclassOf is false for
                    // SPaCommandInterpreter itself, so just derived, concrete classes count.
                    if (type.IsClass && !type.IsAbstract && type.IsSubclassOf(typeof(SPaCommandInterpreter)))
                    {
                        cmdInterpreters.Add(type);
                    }
                }

                if (cmdInterpreters.Count == 0)
                {
                    errMessage += "Error: Command Interpreter class not found. Exiting\n";
                    return false;
                }

                // The generated XML points every command at one interpreter class, so an assembly
                // with more than one cannot be mapped; the candidates are printed to help the user
                // choose.
                if (cmdInterpreters.Count > 1)
                {
                    errMessage += "Error: Multiple Command Interpreters found. Only one can exist per assembly in order to automatically register the assembly";
                    Console.WriteLine("Command Interpreters");
                    Console.WriteLine("-------------------------------------");

                    foreach (Type type in cmdInterpreters)
                        Console.WriteLine(type.FullName);
                    return false;
                }

                // Kept in a field for RegisterCommands, which writes its assembly-qualified name
                // into every command entry.
                _CommandInterpreterType = cmdInterpreters[0];

                if (_Verbose == "true") 
                    Console.WriteLine("Found Command Interpreter: " + cmdInterpreters[0].FullName);

                //find command templates
                Type[] types = cmdAssembly.GetTypes();

                if (Verbose == "true")
                    Console.WriteLine("Looking for command templates...");
                
                foreach (Type type in types)
                {
                    //interate through classes filtering out ISPaCommandTemplates
                    if (type.IsClass && !type.IsAbstract && typeof(ISPaCommandTemplate).IsAssignableFrom(type))
                    {
                        if (Verbose == "true")
                            Console.WriteLine("Command Template found: " + type.FullName);

                        if (Verbose == "true")
                            Console.WriteLine("Checking for default constructor...");

                        // Templates without a public parameterless constructor are warned about
                        // and skipped rather than failing the whole run.
                        ConstructorInfo defaultConstructor = type.GetConstructor(System.Type.EmptyTypes);
                        if (defaultConstructor == null)
                        {
                            Console.WriteLine(string.Format("Warning: Command Template {0} does not have a default constructor. A default constructor is required. Command Template will be ignored", type.FullName));
                            continue;
                        }
                        else
                        {
                            if (Verbose == "true")
                                Console.WriteLine("Default constructor found");

                            if (Verbose == "true")
                                Console.WriteLine("Looking for commands using template...");

                            // Inherited attributes are ignored (false), so each template must
                            // carry its own SPaCommandAttribute; one class may carry several, one
                            // per command name.
                            object[] attributes = type.GetCustomAttributes(typeof(SPaCommandAttribute), false);
                            if (attributes.Length == 0)
                            {
                                Console.WriteLine(string.Format("Warning: No commands are specified for Command Template class {0}. Template ignored", type.FullName));
                                continue;

                            }
                            else
                            {
                                foreach (SPaCommandAttribute attribute in attributes)
                                {
                                    // The first claim wins: a name stays with whichever template
                                    // GetTypes returned earlier. Later uses, even a repeat on the
                                    // same class, are warned about and dropped. The comparison is
                                    // case-sensitive.
                                    if (cmdNames.Contains(attribute.Name))
                                    {
                                        Console.WriteLine(string.Format("Warning: Command with name '{0}' already exists. SPaCommandAttribute on command template {1} will be ignored", attribute.Name, type.FullName));
                                        continue;
                                    }
                                    else
                                    {
                                        if (Verbose == "true")
                                            Console.WriteLine("Found command " + attribute.Name);

                                        cmdNames.Add(attribute.Name);
                                        List<string> cmds;

                                        // Appends to the type's existing list, so a class tagged
                                        // with spa-a and spa-b ends up as one entry holding both
                                        // names.
                                        if (commandTemplates.ContainsKey(type))
                                        {
                                            cmds = commandTemplates[type];
                                        }
                                        else
                                        {
                                            cmds = new List<string>();
                                        }

                                        cmds.Add(attribute.Name);
                                        commandTemplates[type] = cmds;
                                    }
                                }//attribute loop
                            }
                        }
                    }
                }

                // Reached when every template was skipped, for example because all lacked a
                // default constructor or any command attribute.
                if (commandTemplates.Count == 0)
                {
                    errMessage += "Error: Aseembly does not have an command templates and commands that have the required criteria for registration. Check warning messages for more info.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errMessage += string.Format("Error: An error occured while regsitering the commands: {0}", ex.Message);
                return false;
            }

            return true;
        }

        private bool GetCommandAssembly(out Assembly assembly, out string errMessage)
        {
            return SpaRegisterCommands.GetCommandAssembly(_Filename, _Verbose, out assembly, out errMessage);
        }

        /// <summary>
        /// Static form of the loader, taking the file name and verbose flag directly. Returns false
        /// with a message for a null name, a missing file, a load failure or a file that is not an
        /// assembly; other exceptions are not caught here.
        /// </summary>
        public static bool GetCommandAssembly(string fileName, string verbose, out Assembly assembly, out string errMessage)
        {
            assembly = null;
            errMessage = string.Empty;

            try
            {
                if (verbose == "true")
                    Console.WriteLine("Loading assembly file " + fileName + "...");

                // Assembly.LoadFile needs an absolute path, so a relative name is first expanded
                // by FileInfo against the current working directory; for example, "cmds.dll"
                // becomes that directory plus "cmds.dll".
                if (Path.IsPathRooted(fileName))
                    assembly = Assembly.LoadFile(fileName);
                else
                {
                    FileInfo fi = new FileInfo(fileName);
                    assembly = Assembly.LoadFile(fi.FullName);
                }

                if (verbose == "true")
                    Console.WriteLine("Assembly file loaded");

                return true;
            }
            catch (ArgumentNullException)
            {
                errMessage = "Error: Assembly file name not supplied";
                return false;
            }
            catch (System.IO.FileNotFoundException)
            {
                errMessage = "Error: Specified file not found";
                return false;
            }
            catch (System.IO.FileLoadException)
            {
                errMessage = "Error: Error loading assembly";
                return false;
            }
            catch (System.BadImageFormatException)
            {
                errMessage = "Error: File not a valid assembly";
                return false;
            }
        }

        /// <summary>
        /// Writes the configuration file and then adds the assembly to the GAC, stopping at the
        /// first failure. If the GAC step fails, the configuration file already written stays on
        /// disk.
        /// </summary>
        private bool RegisterCommands(Dictionary<Type, List<string>> commandTemplates, out string errMessage)
        {
            errMessage = string.Empty;

            if (Verbose == "true")
                Console.WriteLine("Building command configuration file...");

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.AppendLine("<commands>");
            foreach (Type commandTemplate in commandTemplates.Keys)
            {
                foreach (string cmdName in commandTemplates[commandTemplate])
                {
                    // For a name spa-x the line reads <command name="spa-x" class="..." />, with
                    // class set to the interpreter's assembly-qualified name, not the template
                    // type's.
                    sb.AppendFormat("\t<command name=\"{0}\" class=\"{1}\" />", cmdName, _CommandInterpreterType.AssemblyQualifiedName).AppendLine();
                }
            }
            sb.AppendLine("</commands>");

            if (Verbose == "true")
                Console.WriteLine("Command configuration file contents complete");



            if (Verbose == "true")
                Console.WriteLine("Checking for SharePoint installation folder...");

            // Falls back to the library's default folder when the lookup returns null; if that
            // folder does not exist either, an error is returned.
            string SPInstallFolder = SPaDevToolkit.StsAdm.Utilities.SharePointInstallationFolder();

            if (SPInstallFolder == null)
                SPInstallFolder = SPaDevToolkit.StsAdm.Utilities.DefaultSharePointInstallFolder;

            DirectoryInfo di = new DirectoryInfo(SPInstallFolder);

            try
            {
                if (di.Exists)
                {
                    if (Verbose == "true")
                        Console.WriteLine("SharePoint installation folder found");

                    string configFolder = Path.Combine(SPInstallFolder, "CONFIG");

                    string fileName = string.Empty;

                    // Without -configname, spaces and ".dll" are removed from the file's own name. For
                    // example, "My Cmds.dll" gives "stsadmcommands.MyCmds.xml".
                    if (string.IsNullOrEmpty(_ConfigurationName))
                        fileName = "stsadmcommands." + Path.GetFileName(_Filename).Replace(" ", "").Replace(".dll", "").Trim() + ".xml";
                    else
                        fileName = "stsadmcommands." + _ConfigurationName + ".xml";

                    // From here configFolder holds the full path of the file, not the folder.
                    configFolder = Path.Combine(configFolder, fileName);

                    FileInfo fileInfo = new FileInfo(configFolder);

                    if (Verbose == "true")
                        Console.WriteLine("Writing command configuration contents to file in SharePoint CONFIG folder " + configFolder);

                    bool overwrite;
                    if (!bool.TryParse(_Overwrite, out overwrite))
                        overwrite = false;

                    // An existing file is replaced only when Overwrite parsed as true; otherwise
                    // the run stops with an error before the GAC is touched.
                    if (!fileInfo.Exists || overwrite)
                    {
                        // WriteRaw copies the built text unchanged, so the XML declaration and
                        // layout come from the StringBuilder rather than from the writer.
                        using (XmlTextWriter xw = new XmlTextWriter(configFolder, System.Text.UTF8Encoding.UTF8))
                        {
                            xw.WriteRaw(sb.ToString());
                            xw.Close();

                            if (Verbose == "true")
                                Console.WriteLine("Command configuration file written.");
                        }
                    }
                    else
                    {
                        errMessage += "Error: Configuration file already exsists. Include -overwrite on the command line to overwrite an existing configuration file";
                        return false;
                    }
                }
                else
                {
                    errMessage += "Error: Could not find installation folder for WSS 3.0 or MOSS 2007.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Replaces rather than appends to any earlier message, and includes the full
                // exception text with its stack trace.
                errMessage = string.Format("Error: An exception occurred while writing the command configuration file: {0}", ex.ToString());
                return false;
            }

            try
            {
                if (Verbose == "true")
                    Console.WriteLine("Adding specified command assembly to the GAC...");

                if (this.RegisterAssembly(_Filename, out errMessage))
                {
                    if (Verbose == "true")
                        Console.WriteLine("Command assembly successfully added to the GAC");
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                errMessage = string.Format("Error: An exception occurred while registering in the GAC: {0}", ex.ToString());
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Wraps Gac.AddAssembly so that any exception becomes a false result carrying its message,
        /// keeping the caller's flow return-based.
        /// </summary>
        private bool RegisterAssembly(string filePath, out string errMsg)
        {
            errMsg = string.Empty;
            try
            {
                Gac.AddAssembly(filePath);
            }
            catch (Exception ex)
            {
                errMsg = "Error: An error occured while adding the assembly to the gac: " + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null until LoadAndValidateAssembly finds the interpreter; RegisterCommands dereferences
        /// it when building each entry.
        /// </summary>
        private Type _CommandInterpreterType;
    }

    /// <summary>
    /// Being public, concrete and derived from SPaCommandInterpreter, this class counts as a
    /// command interpreter when this assembly itself is passed to spa-registercommands.
    /// </summary>
    public class CommandInterpreter : SPaCommandInterpreter
    {
    }
}
