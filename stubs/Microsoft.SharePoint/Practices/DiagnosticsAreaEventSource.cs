// Stand-in for the patterns & practices SharePoint Guidance library's DiagnosticsAreaEventSource, which registers a
// Windows event log source for each configured diagnostics area. There is no Windows event log here, so it does nothing.
namespace Microsoft.Practices.SharePoint.Common.Logging
{
    public static class DiagnosticsAreaEventSource
    {
        public static void EnsureConfiguredAreasRegistered()
        {
        }
    }
}
