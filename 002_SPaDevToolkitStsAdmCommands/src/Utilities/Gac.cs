using System;
using System.Globalization;
using System.Reflection;

namespace SPaDevToolkit.StsAdm.Commands.Utilities {
    internal static class Gac {
        public static void AddAssembly(string assemblyPath)
        {
            // Load mscorcfg.dll and retrieve Fusion class
            string configComponent = string.Format(CultureInfo.InvariantCulture,
                                                   "mscorcfg,Version={0}, Culture={1}, PublicKeyToken={2}",
                                                   "2.0.0.0",
                                                   "neutral",
                                                   "b03f5f7f11d50a3a");

            // Assembly.Load throws if mscorcfg with this identity cannot be resolved, so the GAC
            // call is never reached.
            Assembly asmInstallerLib = Assembly.Load(configComponent);
            Type typFusion = asmInstallerLib.GetType("Microsoft.CLRAdmin.Fusion");


            // Invoke AddAssemblyToGac() from Fusion to install the assembly
            int nAddToGAC = (int) Reflection.InvokeMember(typFusion, "AddAssemblytoGac",
                                                          BindingFlags.NonPublic | BindingFlags.Static |  BindingFlags.InvokeMethod,
                                                          new object[] { assemblyPath });

            if (nAddToGAC != 0)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Assembly could not be placed in GAC. Error code returned was {0}", nAddToGAC.ToString()));
            }
        }

        public static void RemoveAssembly(string assemblyPath)
        {
            // Extract assembly info from the assembly's full name

            string fullName = System.Reflection.Assembly.LoadFrom(assemblyPath).FullName;
            string[] keyValues = fullName.Split(',');
            string asmName = keyValues[0];

            string myAsmVersion = keyValues[1].Split('=')[1];
            string myAsmPubToken = keyValues[3].Split('=')[1];

            // Load mscorcfg.dll and retrieve Fusion class
            string configComponent = string.Format(CultureInfo.InvariantCulture,
                                                   "mscorcfg,Version={0}, Culture={1}, PublicKeyToken={2}",
                                                   "2.0.0.0",
                                                   "neutral",
                                                   "b03f5f7f11d50a3a");

            Assembly asmInstallerLib = Assembly.Load(configComponent);

            Type typFusion = asmInstallerLib.GetType("Microsoft.CLRAdmin.Fusion");
            Type typAssemInfo = asmInstallerLib.GetType("Microsoft.CLRAdmin.AssemInfo");

            // Create an instance of AssemInfo with the assembly info and invoke RemoveAssemblyFromGac
            object assemInfo = Activator.CreateInstance(typAssemInfo, true);
            // Set assembly info

            Reflection.SetField(assemInfo, "Name", new object[] { asmName });
            Reflection.SetField(assemInfo, "Version", new object[] { myAsmVersion });
            Reflection.SetField(assemInfo, "PublicKeyToken", new object[] { myAsmPubToken });
            // The fusion name is the full name with ", processorArchitecture=MSIL" appended,
            // whatever the assembly's actual architecture.
            Reflection.SetField(assemInfo, "sFusionName", new object[] {string.Format(CultureInfo.InvariantCulture, "{0}{1}", fullName, ", processorArchitecture=MSIL") });
            Reflection.SetField(assemInfo, "nCacheType", new object[] { (uint) 2 });

            bool returnValue = (bool)Reflection.InvokeMember(typFusion, "RemoveAssemblyFromGac", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod, new object[] { assemInfo });

            if (!returnValue)
            {
                // This line is reached only when the call returned false, so the reported code is
                // always False.
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Assembly could not be uninstalled from GAC. Error code returned was {0}", returnValue.ToString()));
            }
        }
    }
}
