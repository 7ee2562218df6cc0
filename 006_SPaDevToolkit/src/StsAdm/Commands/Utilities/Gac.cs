/*
 * Adds assemblies to and removes them from the global assembly cache by loading mscorcfg by its
 * strong name and calling non-public members of its Microsoft.CLRAdmin.Fusion type through the
 * Reflection helper. AddAssembly passes the file path and treats any nonzero integer result as
 * failure. RemoveAssembly reads the name, version and public key token from the assembly's full
 * name, fills the fields of an AssemInfo object, and treats a false result as failure. Both report
 * failure by throwing Exception.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Reflection;

namespace SPaDevToolkit.StsAdm.Commands.Utilities
{
    /// <summary>
    /// Class that caputures the code needed to register an assembly in the GAC.
    /// </summary>
    static class Gac
    {
        public static void AddAssembly(string assemblyPath)
        {
            string strMicrosoftClrAdminFullName = String.Format(CultureInfo.InvariantCulture, "mscorcfg,Version={0}, Culture={1}, PublicKeyToken={2}", "2.0.0.0", "neutral", "b03f5f7f11d50a3a");
            // Assembly.Load throws FileNotFoundException if this strong name cannot be resolved on
            // the machine.
            Assembly assemblyMicrosoftClrAdmin = Assembly.Load(strMicrosoftClrAdminFullName);
            Type assemblyTypeFusion = assemblyMicrosoftClrAdmin.GetType("Microsoft.CLRAdmin.Fusion");

            // Passing the Type makes the call static with no instance; the result is unboxed to
            // int, so a non-int result would throw InvalidCastException.
            int intReturnValue = (int)Reflection.InvokeMember(assemblyTypeFusion, "AddAssemblytoGac", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static, new object[] { assemblyPath });

            if (intReturnValue != 0)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                    "Assembly could not be placed in GAC. Error code returned was {0}", intReturnValue.ToString()));
            }
        }

        public static void RemoveAssembly(string assemblyPath)
        {
            string assemblyFullName = Assembly.LoadFrom(assemblyPath).FullName;

            // A full name such as "Tools, Version=V, Culture=neutral, PublicKeyToken=t" splits
            // into parts where index 0 gives "Tools", index 1 after '=' gives "V" and index 3
            // gives "t"; index 2, the culture, is not used.
            string[] assemblyInfo = assemblyFullName.Split(new char[] { ',' });
            string assemblyName = assemblyInfo[0];
            string assemblyVersion = assemblyInfo[1].Split(new char[] { '=' })[1];
            string publicKeyToken = assemblyInfo[3].Split(new char[] { '=' })[1];

            string strMicrosoftClrAdminFullName = String.Format(CultureInfo.InvariantCulture, "mscorcfg,Version={0}, Culture={1}, PublicKeyToken={2}", "2.0.0.0", "neutral", "b03f5f7f11d50a3a");
            Assembly assemblyMicrosoftClrAdmin = Assembly.Load(strMicrosoftClrAdminFullName);

            Type assemblyTypeFusion = assemblyMicrosoftClrAdmin.GetType("Microsoft.CLRAdmin.Fusion");
            Type assemblyTypeAssemblyInfo = assemblyMicrosoftClrAdmin.GetType("Microsoft.CLRAdmin.AssemInfo");

            // Create an instance of AssemblyInfo and populate it
            object assemInfo = Activator.CreateInstance(assemblyTypeAssemblyInfo, true);

            BindingFlags bindingFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField;

            Reflection.SetField(assemInfo, "Name", new object[] { assemblyName });
            Reflection.SetField(assemInfo, "Version", new object[] { assemblyVersion });
            Reflection.SetField(assemInfo, "PublicKeyToken", new object[] { publicKeyToken });
            // sFusionName is the assembly's full name with ", processorArchitecture=MSIL"
            // appended.
            Reflection.SetField(assemInfo, "sFusionName", new object[] { String.Format(CultureInfo.InvariantCulture, "{0}{1}", assemblyFullName, ", processorArchitecture=MSIL") });

            // The value is boxed as an unsigned int, matching the u suffix.
            Reflection.SetField(assemInfo, "nCacheType", new object[] { 2u });

            bool returnValue = (bool)Reflection.InvokeMember(assemblyTypeFusion, "RemoveAssemblyFromGac", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static, new object[] { assemInfo });

            if (!returnValue)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Assembly could not be uninstalled from GAC. Error code returned was {0}", returnValue.ToString()));
            }
        }
    }
}
