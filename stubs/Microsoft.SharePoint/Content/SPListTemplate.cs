// Stand-in for SharePoint's list templates: the ListTemplate elements of the features in the hive's
// TEMPLATE/FEATURES, each with the schema.xml in the folder of its Name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPListTemplate
    {
        private readonly string _Name;
        private readonly string _Schema;

        internal SPListTemplate(string name, string schema)
        {
            _Name = name;
            _Schema = schema;
        }

        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// The fields and content type references of the template's schema.xml.
        /// </summary>
        internal XElement MetaData
        {
            get { return Strip(XElement.Load(_Schema)).Element("MetaData"); }
        }

        internal static XElement Strip(XElement element)
        {
            foreach (XElement e in element.DescendantsAndSelf())
                e.Name = e.Name.LocalName;
            return element;
        }
    }

    public class SPListTemplateCollection
    {
        private readonly List<SPListTemplate> _Templates = new List<SPListTemplate>();

        internal SPListTemplateCollection()
        {
            string features = Path.Combine(Path.Combine(FarmData.Hive, "TEMPLATE"), "FEATURES");
            if (!Directory.Exists(features))
                return;
            foreach (string feature in Directory.GetFiles(features, "feature.xml", SearchOption.AllDirectories))
            {
                string folder = Path.GetDirectoryName(feature);
                foreach (XElement manifest in SPListTemplate.Strip(XElement.Load(feature)).Descendants("ElementManifest"))
                    foreach (XElement template in SPListTemplate.Strip(XElement.Load(Path.Combine(folder, (string)manifest.Attribute("Location")))).Elements("ListTemplate"))
                        _Templates.Add(new SPListTemplate((string)template.Attribute("DisplayName"), Path.Combine(Path.Combine(folder, (string)template.Attribute("Name")), "schema.xml")));
            }
        }

        public SPListTemplate this[string name]
        {
            get
            {
                SPListTemplate template = _Templates.FirstOrDefault(t => t.Name == name);
                if (template == null)
                    throw new ArgumentException("Value does not fall within the expected range.");
                return template;
            }
        }
    }
}
