/*
 * Describes one validator setting as XML attributes Name, Type and Value, all plain strings in the
 * command schema namespace. The public double-underscore fields are what XmlSerializer reads and
 * writes. The matching properties are marked XmlIgnore and only forward to those fields, so each
 * value appears once in the XML.
 */
namespace SPaDevToolkit.StsAdm.Commands.OutputSchemas {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ValidatorParameter", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class ValidatorParameter {
        
        /// <summary>
        /// Serialized as the Name attribute. Code elsewhere fills it through the Name property
        /// rather than the field.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Name;


        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Type;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://spadevtoolkit/stsadm/commands/2008/07")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Value;

        /// <summary>
        /// XmlIgnore keeps the serializer from writing the Name property a second time next to the
        /// __Name field.
        /// </summary>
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Value {
            get {
                return this.__Value;
            }
            set {
                this.__Value = value;
            }
        }

        /// <summary>
        /// Every field starts as an empty string rather than null. A value that is never assigned,
        /// such as a validator property that returned null, is therefore written as an empty
        /// attribute instead of being left out.
        /// </summary>
        public ValidatorParameter() {
            Name = string.Empty;
            Type = string.Empty;
            Value = string.Empty;
        }
    }
}
