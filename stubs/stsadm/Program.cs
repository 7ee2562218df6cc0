// Stand-in for SharePoint's command line, stsadm.exe: finds a command in the hive's CONFIG/stsadmcommands.*.xml,
// creates the class named there as ISPStsadmCommand and runs it.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Microsoft.SharePoint.StsAdmin;
using Microsoft.Win32;

namespace StsAdm
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0].Equals("-help", StringComparison.OrdinalIgnoreCase))
            {
                ISPStsadmCommand helpCommand = FindCommand(args[1]);
                if (helpCommand == null)
                    return Unknown(args[1]);
                Console.WriteLine("stsadm.exe -o {0}", args[1]);
                Console.WriteLine(helpCommand.GetHelpMessage(args[1]));
                return 0;
            }

            // Keys lose their dash; a key that no value follows is a flag with an empty value.
            StringDictionary keyValues = new StringDictionary();
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("-") || args[i].Length == 1)
                {
                    Console.Error.WriteLine("Command line error: unexpected '{0}'.", args[i]);
                    return -1;
                }
                string key = args[i].Substring(1);
                string value = string.Empty;
                if (i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                    value = args[++i];
                keyValues[key] = value;
            }
            string name = keyValues["o"];
            if (string.IsNullOrEmpty(name))
            {
                Console.Error.WriteLine("Usage:\n\tstsadm.exe -o <operation> [<parameters>]\n\tstsadm.exe -help [<operation>]");
                return -1;
            }

            ISPStsadmCommand command = FindCommand(name);
            if (command == null)
                return Unknown(name);
            string output;
            int result = command.Run(name, keyValues, out output);
            if (!string.IsNullOrEmpty(output))
                Console.WriteLine(output);
            return result;
        }

        private static int Unknown(string name)
        {
            Console.Error.WriteLine("Command line error. The operation '{0}' is not known.", name);
            return -1;
        }

        /// <summary>
        /// The hive is the folder named by the registry value that SharePoint's setup writes.
        /// </summary>
        internal static string Hive()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0", false))
                return key == null ? null : (string)key.GetValue("Location");
        }

        private static ISPStsadmCommand FindCommand(string name)
        {
            string hive = Hive();
            string config = hive == null ? null : Path.Combine(hive, "CONFIG");
            if (config == null || !Directory.Exists(config))
                return null;
            foreach (string file in Directory.GetFiles(config, "stsadmcommands.*.xml"))
            {
                XmlDocument document = new XmlDocument();
                document.Load(file);
                foreach (XmlElement element in document.SelectNodes("/commands/command"))
                {
                    if (element.GetAttribute("name").Equals(name, StringComparison.OrdinalIgnoreCase))
                        return (ISPStsadmCommand)Activator.CreateInstance(Type.GetType(element.GetAttribute("class"), true));
                }
            }
            return null;
        }
    }
}
