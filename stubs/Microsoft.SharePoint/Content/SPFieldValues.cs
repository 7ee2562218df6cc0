// Stand-in for SharePoint's field value classes, in SharePoint's text forms: lookup and user "id;#text",
// their collections "id;#text;#id;#text", multi-choice ";#a;#b;#", URL "url, description".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.SharePoint
{
    public class SPFieldLookupValue
    {
        private int _LookupId;
        private string _LookupValue;

        public SPFieldLookupValue(int lookupId, string lookupValue)
        {
            _LookupId = lookupId;
            _LookupValue = lookupValue;
        }

        public SPFieldLookupValue(string fieldValue)
        {
            if (string.IsNullOrEmpty(fieldValue))
                return;
            int separator = fieldValue.IndexOf(";#");
            if (separator < 0 || !int.TryParse(fieldValue.Substring(0, separator), out _LookupId))
                throw new ArgumentException("Value does not fall within the expected range.");
            _LookupValue = fieldValue.Substring(separator + 2);
        }

        public int LookupId
        {
            get { return _LookupId; }
        }

        public string LookupValue
        {
            get { return _LookupValue; }
        }

        public override string ToString()
        {
            return _LookupId + ";#" + _LookupValue;
        }

        internal static IEnumerable<string> Split(string fieldValue)
        {
            if (string.IsNullOrEmpty(fieldValue))
                yield break;
            // Pairs "id;#text" joined by ";#".
            string[] parts = fieldValue.Split(new string[] { ";#" }, StringSplitOptions.None);
            for (int i = 0; i + 1 < parts.Length; i += 2)
                yield return parts[i] + ";#" + parts[i + 1];
        }
    }

    public class SPFieldLookupValueCollection : List<SPFieldLookupValue>
    {
        public SPFieldLookupValueCollection()
        {
        }

        /// <summary>
        /// Internal here, whereas SharePoint's SPFieldLookupValueCollection offers a public
        /// constructor that takes the field value text.
        /// </summary>
        internal SPFieldLookupValueCollection(string fieldValue)
        {
            foreach (string value in SPFieldLookupValue.Split(fieldValue))
                Add(new SPFieldLookupValue(value));
        }

        public override string ToString()
        {
            return string.Join(";#", ConvertAll(v => v.ToString()).ToArray());
        }
    }

    public class SPFieldUserValue : SPFieldLookupValue
    {
        private readonly SPWeb _Web;

        public SPFieldUserValue(SPWeb web, int lookupId, string lookupValue) : base(lookupId, lookupValue)
        {
            _Web = web;
        }

        public SPFieldUserValue(SPWeb web, string fieldValue) : base(fieldValue)
        {
            _Web = web;
        }

        /// <summary>
        /// The site user of the value's id; null where the value is a group.
        /// </summary>
        public SPUser User
        {
            get { return _Web.SiteUsers.FirstOrDefault(u => u.ID == LookupId); }
        }
    }

    public class SPFieldUserValueCollection : List<SPFieldUserValue>
    {
        public SPFieldUserValueCollection()
        {
        }

        /// <summary>
        /// Internal here, whereas SharePoint's SPFieldUserValueCollection offers a public
        /// constructor that takes a web and the field value text.
        /// </summary>
        internal SPFieldUserValueCollection(SPWeb web, string fieldValue)
        {
            foreach (string value in SPFieldLookupValue.Split(fieldValue))
                Add(new SPFieldUserValue(web, value));
        }

        public override string ToString()
        {
            return string.Join(";#", ConvertAll(v => v.ToString()).ToArray());
        }
    }

    public class SPFieldMultiChoiceValue
    {
        private readonly List<string> _Choices = new List<string>();

        public SPFieldMultiChoiceValue()
        {
        }

        public SPFieldMultiChoiceValue(string fieldValue)
        {
            if (!string.IsNullOrEmpty(fieldValue))
                foreach (string choice in fieldValue.Split(new string[] { ";#" }, StringSplitOptions.RemoveEmptyEntries))
                    _Choices.Add(choice);
        }

        public int Count
        {
            get { return _Choices.Count; }
        }

        public string this[int index]
        {
            get { return _Choices[index]; }
        }

        public void Add(string choice)
        {
            _Choices.Add(choice);
        }

        public override string ToString()
        {
            return _Choices.Count == 0 ? string.Empty : ";#" + string.Join(";#", _Choices.ToArray()) + ";#";
        }
    }

    public class SPFieldUrlValue
    {
        private string _Url;
        /// <summary>
        /// The description has no property here, unlike SharePoint's SPFieldUrlValue, which exposes
        /// Description with a getter and setter; it can only be set by parsing "url, description".
        /// </summary>
        private readonly string _Description;

        public SPFieldUrlValue()
        {
        }

        public SPFieldUrlValue(string fieldValue)
        {
            if (string.IsNullOrEmpty(fieldValue))
                return;
            int separator = fieldValue.IndexOf(", ");
            _Url = separator < 0 ? fieldValue : fieldValue.Substring(0, separator);
            _Description = separator < 0 ? null : fieldValue.Substring(separator + 2);
        }

        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        public override string ToString()
        {
            return _Url + ", " + _Description;
        }
    }
}
