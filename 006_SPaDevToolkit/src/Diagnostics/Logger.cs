/*
 * Sends messages to SharePoint's diagnostics service under a category named area/category, built
 * afresh for each call; an exception is appended, as its ToString text, after a colon.
 */
using System;
using Microsoft.SharePoint.Administration;

namespace SPaDevToolkit.Diagnostics
{
    /// <summary>
    /// Writes traces and exceptions to SharePoint's diagnostics service, under the category area/category.
    /// </summary>
    public static class Logger
    {
        public static void WriteTrace(string message, int eventId, TraceSeverity severity, string areaName, string categoryName)
        {
            // The cast wraps a negative id, so -1 is logged as 4294967295.
            SPDiagnosticsService.Local.WriteTrace((uint)eventId, Category(areaName, categoryName), severity, message);
        }

        public static void WriteException(Exception exception, string message, int eventId, EventSeverity severity, string areaName, string categoryName)
        {
            // Ids over 65535 keep only their low 16 bits, so 70000 becomes 4464.
            SPDiagnosticsService.Local.WriteEvent((ushort)eventId, Category(areaName, categoryName), severity, message + ": " + exception);
        }

        private static SPDiagnosticsCategory Category(string areaName, string categoryName)
        {
            return new SPDiagnosticsCategory(areaName + "/" + categoryName, TraceSeverity.Verbose, EventSeverity.Information);
        }
    }
}
