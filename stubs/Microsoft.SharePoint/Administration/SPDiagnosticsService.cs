// Stand-in for SharePoint's unified logging service (ULS): trace and event lines are appended to LOGS/spadev.log in
// the hive.
using System;
using System.IO;

namespace Microsoft.SharePoint.Administration
{
    public enum TraceSeverity
    {
        None,
        Unexpected,
        Monitorable,
        High,
        Medium,
        Verbose,
        VerboseEx
    }

    public enum EventSeverity
    {
        None,
        ErrorCritical,
        Error,
        Warning,
        Information,
        Verbose
    }

    public class SPDiagnosticsCategory
    {
        private readonly string _Name;

        /// <summary>
        /// Both default severities are ignored here, and every trace and event is written whatever
        /// its severity, whereas SharePoint uses a category's levels to drop less severe lines.
        /// </summary>
        public SPDiagnosticsCategory(string name, TraceSeverity traceDefault, EventSeverity eventDefault)
        {
            _Name = name;
        }

        internal string Name
        {
            get { return _Name; }
        }
    }

    public sealed class SPDiagnosticsService
    {
        private static readonly object _Lock = new object();

        public static SPDiagnosticsService Local
        {
            get { return new SPDiagnosticsService(); }
        }

        public void WriteTrace(uint id, SPDiagnosticsCategory category, TraceSeverity severity, string output, params object[] data)
        {
            Write(id, category, severity.ToString(), output, data);
        }

        public void WriteEvent(ushort id, SPDiagnosticsCategory category, EventSeverity severity, string output, params object[] data)
        {
            Write(id, category, severity.ToString(), output, data);
        }

        private static void Write(uint id, SPDiagnosticsCategory category, string severity, string output, object[] data)
        {
            string folder = Path.Combine(FarmData.Hive, "LOGS");
            string line = string.Join("\t", DateTime.Now.ToString("s"), id.ToString(), category.Name, severity, data == null || data.Length == 0 ? output : string.Format(output, data));
            lock (_Lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "spadev.log"), line.Replace("\n", " ").Replace("\r", string.Empty) + Environment.NewLine);
            }
        }
    }
}
