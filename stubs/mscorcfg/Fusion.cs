// Replacement for the Fusion class of .NET 2.0's mscorcfg, which the GAC code calls by reflection.
// It hands on to Mono's gacutil; with MONO_GAC_PREFIX set, the GAC under that prefix (the hive's) is used.
using System;
using System.Diagnostics;

namespace Microsoft.CLRAdmin
{
    internal class AssemInfo
    {
        internal string Name;
        internal string Version;
        internal string PublicKeyToken;
        internal string sFusionName;
        internal uint nCacheType;
    }

    internal static class Fusion
    {
        /// <summary>
        /// Installs the assembly at the path; returns gacutil's exit code (0 on success).
        /// </summary>
        private static int AddAssemblytoGac(string assemblyPath)
        {
            return GacUtil("-i \"" + assemblyPath + "\" -f");
        }

        /// <summary>
        /// Removes the assembly of that name, version and public key token.
        /// </summary>
        private static bool RemoveAssemblyFromGac(AssemInfo assemInfo)
        {
            string name = string.Format("{0}, Version={1}, PublicKeyToken={2}", assemInfo.Name.Trim(), assemInfo.Version.Trim(), assemInfo.PublicKeyToken.Trim());
            return GacUtil("-u \"" + name + "\"") == 0;
        }

        private static int GacUtil(string arguments)
        {
            string prefix = Environment.GetEnvironmentVariable("MONO_GAC_PREFIX");
            if (!string.IsNullOrEmpty(prefix))
                arguments += " -gacdir \"" + System.IO.Path.Combine(prefix.Split(System.IO.Path.PathSeparator)[0], "lib") + "\"";
            ProcessStartInfo startInfo = new ProcessStartInfo("gacutil", arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // gacutil -u answers 0 even when nothing matched; it says how many it removed.
                if (arguments.StartsWith("-u") && output.Contains("Assemblies uninstalled = 0"))
                    return 1;
                return process.ExitCode;
            }
        }
    }
}
