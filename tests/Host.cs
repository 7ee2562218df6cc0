/*
 * Starts the project's shell scripts under bash, passing a private hive folder and a port through
 * environment variables, and collects their exit code and output. Run wraps Start. Config and
 * Dispose address the same per-instance Hive path, which nothing here creates.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// Runs the project's start scripts as a user would, each test on a fresh hive of its own.
    /// </summary>
    public sealed class Host : IDisposable
    {
        /// <summary>
        /// Static initializers run in textual order, so Root is set before Bin combines it.
        /// Declaring Bin first would hand Path.Combine a null.
        /// </summary>
        public static readonly string Root = FindRoot();
        public readonly string Hive = Path.Combine(Path.GetTempPath(), "spa-hive-" + Guid.NewGuid().ToString("N"));
        public static readonly string Bin = Path.Combine(Root, "build", "bin");

        public string Output;
        public string WorkingDirectory = Root;
        public int Port = 8080;

        public int Stsadm(params string[] args)
        {
            return Run("stsadm.sh", args);
        }

        public int Run(string script, params string[] args)
        {
            using (Process process = Start(script, args))
            {
                // Stderr is drained asynchronously while stdout is read, so a child that fills
                // either pipe cannot block. The two texts are then joined, stdout first, not
                // interleaved.
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public Process Start(string script, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", "\"" + Path.Combine(Root, script) + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.WorkingDirectory = WorkingDirectory;
            start.EnvironmentVariables["SPA_HIVE"] = Hive;
            start.EnvironmentVariables["SPA_PORT"] = Port.ToString();
            return Process.Start(start);
        }

        public string Config(string name)
        {
            return Path.Combine(Hive, "CONFIG", "stsadmcommands." + name + ".xml");
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The trim makes each step go up exactly one level: "/repo/build/bin/" becomes
            // "/repo/build" at once, where GetDirectoryName alone would first return
            // "/repo/build/bin".
            while (!File.Exists(Path.Combine(dir, "stsadm.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            // The hive is removed recursively, and only if a script run has created it.
            if (Directory.Exists(Hive))
                Directory.Delete(Hive, true);
        }
    }
}
