// Stand-in for SharePoint's command line, stsadm.exe: finds a command in the hive's CONFIG/stsadmcommands.*.xml,
// creates the class named there as ISPStsadmCommand and runs it; activatefeature, deactivatefeature, installfeature and
// uninstallfeature call a feature's receiver.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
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

            if (name == "activatefeature" || name == "deactivatefeature" || name == "installfeature" || name == "uninstallfeature")
                return Feature(name, keyValues["filename"], keyValues["url"]);

            ISPStsadmCommand command = FindCommand(name);
            if (command == null)
                return Unknown(name);
            string output;
            int result = command.Run(name, keyValues, out output);
            if (!string.IsNullOrEmpty(output))
                Console.WriteLine(output);
            return result;
        }

        /// <summary>
        /// Calls the receiver that the feature.xml under the hive's TEMPLATE/FEATURES names, the feature's parent
        /// found by its Scope.
        /// </summary>
        private static int Feature(string operation, string fileName, string url)
        {
            string file = Path.Combine(Path.Combine(Path.Combine(Hive(), "TEMPLATE"), "FEATURES"), fileName ?? string.Empty);
            if (!File.Exists(file))
            {
                Console.Error.WriteLine("Failed to find the XML file at location '{0}'.", file);
                return -1;
            }
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlElement feature = document.DocumentElement;
            object parent;
            switch (feature.GetAttribute("Scope"))
            {
                case "Web":
                    parent = new SPSite(url).OpenWeb();
                    break;
                case "Site":
                    parent = new SPSite(url);
                    break;
                case "Farm":
                    parent = new SPWebService(SPFarm.Local);
                    break;
                // A feature of WebApplication scope ends here, while SharePoint's stsadm accepts
                // that scope alongside Web, Site and Farm.
                default:
                    Console.Error.WriteLine("The feature's scope '{0}' is not known.", feature.GetAttribute("Scope"));
                    return -1;
            }
            // Only the receiver is called; SharePoint's stsadm also records the feature's state
            // and provisions its element manifests.
            SPFeatureReceiverProperties properties = new SPFeatureReceiverProperties(new SPFeature(parent));
            if (feature.GetAttribute("ReceiverClass") != string.Empty)
            {
                SPFeatureReceiver receiver = (SPFeatureReceiver)Activator.CreateInstance(Type.GetType(feature.GetAttribute("ReceiverClass") + ", " + feature.GetAttribute("ReceiverAssembly"), true));
                if (operation == "activatefeature")
                    receiver.FeatureActivated(properties);
                else if (operation == "deactivatefeature")
                    receiver.FeatureDeactivating(properties);
                else if (operation == "installfeature")
                    receiver.FeatureInstalled(properties);
                else
                    receiver.FeatureUninstalling(properties);
            }
            Console.WriteLine("Operation completed successfully.");
            return 0;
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
