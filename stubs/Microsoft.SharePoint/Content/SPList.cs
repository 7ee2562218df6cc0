// Stand-in for SharePoint's SPList and SPListItemCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPList
    {
        /// <summary>
        /// The fields every list has, whatever its template.
        /// </summary>
        private static readonly XElement[] BuiltInFields = new XElement[]
        {
            new XElement("Field", new XAttribute("Name", "ID"), new XAttribute("Type", "Counter")),
            new XElement("Field", new XAttribute("Name", "ContentTypeId"), new XAttribute("Type", "ContentTypeId")),
            new XElement("Field", new XAttribute("Name", "Title"), new XAttribute("Type", "Text")),
            new XElement("Field", new XAttribute("Name", "Author"), new XAttribute("DisplayName", "Created By"), new XAttribute("Type", "User")),
            new XElement("Field", new XAttribute("Name", "Editor"), new XAttribute("DisplayName", "Modified By"), new XAttribute("Type", "User")),
            new XElement("Field", new XAttribute("Name", "Created"), new XAttribute("Type", "DateTime")),
            new XElement("Field", new XAttribute("Name", "Modified"), new XAttribute("Type", "DateTime")),
            new XElement("Field", new XAttribute("Name", "Last_x0020_Modified"), new XAttribute("Type", "DateTime")),
            new XElement("Field", new XAttribute("Name", "UniqueId"), new XAttribute("Type", "Guid")),
        };

        private readonly SPWeb _Web;
        private readonly XElement _Element;

        internal SPList(SPWeb web, XElement element)
        {
            _Web = web;
            _Element = element;
        }

        internal XElement Element
        {
            get { return _Element; }
        }

        public Guid ID
        {
            get { return (Guid)_Element.Attribute("ID"); }
        }

        public string Title
        {
            get { return (string)_Element.Attribute("Title"); }
        }

        public string Description
        {
            get { return (string)_Element.Attribute("Description"); }
        }

        /// <summary>
        /// The list's folder under its web, Lists/Title unless the list says otherwise.
        /// </summary>
        internal string Url
        {
            get { return (string)_Element.Attribute("Url") ?? "Lists/" + Title; }
        }

        /// <summary>
        /// The server-relative URL of the list's default view.
        /// </summary>
        public string DefaultViewUrl
        {
            // Always names AllItems.aspx, whereas SharePoint returns the URL of whichever view is
            // the list's default.
            get { return new Uri(_Web.Url).AbsolutePath.TrimEnd('/') + "/" + Url + "/AllItems.aspx"; }
        }

        public bool OnQuickLaunch
        {
            get { return (bool?)_Element.Attribute("OnQuickLaunch") ?? false; }
            set { _Element.SetAttributeValue("OnQuickLaunch", value); }
        }

        public void Update()
        {
            FarmData.Save();
        }

        public void Delete()
        {
            _Element.Remove();
            FarmData.Save();
        }

        public SPWeb ParentWeb
        {
            get { return _Web; }
        }

        public SPFieldCollection Fields
        {
            get
            {
                List<XElement> own = _Element.Elements("Field").ToList();
                IEnumerable<XElement> all = BuiltInFields.Where(b => !own.Any(f => (string)f.Attribute("Name") == (string)b.Attribute("Name"))).Concat(own);
                return new SPFieldCollection(all.Select(f => SPField.Create(f, this)).ToList());
            }
        }

        public SPListItemCollection Items
        {
            get { return new SPListItemCollection(this); }
        }

        public SPContentTypeCollection ContentTypes
        {
            get { return new SPContentTypeCollection(_Element.Elements("ContentType").Select(c => new SPContentType(c, _Web, this)).ToList()); }
        }

        public SPListItem GetItemById(int id)
        {
            XElement item = _Element.Elements("Item").FirstOrDefault(i => (int)i.Attribute("ID") == id);
            if (item == null)
                throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
            return new SPListItem(this, item);
        }
    }

    public class SPListItemCollection : IEnumerable<SPListItem>
    {
        private readonly SPList _List;

        internal SPListItemCollection(SPList list)
        {
            _List = list;
        }

        /// <summary>
        /// A new item, stored in the list by its first Update.
        /// </summary>
        public SPListItem Add()
        {
            return new SPListItem(_List, null);
        }

        public IEnumerator<SPListItem> GetEnumerator()
        {
            return _List.Element.Elements("Item").Select(i => new SPListItem(_List, i)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
