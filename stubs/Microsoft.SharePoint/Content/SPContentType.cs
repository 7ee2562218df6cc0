// Stand-in for SharePoint's SPContentType, SPContentTypeId and SPContentTypeCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPContentType
    {
        private readonly XElement _Element;
        private readonly SPWeb _Web;
        private readonly SPList _List;

        internal SPContentType(XElement element, SPWeb web, SPList list)
        {
            _Element = element;
            _Web = web;
            _List = list;
        }

        public SPContentTypeId Id
        {
            get { return new SPContentTypeId((string)_Element.Attribute("ID")); }
        }

        public string Name
        {
            get { return (string)_Element.Attribute("Name"); }
        }

        public string Description
        {
            get { return (string)_Element.Attribute("Description") ?? string.Empty; }
        }

        public string NewFormUrl
        {
            get { return (string)_Element.Attribute("NewFormUrl") ?? string.Empty; }
            set { _Element.SetAttributeValue("NewFormUrl", value); }
        }

        public string DisplayFormUrl
        {
            get { return (string)_Element.Attribute("DisplayFormUrl") ?? string.Empty; }
            set { _Element.SetAttributeValue("DisplayFormUrl", value); }
        }

        public string EditFormUrl
        {
            get { return (string)_Element.Attribute("EditFormUrl") ?? string.Empty; }
            set { _Element.SetAttributeValue("EditFormUrl", value); }
        }

        public SPFieldCollection Fields
        {
            // This stub gives every field of the list, or an empty collection for a content type
            // of a web, unlike SharePoint, where Fields holds only the fields that the content
            // type itself links to.
            get { return _List != null ? _List.Fields : new SPFieldCollection(new List<SPField>()); }
        }

        /// <summary>
        /// The web's content type whose id this one's starts with (the longest such).
        /// </summary>
        public SPContentType Parent
        {
            get
            {
                string id = Id.ToString();
                return _Web.ContentTypes.Where(c => id.StartsWith(c.Id.ToString()) && c.Id.ToString() != id).OrderByDescending(c => c.Id.ToString().Length).FirstOrDefault() ?? this;
            }
        }

        public SPList ParentList
        {
            get { return _List; }
        }

        public SPWeb ParentWeb
        {
            get { return _Web; }
        }

        public void Update()
        {
            FarmData.Save();
        }
    }

    [Serializable]
    public struct SPContentTypeId
    {
        private readonly string _Id;

        public SPContentTypeId(string id)
        {
            // The string is only upper-cased here, with the 0x prefix kept as it is. It is not
            // checked, unlike SharePoint, which throws ArgumentException for a string that is not
            // a valid content type id.
            _Id = id.ToUpperInvariant().Replace("0X", "0x");
        }

        public override string ToString()
        {
            return _Id;
        }

        public override bool Equals(object obj)
        {
            return obj is SPContentTypeId && ((SPContentTypeId)obj)._Id == _Id;
        }

        public override int GetHashCode()
        {
            return (_Id ?? string.Empty).GetHashCode();
        }
    }

    public class SPContentTypeCollection : IEnumerable<SPContentType>
    {
        private readonly List<SPContentType> _ContentTypes;

        internal SPContentTypeCollection(List<SPContentType> contentTypes)
        {
            _ContentTypes = contentTypes;
        }

        public int Count
        {
            get { return _ContentTypes.Count; }
        }

        public SPContentType this[SPContentTypeId id]
        {
            get { return _ContentTypes.FirstOrDefault(c => c.Id.Equals(id)); }
        }

        public SPContentType this[string name]
        {
            get { return _ContentTypes.FirstOrDefault(c => c.Name == name); }
        }

        public IEnumerator<SPContentType> GetEnumerator()
        {
            return _ContentTypes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
