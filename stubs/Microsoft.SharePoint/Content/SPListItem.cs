// Stand-in for SharePoint's SPListItem. Values are kept in SharePoint's text forms and read back as SharePoint
// returns them: user and lookup "id;#text", multi-choice ";#a;#b;#", URL "url, description", calculated
// "float;#value" (computed from its formula on Update), multi-user and multi-lookup as value collections.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPListItem
    {
        private readonly SPList _List;
        private XElement _Stored;
        private readonly XElement _Element;

        /// <summary>
        /// Changes are made on a copy and reach the list on Update.
        /// </summary>
        internal SPListItem(SPList list, XElement stored)
        {
            _List = list;
            _Stored = stored;
            _Element = stored == null ? new XElement("Item") : new XElement(stored);
        }

        public SPList ParentList
        {
            get { return _List; }
        }

        public SPWeb Web
        {
            get { return _List.ParentWeb; }
        }

        public SPFieldCollection Fields
        {
            get { return _List.Fields; }
        }

        public int ID
        {
            get { return (int?)_Element.Attribute("ID") ?? 0; }
        }

        public Guid UniqueId
        {
            get { return (Guid?)_Element.Attribute("UniqueId") ?? Guid.Empty; }
        }

        public SPContentType ContentType
        {
            get
            {
                SPContentTypeCollection contentTypes = _List.ContentTypes;
                string id = (string)_Element.Attribute("ContentTypeId");
                return (id == null ? null : contentTypes[new SPContentTypeId(id)]) ?? contentTypes.FirstOrDefault();
            }
        }

        public object this[string fieldName]
        {
            get
            {
                SPField field = Field(fieldName);
                string text = (string)_Element.Attribute(field.InternalName);
                if (text == null)
                    return null;
                switch (field.TypeName)
                {
                    case "Counter":
                    case "Integer":
                        return int.Parse(text, CultureInfo.InvariantCulture);
                    case "Number":
                    case "Currency":
                        return double.Parse(text, CultureInfo.InvariantCulture);
                    case "DateTime":
                        return DateTime.Parse(text, CultureInfo.InvariantCulture);
                    case "Boolean":
                        return bool.Parse(text);
                    case "ContentTypeId":
                        return new SPContentTypeId(text);
                    case "User":
                        SPFieldUserValueCollection users = new SPFieldUserValueCollection(Web, text);
                        if (field.IsMulti)
                            return users;
                        return users.Count == 0 ? null : string.Format("{0};#{1}", users[0].LookupId, users[0].User.Name);
                    case "Lookup":
                        if (field.IsMulti)
                            return new SPFieldLookupValueCollection(text);
                        return text;
                    default:
                        return text;
                }
            }
            set
            {
                SPField field = Field(fieldName);
                if (value == null)
                    _Element.SetAttributeValue(field.InternalName, null);
                else if (value is DateTime)
                    _Element.SetAttributeValue(field.InternalName, ((DateTime)value).ToString("s", CultureInfo.InvariantCulture));
                else if (value is Guid)
                    _Element.SetAttributeValue(field.InternalName, ((Guid)value).ToString("B"));
                else
                    _Element.SetAttributeValue(field.InternalName, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private SPField Field(string fieldName)
        {
            SPField field = Fields.FirstOrDefault(f => f.InternalName == fieldName || f.Title == fieldName);
            if (field == null)
                throw new ArgumentException("Value does not fall within the expected range.");
            return field;
        }

        /// <summary>
        /// Stores the item: a new one gets its ID and unique id; the editor, dates and calculated values are set.
        /// </summary>
        public void Update()
        {
            SPUser user = Web.SiteUsers[FarmData.CurrentUser];
            string userValue = user.ID + ";#" + user.LoginName;
            string now = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
            if (_Stored == null)
            {
                int id = (int?)_List.Element.Attribute("NextItemID") ?? 1;
                _List.Element.SetAttributeValue("NextItemID", id + 1);
                _Element.SetAttributeValue("ID", id);
                _Element.SetAttributeValue("UniqueId", Guid.NewGuid().ToString("B"));
                _Element.SetAttributeValue("Author", userValue);
                _Element.SetAttributeValue("Created", now);
                if (_Element.Attribute("ContentTypeId") == null && ContentType != null)
                    _Element.SetAttributeValue("ContentTypeId", ContentType.Id.ToString());
                _Stored = new XElement("Item");
                _List.Element.Add(_Stored);
            }
            _Element.SetAttributeValue("Editor", userValue);
            _Element.SetAttributeValue("Modified", now);
            _Element.SetAttributeValue("Last_x0020_Modified", now);
            foreach (SPFieldCalculated calculated in Fields.OfType<SPFieldCalculated>())
            {
                double? result = calculated.Calculate(this);
                _Element.SetAttributeValue(calculated.InternalName, result == null ? null : "float;#" + result.Value.ToString(CultureInfo.InvariantCulture));
            }
            // Overwrites the stored item without checking whether it changed since this copy was
            // read, whereas SharePoint throws a save-conflict SPException in that case.
            _Stored.ReplaceAll(new XElement(_Element).Attributes(), new XElement(_Element).Nodes());
            FarmData.Save();
        }

        public void Delete()
        {
            if (_Stored != null)
                _Stored.Remove();
            FarmData.Save();
        }

        /// <summary>
        /// Keeps a value that is no field of the list with the item (an extended property).
        /// </summary>
        internal void SetProperty(string name, object value)
        {
            XElement property = _Element.Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == name);
            if (property == null)
                _Element.Add(property = new XElement("Property", new XAttribute("Name", name)));
            property.SetAttributeValue("Value", Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
