/*
 * Exercises the command interpreter in two ways. Most tests run the stsadm script in a fresh hive
 * and check exit codes, output text, the stsadmcommands configuration files, and the GAC copy that
 * registering and unregistering a command assembly produce. The rest call the interpreter
 * in-process: once with no hive, and through CountInterpreter with the test command classes at the
 * end. Those cover inherited validators, a command's exception, a command class without a
 * parameterless constructor, and an unknown command.
 */
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using SPaDevToolkit.StsAdm;
using SPaDevToolkit.StsAdm.Validators;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// J1-J4: the StsAdm interpreter and the toolkit's commands, through the stsadm stand-in.
    /// </summary>
    public class StsAdmTests
    {
        /// <summary>
        /// An absolute path to the built command assembly, so these calls do not depend on the
        /// working directory.
        /// </summary>
        private static readonly string Commands = Path.Combine(Host.Bin, "SPaDevToolkit.StsAdm.Commands.dll");

        [Fact]
        public void InterpreterBindsHelpsAndRefusesBadParameters()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-help", "spa-registercommands"));
                // The help text marks -configname, -overwrite and -v as optional by bracketing
                // them.
                Assert.Contains("-file <commands assembly> [-configname <configuration name>] [-overwrite] [-v]", host.Output);

                // Each parameter error exits with 1: an unknown name, a missing required file, and
                // a file that fails its validator. In the last case the message also prints the
                // parameter's description.
                Assert.Equal(1, host.Stsadm("-o", "spa-registercommands", "-file", Commands, "-bogus", "1"));
                Assert.Contains("Command line error. Invalid parameter: bogus.", host.Output);

                Assert.Equal(1, host.Stsadm("-o", "spa-registercommands", "-v"));
                Assert.Contains("Required parameter or parameter value missing: file.", host.Output);

                Assert.Equal(1, host.Stsadm("-o", "spa-displaycommandassembly", "-file", "no-such.dll"));
                Assert.Contains("Invalid value: file.", host.Output);
                Assert.Contains("File name of assembly containing commands", host.Output);
            }
        }

        [Fact]
        public void RegisterWritesTheConfigurationAndPutsTheAssemblyInTheGac()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "spa-registercommands", "-file", Commands, "-configname", "copy"));
                XmlDocument config = new XmlDocument();
                config.Load(host.Config("copy"));
                XmlNodeList commands = config.SelectNodes("/commands/command");
                Assert.Equal(3, commands.Count);
                foreach (XmlElement command in commands)
                    Assert.StartsWith("SPaDevToolkit.StsAdm.Commands.CommandInterpreter, SPaDevToolkit.StsAdm.Commands, Version=1.0.0.0", command.GetAttribute("class"));
                // The C# literal "\\t" is a backslash followed by t, so this looks for that
                // two-character sequence in the file, not for a tab.
                Assert.DoesNotContain("\\t", File.ReadAllText(host.Config("copy")));
                Assert.True(File.Exists(Path.Combine(host.Hive, "GAC/lib/mono/gac/SPaDevToolkit.StsAdm.Commands/1.0.0.0__588ff204b4c4a791/SPaDevToolkit.StsAdm.Commands.dll")));

                // stsadm now finds the commands through the new file alone.
                File.Delete(host.Config("SPaDevToolkit.StsAdm.Commands"));
                // File.Delete above raises no error if the default file was never written, so this
                // step holds either way.
                Assert.Equal(0, host.Stsadm("-o", "spa-displaycommandassembly", "-file", Commands));

                // Re-registering under an existing configuration name fails unless -overwrite is
                // given.
                Assert.Equal(1, host.Stsadm("-o", "spa-registercommands", "-file", Commands, "-configname", "copy"));
                Assert.Contains("Configuration file already exsists.", host.Output);
                Assert.Equal(0, host.Stsadm("-o", "spa-registercommands", "-file", Commands, "-configname", "copy", "-overwrite"));

                // Without -configname the file is named after the assembly file.
                host.WorkingDirectory = Host.Bin;
                // WorkingDirectory stays Host.Bin from here on, so this bare file name is resolved
                // there.
                Assert.Equal(0, host.Stsadm("-o", "spa-registercommands", "-file", "SPaDevToolkit.StsAdm.Commands.dll"));
                Assert.True(File.Exists(host.Config("SPaDevToolkit.StsAdm.Commands")));

                // An assembly without a command interpreter class fails and leaves no
                // configuration file.
                Assert.Equal(1, host.Stsadm("-o", "spa-registercommands", "-file", Path.Combine(Host.Bin, "SPaDevToolkit.StsAdm.dll"), "-configname", "none"));
                Assert.Contains("Error: Command Interpreter class not found.", host.Output);
                Assert.False(File.Exists(host.Config("none")));
            }
        }

        [Fact]
        public void RegisterWithoutAHiveReportsTheMissingInstallationFolder()
        {
            // stsadm needs the hive to find the command, so the interpreter runs here, with no registry value set.
            TestFarm.NoHive();
            StringDictionary keyValues = new StringDictionary();
            keyValues["o"] = "spa-registercommands";
            keyValues["file"] = Commands;
            string output;
            // Run returns the exit code and hands back its text through the out parameter.
            Assert.Equal(1, new SPaDevToolkit.StsAdm.Commands.CommandInterpreter().Run("spa-registercommands", keyValues, out output));
            Assert.Equal("Error: Could not find installation folder for WSS 3.0 or MOSS 2007.", output);
        }

        [Fact]
        public void UnregisterDeletesTheConfigurationAndTakesTheAssemblyOutOfTheGac()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "spa-registercommands", "-file", Commands, "-configname", "copy"));
                Assert.Equal(0, host.Stsadm("-o", "spa-unregistercommands", "-file", Commands, "-configname", "copy"));
                Assert.False(File.Exists(host.Config("copy")));
                Assert.False(Directory.Exists(Path.Combine(host.Hive, "GAC/lib/mono/gac/SPaDevToolkit.StsAdm.Commands/1.0.0.0__588ff204b4c4a791")));

                // The first call already removed the config and the GAC folder, and repeating it
                // exits with 1 and a GAC removal error.
                Assert.Equal(1, host.Stsadm("-o", "spa-unregistercommands", "-file", Commands, "-configname", "copy"));
                Assert.Contains("Error: An error occured while removing the assembly from the gac", host.Output);
            }
        }

        [Fact]
        public void DisplayPrintsInterpreterTemplatesParametersAndValidators()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "spa-displaycommandassembly", "-file", Commands));
                XmlDocument document = new XmlDocument();
                // Text precedes the XML in the output, so parsing starts at the first '<'. Output
                // with no '<' would make Substring throw.
                document.LoadXml(host.Output.Substring(host.Output.IndexOf('<')));
                XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
                // The prefix c is only a local alias, but the URI must equal the namespace the
                // printed XML uses, or every query finds nothing.
                ns.AddNamespace("c", "http://spadevtoolkit/stsadm/commands/2008/07");
                Assert.Equal("SPaDevToolkit.StsAdm.Commands.CommandInterpreter", document.SelectSingleNode("//c:CommandInterpreter/@Type", ns).Value);
                // This is three templates, the same count as the command elements written on
                // registration.
                Assert.Equal(3, document.SelectNodes("//c:CommandTemplate", ns).Count);
                XmlElement display = (XmlElement)document.SelectSingleNode("//c:CommandTemplate[@Type='SPaDevToolkit.StsAdm.Commands.SpaDisplayCommandAssembly']", ns);
                Assert.Equal("-file <command assembly>", display.SelectSingleNode("c:Commands/c:Command[@Name='spa-displaycommandassembly']/@HelpMessage", ns).Value);
                XmlElement file = (XmlElement)display.SelectSingleNode("c:Parameters/c:Parameter[@Name='file']", ns);
                Assert.Equal("true", file.GetAttribute("IsRequired"));
                Assert.StartsWith("SPaDevToolkit.StsAdm.Validators.SPaFileExistsValidatorAttribute,", file.SelectSingleNode("c:Validators/c:Validator/@Type", ns).Value);
                Assert.Equal("true", document.SelectSingleNode("//c:Parameter[@Name='overwrite']/@IsFlag", ns).Value);
            }
        }
    

        [Fact]
        public void ListSiteInfoPrintsTheSiteAndRefusesWrongUrls()
        {
            using (Host host = new Host())
            {
                // The relative path resolves against WorkingDirectory, which is Root by default,
                // and the config is named after the assembly file.
                Assert.Equal(0, host.Stsadm("-o", "spa-registercommands", "-file", "build/bin/SpaDevStsAdmHowTo.dll"));
                Assert.True(File.Exists(host.Config("SpaDevStsAdmHowTo")));
                Assert.Equal(0, host.Stsadm("-o", "listsiteinfo", "-url", "http://127.0.0.1:8080"));
                // Labels and values are separated by two tabs, and the counts are those of the
                // fresh hive's site.
                Assert.Contains("HostName\t\t127.0.0.1", host.Output);
                Assert.Contains("Description\t\tTeam site of the SPaDevToolkit samples", host.Output);
                Assert.Contains("# SiteUsers\t\t4", host.Output);
                Assert.Contains("# ContentTypes\t\t3", host.Output);
                Assert.Contains("# Groups\t\t1", host.Output);

                // A relative URL fails the url validator, while a well-formed URL of an unknown
                // host passes it and fails on lookup.
                Assert.Equal(1, host.Stsadm("-o", "listsiteinfo", "-url", "/sites/relative"));
                Assert.Contains("Invalid value: url.", host.Output);
                Assert.Equal(1, host.Stsadm("-o", "listsiteinfo", "-url", "http://nosite.spadev/"));
                Assert.Contains("The Web application at http://nosite.spadev/ could not be found.", host.Output);

                Assert.Equal(0, host.Stsadm("-o", "spa-unregistercommands", "-file", "build/bin/SpaDevStsAdmHowTo.dll"));
                Assert.False(File.Exists(host.Config("SpaDevStsAdmHowTo")));
                // Once the how-to assembly is unregistered, stsadm no longer knows its operation.
                Assert.NotEqual(0, host.Stsadm("-o", "listsiteinfo", "-url", "http://127.0.0.1:8080"));
                Assert.Contains("The operation 'listsiteinfo' is not known.", host.Output);
            }
        }

        [Fact]
        public void InterpreterAppliesInheritedValidatorsAndReportsTheCommandsException()
        {
            string output;
            StringDictionary keyValues = new StringDictionary();
            keyValues["count"] = "abc";
            // CountCommand only redeclares the count parameter, so "abc" is refused by the
            // SPaIntValidator declared on CountBase.Count.
            Assert.Equal(1, new CountInterpreter().Run("spa-count", keyValues, out output));
            Assert.StartsWith("Invalid value: count.", output);

            keyValues["count"] = "5";
            keyValues["Unit"] = "km";
            Assert.Equal(1, new CountInterpreter().Run("spa-count", keyValues, out output));
            // With a valid count the command runs and throws. The interpreter returns 1 and
            // reports the exception's type and message after a fixed prefix.
            Assert.StartsWith("SPaDev Command Interepreter: An exception was raised by the command: SPaDevToolkit.StsAdm.SPaCommandException: Counted 5 km", output);

            Assert.Equal(1, new CountInterpreter().Run("spa-nocount", keyValues, out output));
            // NoCountCommand cannot be built without an int, so the interpreter reports its target
            // class. StartsWith leaves the rest of that message open.
            Assert.StartsWith("SPaDevToolkit Command Interpreter: Target command class 'SPaDevToolkit.Tests.NoCountCommand, SPaDevToolkit.Tests", output);
            Assert.Equal(1, new CountInterpreter().Run("spa-none", keyValues, out output));
            Assert.Equal("SPaDevToolkit Command Interpreter: Unknown command 'spa-none'", output);
        }
    }

    /// <summary>
    /// Declares nothing of its own. The tests rely on the base class resolving commands such as
    /// spa-count and spa-nocount from this test assembly.
    /// </summary>
    public class CountInterpreter : SPaCommandInterpreter
    {
    }

    public class CountBase
    {
        /// <summary>
        /// The override in CountCommand repeats only SPaParameter, so any validation of count comes
        /// from this declaration.
        /// </summary>
        [SPaParameter("count")]
        [SPaIntValidator]
        public virtual string Count { get; set; }
    }

    [SPaCommand("spa-count")]
    public class CountCommand : CountBase, ISPaCommandTemplate
    {
        [SPaParameter("count")]
        public override string Count { get; set; }

        [SPaParameter("Unit", IsRequired = false)]
        public string Unit { get; set; }

        /// <summary>
        /// Throws on every call, so output is never assigned. The test reads the interpreter's
        /// report of the exception instead.
        /// </summary>
        public int Run(string command, out string output)
        {
            throw new SPaCommandException("Counted " + Count + " " + Unit);
        }
    }

    [SPaCommand("spa-nocount")]
    public class NoCountCommand : ISPaCommandTemplate
    {
        /// <summary>
        /// The only constructor takes an int, so the class has no parameterless constructor.
        /// </summary>
        public NoCountCommand(int count)
        {
        }

        public int Run(string command, out string output)
        {
            output = string.Empty;
            return 0;
        }
    }
}
