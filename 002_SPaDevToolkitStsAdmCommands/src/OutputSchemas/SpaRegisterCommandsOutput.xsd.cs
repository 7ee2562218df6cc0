namespace SPaDevToolkit.StsAdm.Commands.OutputSchemas {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandTemplateCollection : System.Collections.ArrayList {
        
        public CommandTemplate Add(CommandTemplate obj) {
            this.Add(((object)(obj)));
            return obj;
        }

        public CommandTemplate Add() {
            return Add((CommandTemplate)new CommandTemplate());
        }
        
        public void Insert(int index, CommandTemplate obj) {
            base.Insert(index, ((object)(obj)));
        }
        
        public void Remove(CommandTemplate obj) {
            base.Remove(((object)(obj)));
        }
     
        public new CommandTemplate this[int index] {
            get {
                return ((CommandTemplate)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class ValidatorParameterCollection : System.Collections.ArrayList {

        public ValidatorParameter Add(ValidatorParameter obj) {
            this.Add(((object)(obj)));
            return obj;
        }
        
        public ValidatorParameter Add() {
            return Add((ValidatorParameter)new ValidatorParameter());
        }
        
        public void Insert(int index, ValidatorParameter obj) {
            base.Insert(index, ((object)(obj)));
        }
        
        public void Remove(ValidatorParameter obj) {
            base.Remove(((object)(obj)));
        }
        
        public new ValidatorParameter this[int index] {
            get {
                return ((ValidatorParameter)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class ParameterCollection : System.Collections.ArrayList {

        public Parameter Add(Parameter obj) {
            this.Add(((object)(obj)));
            return obj;
        }
        
        public Parameter Add() {
            return Add((Parameter)new Parameter());
        }
        
        public void Insert(int index, Parameter obj) {
            base.Insert(index, ((object)(obj)));
        }
        
        public void Remove(Parameter obj) {
            base.Remove(((object)(obj)));
        }
        
        public new Parameter this[int index] {
            get {
                return ((Parameter)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class ValidatorCollection : System.Collections.ArrayList {

        public Validator Add(Validator obj) {
            this.Add(((object)(obj)));
            return obj;
        }

        public Validator Add() {
            return Add((Validator)new Validator());
        }
        
        public void Insert(int index, Validator obj) {
            base.Insert(index, ((object)(obj)));
        }
        
        public void Remove(Validator obj) {
            base.Remove(((object)(obj)));
        }
        
        public new Validator this[int index] {
            get {
                return ((Validator)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandInterpreterCollection : System.Collections.ArrayList {

        public CommandInterpreter Add(CommandInterpreter obj) {
            this.Add(((object)(obj)));
            return obj;
        }

        public CommandInterpreter Add() {
            return Add((CommandInterpreter)new CommandInterpreter());
        }
        
        public void Insert(int index, CommandInterpreter obj) {
            base.Insert(index, ((object)(obj)));
        }

        public void Remove(CommandInterpreter obj) {
            base.Remove(((object)(obj)));
        }
        
        public new CommandInterpreter this[int index] {
            get {
                return ((CommandInterpreter)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandCollection : System.Collections.ArrayList {

        public Command Add(Command obj) {
            this.Add(((object)(obj)));
            return obj;
        }

        public Command Add() {
            return Add((Command)new Command());
        }
        
        public void Insert(int index, Command obj) {
            base.Insert(index, ((object)(obj)));
        }

        public void Remove(Command obj) {
            base.Remove(((object)(obj)));
        }

        public new Command this[int index] {
            get {
                return ((Command)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandAssembly", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandAssembly {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Name;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Path",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Path;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(CommandInterpreters), ElementName="CommandInterpreters", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CommandInterpreters __CommandInterpreters;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(CommandTemplates), ElementName="CommandTemplates", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public CommandTemplates __CommandTemplates;

        [System.Xml.Serialization.XmlIgnore()]
        public string Name {
            get {
                return __Name;
            }
            set {
                __Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string Path {
            get {
                return __Path;
            }
            set {
                __Path = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public CommandInterpreters CommandInterpreters {
            get {
                if ((__CommandInterpreters == null)) __CommandInterpreters = new CommandInterpreters();
                return __CommandInterpreters;
            }
            set {
                __CommandInterpreters = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public CommandTemplates CommandTemplates {
            get {
                if ((__CommandTemplates == null)) __CommandTemplates = new CommandTemplates();
                return __CommandTemplates;
            }
            set {
                __CommandTemplates = value;
            }
        }

        public CommandAssembly() {
			Name = string.Empty;
			Path = string.Empty;
		}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandInterpreters", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandInterpreters {

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(CommandInterpreter), ElementName="CommandInterpreter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CommandInterpreterCollection __CommandInterpreterCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.CommandInterpreterCollection.GetEnumerator();
        }

        public CommandInterpreter Add(CommandInterpreter obj) {
            this.CommandInterpreterCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public CommandInterpreter this[int index] {
            get {
                return this.CommandInterpreterCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.CommandInterpreterCollection.Count;
            }
        }
        
        public void Clear() {
            this.CommandInterpreterCollection.Clear();
        }
        
        public CommandInterpreter Remove(int index) {
            CommandInterpreter deleted = this.CommandInterpreterCollection[index];
            this.CommandInterpreterCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.CommandInterpreterCollection.Remove(obj);
        }
        [System.Xml.Serialization.XmlIgnore()]
        public CommandInterpreterCollection CommandInterpreterCollection {
            get {
                if ((__CommandInterpreterCollection == null)) __CommandInterpreterCollection = new CommandInterpreterCollection();
                return __CommandInterpreterCollection;
            }
            set {
                __CommandInterpreterCollection = value;
            }
        }

        public CommandInterpreters() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandTemplates", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandTemplates {

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(CommandTemplate), ElementName="CommandTemplate", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CommandTemplateCollection __CommandTemplateCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.CommandTemplateCollection.GetEnumerator();
        }

        public CommandTemplate Add(CommandTemplate obj) {
            this.CommandTemplateCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public CommandTemplate this[int index] {
            get {
                return this.CommandTemplateCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.CommandTemplateCollection.Count;
            }
        }
        
        public void Clear() {
            this.CommandTemplateCollection.Clear();
        }
        
        public CommandTemplate Remove(int index) {
            CommandTemplate deleted = this.CommandTemplateCollection[index];
            this.CommandTemplateCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.CommandTemplateCollection.Remove(obj);
        }
        [System.Xml.Serialization.XmlIgnore()]
        public CommandTemplateCollection CommandTemplateCollection {
            get {
                if ((__CommandTemplateCollection == null)) __CommandTemplateCollection = new CommandTemplateCollection();
                return __CommandTemplateCollection;
            }
            set {
                __CommandTemplateCollection = value;
            }
        }

        public CommandTemplates() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandInterpreter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandInterpreter {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Type;

        [System.Xml.Serialization.XmlIgnore()]
        public string Type {
            get {
                return __Type;
            }
            set {
                __Type = value;
            }
        }

        public CommandInterpreter() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CommandTemplate", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class CommandTemplate {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Commands), ElementName="Commands", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public Commands __Commands;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Parameters), ElementName="Parameters", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public Parameters __Parameters;

        [System.Xml.Serialization.XmlIgnore()]
        public string Type {
            get {
                return __Type;
            }
            set {
                __Type = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Commands Commands {
            get {
                if ((__Commands == null)) __Commands = new Commands();
                return __Commands;
            }
            set {
                __Commands = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Parameters Parameters {
            get {
                if ((__Parameters == null)) __Parameters = new Parameters();
                return __Parameters;
            }
            set {
                __Parameters = value;
            }
        }

        public CommandTemplate() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Commands", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class Commands {

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Command), ElementName="Command", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CommandCollection __CommandCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.CommandCollection.GetEnumerator();
        }

        public Command Add(Command obj) {
            this.CommandCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Command this[int index] {
            get {
                return this.CommandCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.CommandCollection.Count;
            }
        }
        
        public void Clear() {
            this.CommandCollection.Clear();
        }
        
        public Command Remove(int index) {
            Command deleted = this.CommandCollection[index];
            this.CommandCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.CommandCollection.Remove(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public CommandCollection CommandCollection {
            get {
                if ((__CommandCollection == null)) __CommandCollection = new CommandCollection();
                return __CommandCollection;
            }
            set {
                __CommandCollection = value;
            }
        }

		public Commands() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Parameters", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Parameters {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Parameter), ElementName="Parameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ParameterCollection __ParameterCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ParameterCollection.GetEnumerator();
        }

        public Parameter Add(Parameter obj) {
            this.ParameterCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Parameter this[int index] {
            get {
                return this.ParameterCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.ParameterCollection.Count;
            }
        }
        
        public void Clear() {
            this.ParameterCollection.Clear();
        }
        
        public Parameter Remove(int index) {
            Parameter deleted = this.ParameterCollection[index];
            this.ParameterCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.ParameterCollection.Remove(obj);
        }
        [System.Xml.Serialization.XmlIgnore()]
        public ParameterCollection ParameterCollection {
            get {
                if ((__ParameterCollection == null)) __ParameterCollection = new ParameterCollection();
                return __ParameterCollection;
            }
            set {
                __ParameterCollection = value;
            }
        }

        public Parameters() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Command", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class Command {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Name;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="HelpMessage",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __HelpMessage;

        [System.Xml.Serialization.XmlIgnore()]
        public string Name {
            get {
                return __Name;
            }
            set {
                __Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string HelpMessage {
            get {
                return __HelpMessage;
            }
            set {
                __HelpMessage = value;
            }
        }

        public Command() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Parameter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class Parameter {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Name;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DisplayName",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __DisplayName;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PropertyName",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __PropertyName;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="IsRequired",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="boolean", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool __IsRequired;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool __IsRequiredSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="IsFlag",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="boolean", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool __IsFlag;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool __IsFlagSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="HelpMessage",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __HelpMessage;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DefaultValue",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __DefaultValue;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Validators), ElementName="Validators", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Validators __Validators;

        [System.Xml.Serialization.XmlIgnore()]
        public string Name {
            get {
                return __Name;
            }
            set {
                __Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string DisplayName {
            get {
                return __DisplayName;
            }
            set {
                __DisplayName = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string PropertyName {
            get {
                return __PropertyName;
            }
            set {
                __PropertyName = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public bool IsRequired {
            get {
                return __IsRequired;
            }
            set {
                __IsRequired = value;
                __IsRequiredSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public bool IsFlag {
            get {
                return __IsFlag;
            }
            set {
                __IsFlag = value;
                __IsFlagSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string HelpMessage {
            get {
                return __HelpMessage;
            }
            set {
                __HelpMessage = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string DefaultValue {
            get {
                return __DefaultValue;
            }
            set {
                __DefaultValue = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Validators Validators {
            get {
                if ((__Validators == null)) __Validators = new Validators();
                return __Validators;
            }
            set {
                __Validators = value;
            }
        }

        public Parameter() {
			Name = string.Empty;
			PropertyName = string.Empty;
		}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Validators", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class Validators {

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Validator), ElementName="Validator", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ValidatorCollection __ValidatorCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ValidatorCollection.GetEnumerator();
        }

        public Validator Add(Validator obj) {
            this.ValidatorCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public Validator this[int index] {
            get {
                return this.ValidatorCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.ValidatorCollection.Count;
            }
        }
        
        public void Clear() {
            this.ValidatorCollection.Clear();
        }
        
        public Validator Remove(int index) {
            Validator deleted = this.ValidatorCollection[index];
            this.ValidatorCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.ValidatorCollection.Remove(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public ValidatorCollection ValidatorCollection {
            get {
                if ((__ValidatorCollection == null)) __ValidatorCollection = new ValidatorCollection();
                return __ValidatorCollection;
            }
            set {
                __ValidatorCollection = value;
            }
        }

        public Validators() {
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Validator", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class Validator {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type",Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public string __Type;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(ValidatorParameters), ElementName="ValidatorParameters", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ValidatorParameters __ValidatorParameters;

        [System.Xml.Serialization.XmlIgnore()]
        public string Type {
            get {
                return __Type;
            }
            set {
                __Type = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public ValidatorParameters ValidatorParameters {
            get {
                if ((__ValidatorParameters == null)) __ValidatorParameters = new ValidatorParameters();
                return __ValidatorParameters;
            }
            set {
                __ValidatorParameters = value;
            }
        }

        public Validator() {
			Type = string.Empty;
		}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ValidatorParameters", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    public class ValidatorParameters {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(ValidatorParameter), ElementName="ValidatorParameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        public ValidatorParameterCollection __ValidatorParameterCollection;

        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.ValidatorParameterCollection.GetEnumerator();
        }

        public ValidatorParameter Add(ValidatorParameter obj) {
            this.ValidatorParameterCollection.Add(obj);
            return obj;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public ValidatorParameter this[int index] {
            get {
                return this.ValidatorParameterCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count {
            get {
                return this.ValidatorParameterCollection.Count;
            }
        }
        
        public void Clear() {
            this.ValidatorParameterCollection.Clear();
        }
        
        public ValidatorParameter Remove(int index) {
            ValidatorParameter deleted = this.ValidatorParameterCollection[index];
            this.ValidatorParameterCollection.Remove(deleted);
            return deleted;
        }
        
        public void Remove(object obj) {
            this.ValidatorParameterCollection.Remove(obj);
        }
        [System.Xml.Serialization.XmlIgnore()]
        public ValidatorParameterCollection ValidatorParameterCollection {
            get {
                if ((__ValidatorParameterCollection == null)) __ValidatorParameterCollection = new ValidatorParameterCollection();
                return __ValidatorParameterCollection;
            }
            set {
                __ValidatorParameterCollection = value;
            }
        }

        public ValidatorParameters() {
		}
	}
}
