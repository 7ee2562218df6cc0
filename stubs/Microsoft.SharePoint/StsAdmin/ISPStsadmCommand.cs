// Stand-in for SharePoint's Microsoft.SharePoint.StsAdmin.ISPStsadmCommand: the contract stsadm calls a command class through.
using System.Collections.Specialized;

namespace Microsoft.SharePoint.StsAdmin
{
    public interface ISPStsadmCommand
    {
        string GetHelpMessage(string command);

        int Run(string command, StringDictionary keyValues, out string output);
    }
}
