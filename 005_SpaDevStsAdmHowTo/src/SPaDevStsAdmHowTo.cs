/*
 * Defines a "listsiteinfo" command that opens the SharePoint site collection at a required,
 * validated URL and returns a tab-separated table of site and root-web properties. The attributes
 * declare the command name, its help text and the url parameter that fills URL; Run reads the
 * stored value, builds the text and returns it through the out parameter.
 */
using System;
using System.Text;
using SPaDevToolkit.StsAdm;
using SPaDevToolkit.StsAdm.Validators;
using Microsoft.SharePoint;

namespace SpaDevStsAdmHowTo {
    [SPaCommand("listsiteinfo", HelpMessage = "-url <site Url>")]
    public class MyCommands : ISPaCommandTemplate {

        public MyCommands() { }

        private string _URL;

        [SPaUrlValidator()]
        [SPaParameter("url", IsRequired = true, DisplayName = "Site Url")]
        public string URL {
            get { return _URL; }
            set { _URL = value; }
        }

        public int Run(string command, out string output) {
            // C# requires an out parameter to be assigned before the method returns.
            output = null;

            // Every property read, including those through RootWeb, happens inside this block,
            // before the site is disposed.
            using (SPSite lSite = new SPSite(this._URL)) {

                StringBuilder lSB = new StringBuilder();

                // Each row is a name, two tabs and a value, e.g. "ID\t\t" followed by the site's
                // GUID.
                lSB.AppendFormat("Property\t\tValue").AppendLine();
                lSB.AppendLine("----------------------------------------------------------");

                lSB.AppendFormat("HostName\t\t{0}", lSite.HostName).AppendLine();
                lSB.AppendFormat("ID\t\t{0}", lSite.ID.ToString()).AppendLine();
                lSB.AppendFormat("IISAllowsAnonymous\t\t{0}", lSite.IISAllowsAnonymous).AppendLine();

                // Created is reduced to its short date form, so the time of day is dropped.
                lSB.AppendFormat("Created\t\t{0}", lSite.RootWeb.Created.ToShortDateString()).AppendLine();
                lSB.AppendFormat("Description\t\t{0}", lSite.RootWeb.Description).AppendLine();
                lSB.AppendFormat("Name\t\t{0}", lSite.RootWeb.Name).AppendLine();
                // The "#" rows print collection sizes; a root web with three groups gives "#
                // Groups\t\t3".
                lSB.AppendFormat("# SiteUsers\t\t{0}", lSite.RootWeb.SiteUsers.Count).AppendLine();
                lSB.AppendFormat("# ContentTypes\t\t{0}", lSite.RootWeb.ContentTypes.Count).AppendLine();
                lSB.AppendFormat("# Groups\t\t{0}", lSite.RootWeb.Groups.Count).AppendLine();


                output = lSB.ToString();

                // Zero is returned whenever the table is built without an exception.
                return 0;
            }
        }
    }

    public class CommandInterpreter : SPaCommandInterpreter {
        public CommandInterpreter() {
        }
    }
}
