// Stand-in for Microsoft.Office.Workflow.Utility.Contact: a web's user by login name.
using Microsoft.SharePoint;

namespace Microsoft.Office.Workflow.Utility
{
    public class Contact
    {
        private string _DisplayName;

        /// <summary>
        /// The contact of the site user with that login name.
        /// </summary>
        public static Contact FromName(string name, SPWeb web)
        {
            Contact contact = new Contact();
            contact._DisplayName = web.SiteUsers[name].Name;
            return contact;
        }

        public string DisplayName
        {
            get { return _DisplayName; }
        }
    }
}
