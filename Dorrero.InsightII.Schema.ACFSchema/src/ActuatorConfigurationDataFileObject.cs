namespace Dorrero.InsightII.Schema.ACFSchema {
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ActuatorConfigurationDataFileObject {
        
        private byte[] objectIDField;
        
        private ActuatorConfigurationDataFileObjectIndices indicesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] ObjectID {
            get {
                return this.objectIDField;
            }
            set {
                this.objectIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ActuatorConfigurationDataFileObjectIndices Indices {
            get {
                return this.indicesField;
            }
            set {
                this.indicesField = value;
            }
        }
    }
}
