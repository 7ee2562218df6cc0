#pragma warning disable 1591

namespace SPaDevToolkit.StsAdm.Commands.OutputSchemas {
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    
    
    /// <summary>
    /// Top-level list of command templates, serialized as the CommandTemplates type in the shared
    /// namespace. Serializable also allows binary serialization, and EditorBrowsable Advanced keeps
    /// the type out of default IntelliSense lists.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandTemplates", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class CommandTemplates {
        
        /// <summary>
        /// The XmlSerializer reads this public field directly, not the property below. Each entry
        /// is written as a repeated, namespace-qualified CommandTemplate child element with no
        /// wrapper element around them. If the field was never touched and is still null, no
        /// CommandTemplate elements are written.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("CommandTemplate", typeof(CommandTemplate), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public CommandTemplateCollection __CommandTemplateCollection;

        /// <summary>
        /// DispId -4 marks this as the COM enumerator member. Because the method is public, C#
        /// foreach works on this type by pattern even though the class does not implement
        /// IEnumerable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.CommandTemplateCollection.GetEnumerator();
        }

        /// <summary>
        /// Goes through the property rather than the field, so adding to a fresh object first
        /// creates the empty collection. The collection's own Add result is returned unchanged.
        /// </summary>
        public CommandTemplate Add(CommandTemplate obj) {
            return this.CommandTemplateCollection.Add(obj);
        }

        /// <summary>
        /// Read-only indexer. XmlIgnore stops the serializer from treating it as data; any range
        /// check is left to the collection's indexer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CommandTemplate this[int index] {
            get {
                return this.CommandTemplateCollection[index];
            }
        }

        /// <summary>
        /// Even reading Count on a fresh object goes through the lazy property. It returns 0, but
        /// from then on the field holds an empty collection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.CommandTemplateCollection.Count;
            }
        }

        public void Clear() {
            this.CommandTemplateCollection.Clear();
        }

        /// <summary>
        /// Reads the element at the index, removes that same object by value, and returns it so the
        /// caller keeps the removed entry.
        /// </summary>
        public CommandTemplate Remove(int index) {
            CommandTemplate obj = this.CommandTemplateCollection[index];
            this.CommandTemplateCollection.Remove(obj);
            return obj;
        }

        /// <summary>
        /// The cast picks ArrayList's Remove(object) overload, so the argument can be any object
        /// rather than a CommandTemplate.
        /// </summary>
        public void Remove(object obj) {
            ((ArrayList)this.CommandTemplateCollection).Remove(obj);
        }

        /// <summary>
        /// Never returns null: the first read, or any read after null is assigned, stores a new
        /// empty collection in the backing field and returns it. A null set is allowed and lasts
        /// only until the next read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CommandTemplateCollection CommandTemplateCollection {
            get {
                // This check is what lets every forwarding member above run on an object built by
                // a plain constructor or by deserialization that found no CommandTemplate
                // elements.
                if ((this.__CommandTemplateCollection == null)) {
                    this.__CommandTemplateCollection = new CommandTemplateCollection();
                }
                return this.__CommandTemplateCollection;
            }
            set {
                this.__CommandTemplateCollection = value;
            }
        }
    }
    
    /// <summary>
    /// Stand-alone type holding only a Type attribute; no other class in this namespace refers to
    /// it.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandInterpreter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class CommandInterpreter {
        
        /// <summary>
        /// Form Unqualified writes Type as a plain attribute with no namespace prefix, while
        /// elements in this namespace are qualified.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type {
            get {
                return this.__Type;
            }
            set {
                this.__Type = value;
            }
        }
    }
    
    /// <summary>
    /// One template, written as a Type attribute followed by one Commands element and one
    /// Parameters element.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandTemplate", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class CommandTemplate {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;
        
        /// <summary>
        /// A single Commands wrapper element, unlike the list wrappers. Its Command children appear
        /// inside it, so the XML nests CommandTemplate, then Commands, then Command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Commands", typeof(Commands), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public Commands __Commands;
        
        /// <summary>
        /// Same wrapping as Commands: one Parameters element that contains the Parameter children.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Parameters", typeof(Parameters), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public Parameters __Parameters;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type {
            get {
                return this.__Type;
            }
            set {
                this.__Type = value;
            }
        }

        /// <summary>
        /// Created on first read, so code can call Commands.Add on a new template without setting
        /// anything up.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Commands Commands {
            get {
                if ((this.__Commands == null)) {
                    this.__Commands = new Commands();
                }
                return this.__Commands;
            }
            set {
                this.__Commands = value;
            }
        }

        /// <summary>
        /// Created on first read in the same way, so Parameters.Add works on a new template.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Parameters Parameters {
            get {
                if ((this.__Parameters == null)) {
                    this.__Parameters = new Parameters();
                }
                return this.__Parameters;
            }
            set {
                this.__Parameters = value;
            }
        }
    }
    
    /// <summary>
    /// Wrapper whose Command items are written as repeated Command elements directly inside the
    /// Commands element.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Commands", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Commands {
        
        /// <summary>
        /// Public field the serializer fills with each Command child it reads; it stays null if the
        /// Commands element has none.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Command", typeof(Command), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public CommandCollection __CommandCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.CommandCollection.GetEnumerator();
        }

        public Command Add(Command obj) {
            return this.CommandCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Command this[int index] {
            get {
                return this.CommandCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.CommandCollection.Count;
            }
        }

        public void Clear() {
            this.CommandCollection.Clear();
        }

        /// <summary>
        /// Removes by the object read at the index, not by position, and returns it.
        /// </summary>
        public Command Remove(int index) {
            Command obj = this.CommandCollection[index];
            this.CommandCollection.Remove(obj);
            return obj;
        }

        /// <summary>
        /// The ArrayList cast selects the untyped Remove(object) overload.
        /// </summary>
        public void Remove(object obj) {
            ((ArrayList)this.CommandCollection).Remove(obj);
        }

        /// <summary>
        /// Lazy getter: returns the stored collection, or creates, stores and returns an empty one
        /// if the field is null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CommandCollection CommandCollection {
            get {
                if ((this.__CommandCollection == null)) {
                    this.__CommandCollection = new CommandCollection();
                }
                return this.__CommandCollection;
            }
            set {
                this.__CommandCollection = value;
            }
        }
    }
    
    /// <summary>
    /// Wrapper whose Parameter items are written as repeated Parameter elements inside Parameters.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Parameters", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Parameters {
        
        /// <summary>
        /// Filled from each Parameter child during deserialization; stays null if there are none.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Parameter", typeof(Parameter), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ParameterCollection __ParameterCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ParameterCollection.GetEnumerator();
        }

        public Parameter Add(Parameter obj) {
            return this.ParameterCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Parameter this[int index] {
            get {
                return this.ParameterCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.ParameterCollection.Count;
            }
        }

        public void Clear() {
            this.ParameterCollection.Clear();
        }

        /// <summary>
        /// Looks up the Parameter at the index, removes that object, and returns it.
        /// </summary>
        public Parameter Remove(int index) {
            Parameter obj = this.ParameterCollection[index];
            this.ParameterCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj) {
            ((ArrayList)this.ParameterCollection).Remove(obj);
        }

        /// <summary>
        /// Creates the collection on first read, so Count, Add and foreach never see null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ParameterCollection ParameterCollection {
            get {
                if ((this.__ParameterCollection == null)) {
                    this.__ParameterCollection = new ParameterCollection();
                }
                return this.__ParameterCollection;
            }
            set {
                this.__ParameterCollection = value;
            }
        }
    }
    
    /// <summary>
    /// A named command with optional help text, both stored as attributes.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Command", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Command {
        
        /// <summary>
        /// Null string attributes are left out of the XML. Command has no constructor that sets
        /// defaults, so an unset Name writes no Name attribute.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Name;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="HelpMessage", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __HelpMessage;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string HelpMessage {
            get {
                return this.__HelpMessage;
            }
            set {
                this.__HelpMessage = value;
            }
        }
    }
    
    /// <summary>
    /// Describes one parameter: attributes for naming, required and flag switches, help and
    /// default, plus a nested Validators element.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Parameter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Parameter {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Name;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DisplayName", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __DisplayName;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PropertyName", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __PropertyName;
        
        /// <summary>
        /// The value written as IsRequired is used only when the companion Specified flag below is
        /// true.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="IsRequired", DataType="boolean", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public bool __IsRequired;
        
        /// <summary>
        /// The XmlSerializer matches a bool named like a member plus Specified and writes the
        /// attribute only when that bool is true; on reading it sets the bool to true when the
        /// attribute is present. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __IsRequiredSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="IsFlag", DataType="boolean", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public bool __IsFlag;
        
        /// <summary>
        /// Same Specified pairing for IsFlag: if IsFlag is never assigned, no IsFlag attribute is
        /// written, and the attribute is not written as false.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __IsFlagSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="HelpMessage", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __HelpMessage;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DefaultValue", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __DefaultValue;
        
        /// <summary>
        /// One Validators wrapper element inside the Parameter element, holding its Validator
        /// children.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Validators", typeof(Validators), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public Validators __Validators;

        /// <summary>
        /// Sets Name and PropertyName to empty strings, so a new Parameter writes Name="" and
        /// PropertyName="" even if nothing is assigned. DisplayName, HelpMessage and DefaultValue
        /// stay null and are left out. The serializer also calls this constructor, so a parsed
        /// element without Name ends up with "" and not null.
        /// </summary>
        public Parameter() {
            this.Name = string.Empty;
            this.PropertyName = string.Empty;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string DisplayName {
            get {
                return this.__DisplayName;
            }
            set {
                this.__DisplayName = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string PropertyName {
            get {
                return this.__PropertyName;
            }
            set {
                this.__PropertyName = value;
            }
        }

        /// <summary>
        /// Reading returns false until it is set, and false is also what a missing attribute gives
        /// after deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsRequired {
            get {
                return this.__IsRequired;
            }
            // Marking Specified here is what gets the value written. For example, setting
            // IsRequired = false still writes IsRequired="false", while a Parameter that never had
            // IsRequired set writes no such attribute.
            set {
                this.__IsRequired = value;
                this.__IsRequiredSpecified = true;
            }
        }

        /// <summary>
        /// Same pattern as IsRequired: the setter also sets __IsFlagSpecified, so any assignment,
        /// true or false, is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsFlag {
            get {
                return this.__IsFlag;
            }
            set {
                this.__IsFlag = value;
                this.__IsFlagSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string HelpMessage {
            get {
                return this.__HelpMessage;
            }
            set {
                this.__HelpMessage = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string DefaultValue {
            get {
                return this.__DefaultValue;
            }
            set {
                this.__DefaultValue = value;
            }
        }

        /// <summary>
        /// Lazy, like the other wrapper properties: the first read of Validators creates an empty
        /// one, after which the field is no longer null and a Validators element is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Validators Validators {
            get {
                if ((this.__Validators == null)) {
                    this.__Validators = new Validators();
                }
                return this.__Validators;
            }
            set {
                this.__Validators = value;
            }
        }
    }
    
    /// <summary>
    /// Wrapper whose Validator items are written as repeated Validator elements inside Validators.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Validators", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Validators {
        
        /// <summary>
        /// Public field the serializer fills from each Validator child; null if none were read and
        /// nothing was added.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("Validator", typeof(Validator), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ValidatorCollection __ValidatorCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ValidatorCollection.GetEnumerator();
        }

        public Validator Add(Validator obj) {
            return this.ValidatorCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Validator this[int index] {
            get {
                return this.ValidatorCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.ValidatorCollection.Count;
            }
        }

        public void Clear() {
            this.ValidatorCollection.Clear();
        }

        /// <summary>
        /// Removes the object found at the index, not the position, and hands it back to the
        /// caller.
        /// </summary>
        public Validator Remove(int index) {
            Validator obj = this.ValidatorCollection[index];
            this.ValidatorCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj) {
            ((ArrayList)this.ValidatorCollection).Remove(obj);
        }

        /// <summary>
        /// Returns the stored collection, or creates and stores an empty one when the field is
        /// null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ValidatorCollection ValidatorCollection {
            get {
                if ((this.__ValidatorCollection == null)) {
                    this.__ValidatorCollection = new ValidatorCollection();
                }
                return this.__ValidatorCollection;
            }
            set {
                this.__ValidatorCollection = value;
            }
        }
    }
    
    /// <summary>
    /// A typed validator: a Type attribute and a nested ValidatorParameters element with its
    /// settings.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Validator", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Validator {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;
        
        /// <summary>
        /// One ValidatorParameters wrapper element inside each Validator element.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("ValidatorParameters", typeof(ValidatorParameters), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ValidatorParameters __ValidatorParameters;

        /// <summary>
        /// Type starts as an empty string, so Type="" is written even when no type is assigned.
        /// </summary>
        public Validator() {
            this.Type = string.Empty;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type {
            get {
                return this.__Type;
            }
            set {
                this.__Type = value;
            }
        }

        /// <summary>
        /// Created on first read, so adding parameters to a new Validator needs no setup.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ValidatorParameters ValidatorParameters {
            get {
                if ((this.__ValidatorParameters == null)) {
                    this.__ValidatorParameters = new ValidatorParameters();
                }
                return this.__ValidatorParameters;
            }
            set {
                this.__ValidatorParameters = value;
            }
        }
    }
    
    /// <summary>
    /// Wrapper whose items are written as repeated ValidatorParameter elements.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ValidatorParameters", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class ValidatorParameters {
        
        /// <summary>
        /// Filled by the serializer from each ValidatorParameter child; stays null if there are
        /// none.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute("ValidatorParameter", typeof(ValidatorParameter), Form=System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable=false, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ValidatorParameterCollection __ValidatorParameterCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ValidatorParameterCollection.GetEnumerator();
        }

        public ValidatorParameter Add(ValidatorParameter obj) {
            return this.ValidatorParameterCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ValidatorParameter this[int index] {
            get {
                return this.ValidatorParameterCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.ValidatorParameterCollection.Count;
            }
        }

        public void Clear() {
            this.ValidatorParameterCollection.Clear();
        }

        /// <summary>
        /// Looks up the element at the index, removes that object, and returns it.
        /// </summary>
        public ValidatorParameter Remove(int index) {
            ValidatorParameter obj = this.ValidatorParameterCollection[index];
            this.ValidatorParameterCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj) {
            ((ArrayList)this.ValidatorParameterCollection).Remove(obj);
        }

        /// <summary>
        /// Lazy getter that creates and stores an empty collection when the field is null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ValidatorParameterCollection ValidatorParameterCollection {
            get {
                if ((this.__ValidatorParameterCollection == null)) {
                    this.__ValidatorParameterCollection = new ValidatorParameterCollection();
                }
                return this.__ValidatorParameterCollection;
            }
            set {
                this.__ValidatorParameterCollection = value;
            }
        }
    }
    
    /// <summary>
    /// One name, type and value triple, all stored as string attributes.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ValidatorParameter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class ValidatorParameter {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Name;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;
        
        /// <summary>
        /// Value is kept as a string. Converting it according to Type is left to whatever code
        /// reads this object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Value", DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Value;

        /// <summary>
        /// Sets all three attributes to empty strings, so a new or partly specified
        /// ValidatorParameter writes Name, Type and Value, each with "" where nothing was assigned.
        /// </summary>
        public ValidatorParameter() {
            this.Name = string.Empty;
            this.Type = string.Empty;
            this.Value = string.Empty;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type {
            get {
                return this.__Type;
            }
            set {
                this.__Type = value;
            }
        }

        /// <summary>
        /// Returns whatever string was stored: "" from the constructor, or the attribute text read
        /// from XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Value {
            get {
                return this.__Value;
            }
            set {
                this.__Value = value;
            }
        }
    }
}

#pragma warning restore 1591
