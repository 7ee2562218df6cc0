/*
 * Runs a named StsAdm command by finding a matching command class in the interpreter's own
 * assembly, filling its properties from the command line, checking them and invoking its Run
 * method. Run drives the sequence GetCommand, SetParameters, ValidateParameters, ExecuteCommand.
 * ValidateParameters depends on the _Parameters dictionary that SetParameters builds, so that
 * order must hold. Any failure along the way becomes text in output and a return value of 1,
 * rather than escaping to the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Specialized;
using Microsoft.SharePoint.StsAdmin;

namespace SPaDevToolkit.StsAdm
{
    /// <summary>
    /// Marks errors the interpreter raises itself, such as an unknown command or a bad parameter;
    /// Run reports only their message, without a stack trace.
    /// </summary>
    internal class SPaCommandInterpreterException : ApplicationException
    {
        public SPaCommandInterpreterException(string message) : base(message) { }
        public SPaCommandInterpreterException(string message, Exception innerException) : base(message,innerException) { }

    }
    /// <summary>
    /// Pairs a command property with its parameter attribute and validator attributes, so
    /// validation can read the property's current value later without another reflection lookup.
    /// </summary>
    internal struct SPaParameterInfo {
        public PropertyInfo PropertyInfo;
        public SPaParameterAttribute ParameterAttribute;
        public SPaParameterValidatorAttribute[] ValidatorAttributes;

        public SPaParameterInfo(PropertyInfo propertyInfo,
                                SPaParameterAttribute parameterAttribute,
                                SPaParameterValidatorAttribute[] validatorAttributes)
        {
            PropertyInfo = propertyInfo;
            ParameterAttribute = parameterAttribute;
            ValidatorAttributes = validatorAttributes;
        }

        /// <summary>
        /// Reads the property's value as a string, so the property must be string-typed. Flags skip
        /// validation entirely; otherwise every validator must accept the value, and checking stops
        /// at the first one that refuses. A null validator array counts as valid.
        /// </summary>
        public bool Validate(Object command)
        {
            string value = (string)PropertyInfo.GetValue(command, null);
            if (ParameterAttribute.IsFlag==false)
                if (ValidatorAttributes != null)
                    foreach (SPaParameterValidatorAttribute validatorAttrib in ValidatorAttributes)
                        if (!validatorAttrib.Validate(value))
                            return false;
            return true;
        }
    }

    /// <summary>
    /// All implementations of the command interpreter must inherit from this class to provide the interface that
    /// the command inter will call to execute command implementations.  Implementations will, inherit this
    /// class and implement a set of command classes. These command classes must, in turn be decorated with a SPaCommandAttribute,
    /// implement ISPaCommandTemplate and have attriubtes applied to public fields/properties that indicate the parameters for the command.
    /// </summary>
    public abstract class SPaCommandInterpreter : ISPStsadmCommand
    {
        /// <summary>
        /// Parameter info keyed by parameter name, ignoring case; rebuilt by each SetParameters
        /// call and read by ValidateParameters in the same run.
        /// </summary>
        private Dictionary<string, SPaParameterInfo> _Parameters;

        /// <summary>
        /// Returns help string for specific command present in the SPaCommandAttribute for the specified command.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public string GetHelpMessage(string command)
        {
            // Looks the command up the same way Run does, which also constructs an instance of the
            // command class; an unknown name gives the fixed text "Command not found".
            SPaCommandAttribute spaCmdAttrib;
            Object objCmd = GetCommand(command,out spaCmdAttrib);
            if (objCmd==null)
                return  "Command not found";
            return spaCmdAttrib.HelpMessage;
        }
        /// <summary>
        /// Runs the command through the command interepreter
        /// </summary>
        /// <param name="command">Command name as seen at the script line</param>
        /// <param name="keyValues">KeyValues as entered at the script line</param>
        /// <param name="output">Output the executed command wants to send back to STSADM</param>
        /// <returns>The value returned by the command, or 1 if an error was caught.</returns>
        public int Run(string command, StringDictionary keyValues, out string output)
        {
            output = string.Empty;
            try
            {
                // The "debug" key triggers the debugger whatever its value, and ValidateParameters
                // also accepts it without a declared parameter.
                if (keyValues.ContainsKey("debug"))
                    System.Diagnostics.Debugger.Launch();

                SPaCommandAttribute spaCmdAttrib;
                // An unknown command yields null here, and is reported as such.
                Object objCmd = GetCommand(command, out spaCmdAttrib);
                if (objCmd == null)
                    throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: Unknown command '{0}'", command));
                // SetParameters rebuilds _Parameters and sets EnteredByUser, both of which
                // ValidateParameters reads, and the command only runs after validation has passed.
                SetParameters(objCmd, keyValues);
                ValidateParameters(objCmd, keyValues);
                return ExecuteCommand(objCmd,spaCmdAttrib,out output);


            }
            catch (SPaCommandInterpreterException spaCIex)
            {
                // Interpreter errors already carry a user-facing message, so only that text is
                // returned.
                output = spaCIex.Message;
            }
            catch (SPaCommandException spaCmdEx)
            {
                // Exceptions a command raises itself are shown in full, with stack trace, behind a
                // fixed prefix.
                output = string.Format("SPaDev Command Interepreter: An exception was raised by the command: {0}",spaCmdEx.ToString());
            }
            catch(Exception ex)
            {
                // Anything else, including the plain Exception that ValidateParameters wraps
                // unexpected errors in, is shown in full with its inner exception appended between
                // marker lines.
                output = ex.ToString();
                if (ex.InnerException != null)
                {
                    output += "\r\n------------------Inner Exception ----------------\r\n" + ex.InnerException.ToString() + "\r\n------------------End Inner Exception ----------------\r\n"; 
                }

            }
            // Reached only after a caught exception; a successful run returns the command's own
            // value above.
            return 1;
        }

        /// <summary>
        /// Scans every type in the assembly of the concrete interpreter subclass for a non-abstract
        /// class carrying an SPaCommandAttribute whose name equals the command, ignoring case. Such
        /// a class is used only if it implements an interface named ISPaCommandTemplate; otherwise
        /// the scan goes on. The first qualifying class in GetTypes order is constructed and
        /// returned with the attribute that matched. Null means no match.
        /// </summary>
        private object GetCommand(string command, out SPaCommandAttribute commandAttribute)
        {
            try
            {
                Type[] exportedTypes = GetType().Assembly.GetTypes();
                commandAttribute = null;
                foreach (Type t in exportedTypes)
                {
                    if (t.IsClass && (!t.IsAbstract))
                    {
                        object[] attributes = t.GetCustomAttributes(typeof(SPaCommandAttribute), false);
                        // Each of a class's attributes is compared, and the one that matched is
                        // handed back so that ExecuteCommand passes that exact name to the
                        // command.
                        foreach (SPaCommandAttribute a in attributes)
                        {
                            if (a.Name.Equals(command, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // found the command class to execute, check inheritance (class must implement ISPaCommandTemplate)
                                Type cmdTemplate = t.GetInterface("ISPaCommandTemplate");
                                if (cmdTemplate != null)
                                {
                                    // target classes must have public default constructor, see if it is present
                                    ConstructorInfo constructorInfo = t.GetConstructor(new Type[0]);
                                    // GetConstructor with an empty type array finds only a public
                                    // parameterless instance constructor. A matching class without
                                    // one ends the search with an error instead of moving on to
                                    // later types.
                                    if (constructorInfo == null)
                                        throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: Target command class '{0}' requires a default constructor", t.AssemblyQualifiedName));

                                    // call it, store the SPa attribute and return it to the caller...
                                    commandAttribute = a;
                                    return constructorInfo.Invoke(null);
                                }
                            }
                        }
                    }
                }

            }
            catch (SPaCommandInterpreterException)
            {
                // The missing-constructor exception thrown above reaches the user as it is.
                throw;
            }
            catch (Exception ex)
            {
                // Reflection failures, such as a type-loading error from GetTypes or an exception
                // thrown by the command's constructor, are wrapped with a generic message.
                throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: An unexpected error occured while initializing the command class for this command"), ex);

            }
            // Reached when no class matched, leaving commandAttribute null.
            return null;

        }
        /// <summary>
        /// Sets every public instance property that has an SPaParameterAttribute from the key
        /// values, always as a string, and records each one in _Parameters under the attribute's
        /// name. Properties without the attribute are left untouched.
        /// </summary>
        private void SetParameters(Object command, StringDictionary keyValues)
        {
            // reset parameter collection first...
            _Parameters = new Dictionary<string, SPaParameterInfo>(StringComparer.OrdinalIgnoreCase);

            try
            {
                PropertyInfo[] propInfos = command.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);
                // A command with no public properties has no parameters; _Parameters stays empty,
                // so any key other than debug or o is later rejected.
                if (propInfos.Length == 0)
                    return;

                foreach (PropertyInfo property in propInfos)
                {
                    object[] attributes = property.GetCustomAttributes(typeof(SPaParameterAttribute), false);
                    if (attributes.Length == 1)
                    {
                        SPaParameterAttribute parameterAttribute = attributes[0] as SPaParameterAttribute;
                        object[] validatorAttributes = Attribute.GetCustomAttributes(property, typeof(SPaParameterValidatorAttribute), true);

                        // deal with parameters requiring a flag
                        string value;
                        if (parameterAttribute.IsFlag)
                        {
                            // Flags take no value: the key's presence alone gives "true" and its
                            // absence "false", and EnteredByUser follows presence.
                            if (keyValues.ContainsKey(parameterAttribute.Name))
                            {
                                parameterAttribute.EnteredByUser = true;
                                value = "true";
                            }
                            else
                            {
                                parameterAttribute.EnteredByUser = false;
                                value = "false";
                            }
                        }
                        else
                        {
                            if (keyValues.ContainsKey(parameterAttribute.Name))
                            {
                                value = keyValues[parameterAttribute.Name];
                                // EnteredByUser needs a value with non-whitespace content. An
                                // empty value is replaced by DefaultValue: with DefaultValue "5"
                                // the property becomes "5" while EnteredByUser stays false. A
                                // value of "  " is kept as it is, also with EnteredByUser false.
                                parameterAttribute.EnteredByUser = ((value != null) && (!string.IsNullOrEmpty(value.Trim())));
                                if (value == string.Empty)
                                    value = parameterAttribute.DefaultValue;
                            }
                            else
                            {
                                // An absent key leaves the property null; DefaultValue applies
                                // only when a key is given with an empty value.
                                parameterAttribute.EnteredByUser = false;
                                value = null;
                            }
                        }

                        // set the property's value
                        property.SetValue(command, value, null);

                        // update our parameters dictionary...
                        _Parameters.Add(parameterAttribute.Name, new SPaParameterInfo(property, parameterAttribute, (SPaParameterValidatorAttribute[])validatorAttributes));

                    }
                }
            }
            catch (Exception ex)
            {

                // Any reflection error is wrapped with a generic parsing message. This covers a
                // property that cannot take a string, and two properties declaring the same
                // parameter name, because Dictionary.Add throws on duplicates.
                throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: An unexpected error occured while parsing the paramters for this command"), ex);
            }
        }
        /// <summary>
        /// Rejects the command line at the first problem found, throwing an interpreter exception
        /// whose message names the parameter. All keys are checked for strays before any parameter
        /// is checked, and parameters are then checked in dictionary order.
        /// </summary>
        private void ValidateParameters(Object commandObject, StringDictionary keyValues)
        {
            string errorMessage = null;
            try
            {
                // first, check to be sure we don't have stray paramters on the command line
                foreach (string keyValue in keyValues.Keys)
                {
                    // "debug" and "o" are accepted for every command without being declared as
                    // parameters.
                    if (keyValue == "debug")
                        continue;
                    if (keyValue == "o")
                        continue;
                    // Keys are compared ignoring case, because the string dictionary holds them in
                    // lowercase.
                    if (!_Parameters.ContainsKey(keyValue))
                    {
                        // errorMessage starts null, and concatenating onto null yields just the
                        // new text; since the throw follows at once, each message holds exactly
                        // one error.
                        errorMessage += string.Format("Command line error. Invalid parameter: {0}.\r\n", keyValue);
                        throw new SPaCommandInterpreterException(errorMessage);
                    }
                }

                // second, check to be sure we have all required parameters and validate them
                foreach (SPaParameterInfo info in _Parameters.Values)
                {
                    // Catches an optional, non-flag parameter whose key was given but whose
                    // property ended up null. SetParameters produces this when the value is empty
                    // and no DefaultValue is set.
                    if ((info.ParameterAttribute.IsRequired==false) && 
                        (info.ParameterAttribute.IsFlag==false) &&
                        keyValues.ContainsKey(info.ParameterAttribute.Name) && 
                        info.PropertyInfo.GetValue(commandObject,null)==null)
                    {
                        errorMessage += string.Format("Optional parameter {0} was specified without a value.\r\n", info.ParameterAttribute.Name);
                        throw new SPaCommandInterpreterException(errorMessage);
                    }
                    // Required parameters, flags included, must have been entered. For a flag this
                    // means the key was present; for other parameters it means a value with
                    // non-whitespace content.
                    if ((info.ParameterAttribute.IsRequired) && 
                         !info.ParameterAttribute.EnteredByUser)
                    {
                        errorMessage += string.Format("Required parameter or parameter value missing: {0}.", info.ParameterAttribute.Name) + "\r\n"; 
                        throw new SPaCommandInterpreterException(errorMessage);
                    }
                    if (((!info.ParameterAttribute.IsFlag) && 
                           info.ParameterAttribute.IsRequired) && 
                           (!info.ParameterAttribute.EnteredByUser))
                    { 
                        errorMessage += string.Format("Missing value: {0}.", info.ParameterAttribute.Name);
                        if (!string.IsNullOrEmpty(info.ParameterAttribute.HelpMessage))
                        {
                            errorMessage += "\r\n\t" + info.ParameterAttribute.HelpMessage + "\r\n";
                            throw new SPaCommandInterpreterException(errorMessage);
                        }

                    }
                    // Only values actually entered are validated, so defaults and absent optional
                    // values bypass the validators; the help message, when present, follows the
                    // error.
                    if ((info.ParameterAttribute.EnteredByUser) && (!info.Validate(commandObject)))
                    {
                        errorMessage += string.Format("Invalid value: {0}.", info.ParameterAttribute.Name);
                        if (!string.IsNullOrEmpty(info.ParameterAttribute.HelpMessage))
                        {
                            errorMessage += "\r\n\t" + info.ParameterAttribute.HelpMessage + "\r\n";
                        }
                        throw new SPaCommandInterpreterException(errorMessage);
                    }


                }

            }
            catch(SPaCommandInterpreterException spaex)
            {
                // Interpreter errors go up for Run to report by message.
                throw spaex;
            }
            catch (Exception ex)
            {

                // Other failures are wrapped in a plain Exception, which Run's general handler
                // prints together with the inner exception.
                throw new Exception(string.Format("SPaDevToolkit Command Interpreter: An unexpected error occured while validating the paramters for this command"), ex);
            }
        }
        /// <summary>
        /// Calls the command's ISPaCommandTemplate.Run through reflection on the interface type,
        /// passing the matched command name and a slot for the output text. Returns the integer the
        /// command returns.
        /// </summary>
        private int ExecuteCommand(Object commandObject, SPaCommandAttribute commandAttribute, out string output)
        {
            Object[] paramValues = new Object[2];
            // The modifier marks the second argument as by-reference, matching the out parameter
            // of Run; after the call, the value the command assigned is read back from
            // paramValues[1].
            ParameterModifier paramMod = new ParameterModifier(2);
            paramMod[0] = false;
            paramMod[1] = true;
            ParameterModifier[] mods = { paramMod };
            int returnValue = 0;
            Type t;
            try
            {
                t = commandObject.GetType().GetInterface("ISPaCommandTemplate");
                output = string.Empty;
                paramValues[0] = commandAttribute.Name;
                paramValues[1] = output;

            }
            catch (Exception ex)
            {

                throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: An error occured in the interpreter before executing the command '{0}': {1}", commandAttribute.Name, ex.ToString()));
            }

            try
            {
                returnValue = (int)t.InvokeMember("Run", BindingFlags.InvokeMethod, null, commandObject, paramValues, mods, null, null);
            }
            catch (TargetInvocationException tiex) when (tiex.InnerException is SPaCommandException)
            {
                // The command's own exception arrives wrapped by the reflection call.
                throw tiex.InnerException;
            }
            catch (SPaCommandException spaCmdEx)
            {
                // An SPaCommandException raised outside the reflection wrapper is also passed on
                // for Run to report with its prefix.
                throw spaCmdEx;
            }
            catch (Exception ex)
            {
                // Any other failure of the call, including a command exception of another type,
                // becomes an interpreter error carrying the full exception text.
                throw new SPaCommandInterpreterException(string.Format("SPaDevToolkit Command Interpreter: An exception occured while executing the command '{0}' and was caught by the interpreter: {1}", commandAttribute.Name, ex.ToString()));
            }
            output = (string)paramValues[1];
            // A command that leaves its output null still yields an empty string.
            if (output == null)
                output = string.Empty;
            return returnValue;
        }
    }
}
