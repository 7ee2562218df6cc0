// Stand-in for SharePoint's SPField, the field classes the converters tell apart by type, and SPFieldCollection.
// A field is its CAML element: <Field Type="..." Name="internal name" DisplayName="..." [Mult="TRUE"]>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPField
    {
        private readonly XElement _Element;
        private readonly SPList _List;

        internal SPField(XElement element, SPList list)
        {
            _Element = element;
            _List = list;
        }

        internal static SPField Create(XElement element, SPList list)
        {
            switch ((string)element.Attribute("Type"))
            {
                case "Choice":
                    return new SPFieldChoice(element, list);
                case "MultiChoice":
                    return new SPFieldMultiChoice(element, list);
                case "Calculated":
                    return new SPFieldCalculated(element, list);
                // Any other type, such as Number, Lookup or User, gives a plain SPField in this
                // stub, unlike SharePoint, which has a subclass for each of them, such as
                // SPFieldNumber, SPFieldLookup and SPFieldUser.
                default:
                    return new SPField(element, list);
            }
        }

        internal XElement Element
        {
            get { return _Element; }
        }

        public Guid Id
        {
            get { return (Guid?)_Element.Attribute("ID") ?? FarmData.NamedId(InternalName); }
        }

        public string InternalName
        {
            get { return (string)_Element.Attribute("Name"); }
        }

        public string Title
        {
            get { return (string)_Element.Attribute("DisplayName") ?? InternalName; }
        }

        public SPList ParentList
        {
            get { return _List; }
        }

        /// <summary>
        /// The CAML type, with UserMulti and LookupMulti taken as User and Lookup with Mult.
        /// </summary>
        internal string TypeName
        {
            get { return Regex.Replace((string)_Element.Attribute("Type"), "^(User|Lookup)Multi$", "$1"); }
        }

        internal bool IsMulti
        {
            get { return ((string)_Element.Attribute("Type")).EndsWith("Multi") || (string)_Element.Attribute("Mult") == "TRUE"; }
        }
    }

    public class SPFieldMultiChoice : SPField
    {
        internal SPFieldMultiChoice(XElement element, SPList list) : base(element, list) { }

        public StringCollection Choices
        {
            get
            {
                StringCollection choices = new StringCollection();
                foreach (XElement choice in Element.Descendants("CHOICE"))
                    choices.Add(choice.Value);
                return choices;
            }
        }
    }

    public class SPFieldChoice : SPFieldMultiChoice
    {
        internal SPFieldChoice(XElement element, SPList list) : base(element, list) { }
    }

    /// <summary>
    /// A field whose value is computed from its Formula (arithmetic on other fields, as =[Expenses]/2).
    /// </summary>
    public class SPFieldCalculated : SPField
    {
        internal SPFieldCalculated(XElement element, SPList list) : base(element, list) { }

        /// <summary>
        /// Only numbers, bracketed field references, parentheses, unary minus and + - * / are
        /// evaluated here, with * and / binding tighter than + and -. SharePoint formulas also take
        /// functions such as IF, but here a bare name token is read as the name of a field of the
        /// item. For example, =[Expenses]/2 with Expenses at 10 gives 5.
        /// </summary>
        internal double? Calculate(SPListItem item)
        {
            string formula = (string)Element.Element("Formula") ?? (string)Element.Attribute("Formula");
            if (string.IsNullOrEmpty(formula))
                return null;
            List<string> tokens = Regex.Matches(formula.TrimStart('='), @"\[[^\]]+\]|[\d.]+|[A-Za-z_][\w]*|[-+*/()]").Cast<Match>().Select(m => m.Value).ToList();
            int position = 0;
            return Sum(tokens, ref position, item);
        }

        private double Sum(List<string> tokens, ref int position, SPListItem item)
        {
            double value = Product(tokens, ref position, item);
            while (position < tokens.Count && (tokens[position] == "+" || tokens[position] == "-"))
                value = tokens[position++] == "+" ? value + Product(tokens, ref position, item) : value - Product(tokens, ref position, item);
            return value;
        }

        private double Product(List<string> tokens, ref int position, SPListItem item)
        {
            double value = Operand(tokens, ref position, item);
            while (position < tokens.Count && (tokens[position] == "*" || tokens[position] == "/"))
                value = tokens[position++] == "*" ? value * Operand(tokens, ref position, item) : value / Operand(tokens, ref position, item);
            return value;
        }

        private double Operand(List<string> tokens, ref int position, SPListItem item)
        {
            string token = tokens[position++];
            if (token == "-")
                return -Operand(tokens, ref position, item);
            if (token == "(")
            {
                double value = Sum(tokens, ref position, item);
                position++;
                return value;
            }
            double number;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            return Convert.ToDouble(item[token.Trim('[', ']')], CultureInfo.InvariantCulture);
        }
    }

    public class SPFieldCollection : IEnumerable<SPField>
    {
        private readonly List<SPField> _Fields;

        internal SPFieldCollection(List<SPField> fields)
        {
            _Fields = fields;
        }

        public bool ContainsField(string fieldName)
        {
            return _Fields.Any(f => f.InternalName == fieldName || f.Title == fieldName);
        }

        public SPField GetFieldByInternalName(string internalName)
        {
            SPField field = _Fields.FirstOrDefault(f => f.InternalName == internalName);
            if (field == null)
                throw new ArgumentException("Value does not fall within the expected range.");
            return field;
        }

        public IEnumerator<SPField> GetEnumerator()
        {
            return _Fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
