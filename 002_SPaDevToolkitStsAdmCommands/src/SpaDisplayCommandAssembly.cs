/*
 * Handles spa-displaycommandassembly. It loads an assembly and returns an XML description of the
 * command interpreters, command templates, commands, parameters and validators found in it. Run
 * builds a fresh CommandAssembly. ParseCommandAssembly fills it using reflection and calls
 * SetParameters for each template that qualifies. XmlSerializer then writes the filled object into
 * output. Loading and its errors are handled by SpaRegisterCommands.GetCommandAssembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

using SPaDevToolkit.StsAdm.Validators;
using SPaDevToolkit.StsAdm.Commands.OutputSchemas;

namespace SPaDevToolkit.StsAdm.Commands {
    [SPaCommand("spa-displaycommandassembly", HelpMessage = "-file <command assembly>")]
    public class SpaDisplayCommandAssembly : ISPaCommandTemplate {
        #region Command Parameters

        /// <summary>
        /// Holds the -file value. The SPaParameter attribute on Filename maps that value here, and
        /// ParseCommandAssembly reads this field directly.
        /// </summary>
        private string _Filename = string.Empty;

        /// <summary>
        /// Assembly file name (full path) containing the stsadm commands.
        /// </summary>
        [SPaFileExistsValidator()]
        [SPaParameter("file", DisplayName = "file name", HelpMessage = "File name of assembly containing commands", IsRequired = true)]
        public string Filename {
            get { return _Filename; }
            set { _Filename = value; }
        }
        #endregion

        #region ISPaCommandTemplate Members

        /// <summary>
        /// Returns 0 with the serialized XML, or 1 with the error text from parsing.
        /// _CommandAssembly is recreated on each call, so lists from an earlier run are not carried
        /// over.
        /// </summary>
        public int Run(string command, out string output) {
            output = null;

            try {
                _CommandAssembly = new CommandAssembly();

                string errMessage;

                if (ParseCommandAssembly(out errMessage)) {
                    XmlSerializer xs = new XmlSerializer(typeof (CommandAssembly));
                    using (StringWriter sw = new StringWriter()) {
                        xs.Serialize(sw, _CommandAssembly);
                        output = sw.ToString();
                        return 0;
                    }
                }
                else {
                    output = errMessage;
                }
            }
            catch (Exception e) {
                throw e;
            }

            return 1;
        }
        #endregion
        /// <summary>
        /// Shared between Run and ParseCommandAssembly. It must be assigned before parsing starts,
        /// because the parser writes into it without checking for null.
        /// </summary>
        private CommandAssembly _CommandAssembly;

        private bool ParseCommandAssembly(out string errMessage) {
            Assembly assembly = null;
            errMessage = "";

            // When loading fails, the error text from this call is passed back unchanged and
            // becomes Run's output.
            if (!SpaRegisterCommands.GetCommandAssembly(_Filename, "false", out assembly, out errMessage)) {
                return false;
            }

            _CommandAssembly.Name = assembly.FullName;
            _CommandAssembly.Path = assembly.Location;

            try {
                // The first pass looks only at exported (public) types. It records each concrete
                // subclass of SPaCommandInterpreter by full name, with no further detail.
                Type[] types = assembly.GetExportedTypes();

                foreach (Type t in types) {
                    if (t.IsClass && (!t.IsAbstract) && t.IsSubclassOf(typeof (SPaCommandInterpreter))) {
                        OutputSchemas.CommandInterpreter commandInterpreter = new OutputSchemas.CommandInterpreter();
                        commandInterpreter.Type = t.FullName;

                        _CommandAssembly.CommandInterpreters.Add(commandInterpreter);
                    }
                }

                // The second pass uses GetTypes, so non-public template classes are included. Each
                // template is added to the list before the constructor and attribute checks. A
                // template skipped by those checks still appears in the XML, but with no commands
                // or parameters.
                types = assembly.GetTypes();
                foreach (Type t in types) {
                    if (t.IsClass && (!t.IsAbstract) && typeof (ISPaCommandTemplate).IsAssignableFrom(t)) {
                        CommandTemplate template = new CommandTemplate();
                        template.Type = t.FullName;

                        _CommandAssembly.CommandTemplates.Add(template);

                        ConstructorInfo constructorDefault = t.GetConstructor(Type.EmptyTypes);

                        if (constructorDefault == null) {
                            Console.WriteLine(string.Format("Warning: Command Template {0} does not have a default constructor. A default constructor is required. Command Template will be ignored", t.FullName));
                            continue;
                        }

                        // The false argument counts only attributes declared on the class itself.
                        // Each attribute found becomes one Command entry.
                        object[] commandAttributesArray = t.GetCustomAttributes(typeof (SPaCommandAttribute), false);

                        if (commandAttributesArray.Length == 0) {
                            Console.WriteLine(
                                string.Format("Warning: No commands are specified for Command Template class {0}. Template ignored", t.FullName));
                            continue;
                        }

                        foreach (SPaCommandAttribute cmdAtt in commandAttributesArray) {
                            Command command = new Command();
                            command.Name = cmdAtt.Name;
                            command.HelpMessage = cmdAtt.HelpMessage;

                            template.Commands.Add(command);
                        }


                        // SetParameters wraps its failures in SPaCommandException. The catch below
                        // turns that into error text, so one bad template makes the whole command
                        // fail.
                        SetParameters(template, t);
                    }
                }
            }
            catch (Exception e) {
                // The message is appended to errMessage, which may already hold text.
                errMessage += string.Format("Error: An error occured while regsitering the commands: {0}", e.Message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a Parameter for each public instance property that carries exactly one
        /// SPaParameterAttribute. Properties with no such attribute, or more than one, are skipped.
        /// Each validator attribute on the property becomes a Validator entry, with its public
        /// property values written out as strings.
        /// </summary>
        private void SetParameters(CommandTemplate commandTemplate, Type commandType) {
            try {
                PropertyInfo[] propertyInfoArray = commandType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty);

                if (propertyInfoArray.Length == 0) {
                    return;
                }

                foreach (PropertyInfo propertyInfo in propertyInfoArray) {
                    object[] parameterAttObjects = propertyInfo.GetCustomAttributes(typeof (SPaParameterAttribute), false);

                    if (parameterAttObjects.Length == 1) {
                        SPaParameterAttribute paramAttrib = parameterAttObjects[0] as SPaParameterAttribute;

                        Parameter parameter = new Parameter();
                        // A null attribute string skips the assignment, so the Parameter keeps
                        // whatever its constructor set.
                        if (paramAttrib.DefaultValue != null) { parameter.DefaultValue = paramAttrib.DefaultValue; }
                        if (paramAttrib.DisplayName != null) { parameter.DisplayName = paramAttrib.DisplayName; }
                        if (paramAttrib.HelpMessage != null) { parameter.HelpMessage = paramAttrib.HelpMessage; }
                        parameter.IsFlag = paramAttrib.IsFlag;
                        parameter.IsRequired = paramAttrib.IsRequired;
                        parameter.Name = paramAttrib.Name;
                        parameter.PropertyName = propertyInfo.Name;

                        commandTemplate.Parameters.Add(parameter);

                        // Unlike the command attributes, validators are read with inherit true.
                        // Any attribute type derived from SPaParameterValidatorAttribute is
                        // returned too.
                        SPaParameterValidatorAttribute[] validatorAttObjects = (SPaParameterValidatorAttribute[]) Attribute.GetCustomAttributes(propertyInfo, typeof (SPaParameterValidatorAttribute), true);

                        foreach (SPaParameterValidatorAttribute validatorAtt in validatorAttObjects) {
                            Validator val = new Validator();

                            // The assembly-qualified name holds both the full type name and its
                            // assembly name.
                            val.Type = validatorAtt.GetType().AssemblyQualifiedName;

                            // Every public readable instance property of the attribute is
                            // included. This also covers properties it inherits, such as
                            // Attribute.TypeId.
                            PropertyInfo[] validatorPropertyInfoArray = validatorAtt.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                            parameter.Validators.Add(val);

                            foreach (PropertyInfo validatorPropertyInfo in validatorPropertyInfoArray) {
                                ValidatorParameter valParml = new ValidatorParameter();
                                valParml.Name = validatorPropertyInfo.Name;
                                valParml.Type = validatorPropertyInfo.PropertyType.FullName;

                                object valueObject = validatorPropertyInfo.GetValue(validatorAtt, null);

                                // A null value leaves Value as the empty string set by the
                                // ValidatorParameter constructor.
                                if (valueObject != null) { valParml.Value = valueObject.ToString(); }

                                val.ValidatorParameters.Add(valParml);
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                // Any reflection failure is reported with the template's type name, and the
                // original exception is kept as the inner exception.
                throw new SPaCommandException(string.Format("Error: An unexpected error occured while parsing the paramters for command {0}", commandTemplate.Type), e);
            }
        }
    }
}
