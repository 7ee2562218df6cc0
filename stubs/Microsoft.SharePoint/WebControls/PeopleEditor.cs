// Stand-in for SharePoint's PeopleEditor: a plain ASP.NET text box holding comma-separated login names.
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.WebControls
{
    public class PeopleEditor : TextBox
    {
        public string CommaSeparatedAccounts
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
