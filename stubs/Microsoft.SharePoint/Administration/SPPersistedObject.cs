// Stand-in for SharePoint's configuration object model: SPPersistedObject and its collections. An object is saved by
// Update into the farm file as <Object Id Type Name Parent> with one <Field> per [Persisted] field (of its own class
// and of the stand-in's), and read back from there when the farm loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Administration
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PersistedAttribute : Attribute
    {
    }

    public enum SPObjectStatus
    {
        Online,
        Disabled,
        Offline,
        Unprovisioning,
        Provisioning,
        Upgrading
    }

    public class SPDuplicateObjectException : SPException
    {
        public SPDuplicateObjectException(string message) : base(message) { }
    }

    public class SPPersistedObject
    {
        private Guid _Id;
        private string _Name;
        private Guid _ParentId;
        [Persisted]
        private SPObjectStatus _Status;

        protected SPPersistedObject()
        {
        }

        protected SPPersistedObject(string name, SPPersistedObject parent)
        {
            _Id = Guid.NewGuid();
            _Name = name ?? string.Empty;
            _ParentId = parent == null ? Guid.Empty : parent.Id;
        }

        public Guid Id
        {
            get { return _Id; }
        }

        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public virtual string DisplayName
        {
            get { return Name; }
        }

        public virtual string TypeName
        {
            get { return GetType().FullName; }
        }

        public SPFarm Farm
        {
            get { return SPFarm.Local; }
        }

        public SPObjectStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// True once the object has been saved.
        /// </summary>
        public bool WasCreated
        {
            get { return Store.Element(_Id) != null; }
        }

        public virtual void Provision()
        {
        }

        public virtual void Unprovision()
        {
        }

        public virtual void Update()
        {
            // The stub saves with no version check. SharePoint throws
            // SPUpdatedConcurrencyException when a newer copy was saved meanwhile.
            Store.Save(this, false);
        }

        /// <summary>
        /// With ensure, an object of the same type and name under the same parent is replaced by this one.
        /// </summary>
        public virtual void Update(bool ensure)
        {
            Store.Save(this, ensure);
        }

        /// <summary>
        /// Removes the object and every object under it.
        /// </summary>
        public virtual void Delete()
        {
            Store.Delete(_Id);
        }

        internal Guid ParentId
        {
            get { return _ParentId; }
        }

        /// <summary>
        /// Sets what the farm file keeps as the object's attributes.
        /// </summary>
        internal void Load(Guid id, string name, Guid parentId)
        {
            _Id = id;
            _Name = name;
            _ParentId = parentId;
        }
    }

    /// <summary>
    /// The objects of a parent of one type, as the farm holds them.
    /// </summary>
    public class SPPersistedChildCollection<T> : IEnumerable<T> where T : SPPersistedObject
    {
        private readonly SPPersistedObject _Parent;

        protected internal SPPersistedChildCollection(SPPersistedObject parent)
        {
            _Parent = parent;
        }

        public U GetValue<U>() where U : T
        {
            return this.OfType<U>().FirstOrDefault();
        }

        public U GetValue<U>(string name) where U : T
        {
            return this.OfType<U>().FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Store.Children(_Parent.Id).OfType<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Reads and writes the configuration objects in the farm file; one instance per object and process.
    /// </summary>
    internal static class Store
    {
        private static readonly Dictionary<Guid, SPPersistedObject> _Objects = new Dictionary<Guid, SPPersistedObject>();
        private static XDocument _Document;

        private static IEnumerable<XElement> Elements
        {
            get
            {
                if (_Document != FarmData.Root.Document)
                {
                    _Objects.Clear();
                    _Document = FarmData.Root.Document;
                }
                return FarmData.Root.Elements("Object");
            }
        }

        internal static XElement Element(Guid id)
        {
            return Elements.FirstOrDefault(e => (Guid)e.Attribute("Id") == id);
        }

        internal static IEnumerable<SPPersistedObject> Children(Guid parentId)
        {
            return Elements.Where(e => (Guid?)e.Attribute("Parent") == parentId).Select(e => Get((Guid)e.Attribute("Id"))).ToList();
        }

        internal static IEnumerable<SPPersistedObject> All
        {
            get { return Elements.Select(e => Get((Guid)e.Attribute("Id"))).ToList(); }
        }

        internal static SPPersistedObject Get(Guid id)
        {
            SPPersistedObject persisted;
            XElement element = Element(id);
            if (element == null)
                return null;
            if (_Objects.TryGetValue(id, out persisted))
                return persisted;
            persisted = (SPPersistedObject)FormatterServices.GetUninitializedObject(Type.GetType((string)element.Attribute("Type"), true));
            _Objects[id] = persisted;
            persisted.Load(id, (string)element.Attribute("Name"), (Guid?)element.Attribute("Parent") ?? Guid.Empty);
            foreach (FieldInfo field in Fields(persisted.GetType()))
            {
                XElement value = element.Elements("Field").FirstOrDefault(f => (string)f.Attribute("Name") == Key(field));
                if (value != null)
                    field.SetValue(persisted, Read(field.FieldType, value));
            }
            return persisted;
        }

        internal static void Save(SPPersistedObject persisted, bool ensure)
        {
            string type = persisted.GetType().AssemblyQualifiedName;
            XElement duplicate = Elements.FirstOrDefault(e => Type.GetType((string)e.Attribute("Type")) == persisted.GetType() && (Guid?)e.Attribute("Parent") == persisted.ParentId
                && string.Equals((string)e.Attribute("Name"), persisted.Name, StringComparison.OrdinalIgnoreCase) && (Guid)e.Attribute("Id") != persisted.Id);
            if (duplicate != null && !ensure)
                throw new SPDuplicateObjectException(string.Format("An object of the type {0} named \"{1}\" already exists under the parent {2}.", persisted.GetType().FullName, persisted.Name, persisted.ParentId));
            if (duplicate != null)
            {
                _Objects.Remove(persisted.Id);
                persisted.Load((Guid)duplicate.Attribute("Id"), persisted.Name, persisted.ParentId);
                duplicate.Remove();
            }
            XElement element = new XElement("Object", new XAttribute("Id", persisted.Id), new XAttribute("Type", type),
                new XAttribute("Name", persisted.Name ?? string.Empty), new XAttribute("Parent", persisted.ParentId));
            foreach (FieldInfo field in Fields(persisted.GetType()))
            {
                object value = field.GetValue(persisted);
                if (value != null)
                    element.Add(Write(new XElement("Field", new XAttribute("Name", Key(field))), value));
            }
            XElement stored = Element(persisted.Id);
            if (stored != null)
                stored.ReplaceWith(element);
            else
                FarmData.Root.Add(element);
            _Objects[persisted.Id] = persisted;
            FarmData.Save();
        }

        internal static void Delete(Guid id)
        {
            foreach (SPPersistedObject child in Children(id))
                Delete(child.Id);
            XElement element = Element(id);
            if (element != null)
                element.Remove();
            _Objects.Remove(id);
            FarmData.Save();
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsDefined(typeof(PersistedAttribute), false))
                        yield return field;
        }

        private static string Key(FieldInfo field)
        {
            return field.DeclaringType.Name + "." + field.Name;
        }

        private static XElement Write(XElement element, object value)
        {
            if (value is SPPersistedObject)
                element.Value = ((SPPersistedObject)value).Id.ToString();
            else if (value is Hashtable)
                foreach (DictionaryEntry entry in (Hashtable)value)
                    element.Add(new XElement("Entry", new XAttribute("Key", entry.Key), new XAttribute("Value", entry.Value)));
            else if (value is List<string>)
                foreach (string item in (List<string>)value)
                    element.Add(new XElement("Item", item));
            else
                element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            return element;
        }

        private static object Read(Type type, XElement element)
        {
            if (typeof(SPPersistedObject).IsAssignableFrom(type))
                return Get(new Guid(element.Value));
            if (type == typeof(Hashtable))
            {
                Hashtable table = new Hashtable();
                foreach (XElement entry in element.Elements("Entry"))
                    table[(string)entry.Attribute("Key")] = (string)entry.Attribute("Value");
                return table;
            }
            if (type == typeof(List<string>))
                return element.Elements("Item").Select(i => i.Value).ToList();
            if (type == typeof(Guid))
                return new Guid(element.Value);
            if (type == typeof(Uri))
                return new Uri(element.Value);
            if (type.IsEnum)
                return Enum.Parse(type, element.Value);
            return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        }
    }
}
