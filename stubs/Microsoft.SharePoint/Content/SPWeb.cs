// Stand-in for SharePoint's SPWeb and the collections it hands out (lists, users, groups, content types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPWeb : IDisposable
    {
        private readonly SPSite _Site;
        private readonly XElement _Element;

        internal SPWeb(SPSite site, XElement element)
        {
            _Site = site;
            _Element = element;
        }

        internal XElement Element
        {
            get { return _Element; }
        }

        public string Url
        {
            get { return (string)_Element.Attribute("Url"); }
        }

        /// <summary>
        /// The last segment of the web's URL; the root web's name is empty.
        /// </summary>
        public string Name
        {
            get { return new Uri(Url).AbsolutePath.Trim('/').Split('/').Last(); }
        }

        public string Description
        {
            get { return (string)_Element.Attribute("Description"); }
        }

        public DateTime Created
        {
            get { return (DateTime)_Element.Attribute("Created"); }
        }

        public SPListCollection Lists
        {
            get { return new SPListCollection(this); }
        }

        public SPListTemplateCollection ListTemplates
        {
            get { return new SPListTemplateCollection(); }
        }

        public SPUserCollection AllUsers
        {
            // Gives the same users as SiteUsers here, whereas in SharePoint AllUsers and SiteUsers
            // are separate collections.
            get { return SiteUsers; }
        }

        public SPUserCollection SiteUsers
        {
            get { return new SPUserCollection(_Site.Element.Elements("User").Select(u => new SPUser(u)).ToList()); }
        }

        public SPGroupCollection Groups
        {
            get { return new SPGroupCollection(_Site.Element.Elements("Group").Count()); }
        }

        public SPContentTypeCollection ContentTypes
        {
            get { return new SPContentTypeCollection(_Element.Elements("ContentType").Select(c => new SPContentType(c, this, null)).ToList()); }
        }

        /// <summary>
        /// Does nothing here, unlike SharePoint, where SPWeb.Dispose releases the resources the web
        /// object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPListCollection : IEnumerable<SPList>
    {
        private readonly SPWeb _Web;

        internal SPListCollection(SPWeb web)
        {
            _Web = web;
        }

        public SPList this[Guid id]
        {
            get
            {
                XElement list = _Web.Element.Elements("List").FirstOrDefault(l => (Guid)l.Attribute("ID") == id);
                if (list == null)
                    throw new SPException("List does not exist. The page you selected contains a list that does not exist. It may have been deleted by another user.");
                return new SPList(_Web, list);
            }
        }

        public SPList this[string title]
        {
            get
            {
                XElement list = _Web.Element.Elements("List").FirstOrDefault(l => (string)l.Attribute("Title") == title);
                if (list == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return new SPList(_Web, list);
            }
        }

        /// <summary>
        /// Makes a list with the template's fields and, for each content type the template names, a list content
        /// type of the web's one.
        /// </summary>
        public Guid Add(string title, string description, SPListTemplate template)
        {
            XElement metaData = template.MetaData;
            Guid id = Guid.NewGuid();
            XElement list = new XElement("List", new XAttribute("ID", id.ToString("B")), new XAttribute("Title", title), new XAttribute("Description", description));
            if (metaData.Element("Fields") != null)
                list.Add(metaData.Element("Fields").Elements("Field"));
            foreach (XElement reference in metaData.Descendants("ContentTypeRef"))
            {
                SPContentType contentType = _Web.ContentTypes[new SPContentTypeId((string)reference.Attribute("ID"))];
                list.Add(new XElement("ContentType", new XAttribute("ID", contentType.Id + "00" + Guid.NewGuid().ToString("N").ToUpperInvariant()), new XAttribute("Name", contentType.Name)));
            }
            _Web.Element.Add(list);
            FarmData.Save();
            return id;
        }

        public IEnumerator<SPList> GetEnumerator()
        {
            return _Web.Element.Elements("List").Select(l => new SPList(_Web, l)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPUser
    {
        private readonly XElement _Element;

        internal SPUser(XElement element)
        {
            _Element = element;
        }

        public int ID
        {
            get { return (int)_Element.Attribute("ID"); }
        }

        public string LoginName
        {
            get { return (string)_Element.Attribute("LoginName"); }
        }

        public string Name
        {
            get { return (string)_Element.Attribute("Name"); }
        }
    }

    public class SPUserCollection : IEnumerable<SPUser>
    {
        private readonly List<SPUser> _Users;

        internal SPUserCollection(List<SPUser> users)
        {
            _Users = users;
        }

        public int Count
        {
            get { return _Users.Count; }
        }

        public SPUser this[string loginName]
        {
            get
            {
                SPUser user = _Users.FirstOrDefault(u => string.Equals(u.LoginName, loginName, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                    throw new SPException("User cannot be found.");
                return user;
            }
        }

        public IEnumerator<SPUser> GetEnumerator()
        {
            return _Users.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds only the number of groups here, whereas SharePoint's SPGroupCollection also gives the
    /// groups themselves.
    /// </summary>
    public class SPGroupCollection
    {
        private readonly int _Count;

        internal SPGroupCollection(int count)
        {
            _Count = count;
        }

        public int Count
        {
            get { return _Count; }
        }
    }
}
