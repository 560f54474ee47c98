namespace Dorrero.InsightII.Schema.ACFSchema {
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ActuatorConfigurationDataUnusedFile {
        
        private byte[] fileIDField;
        
        private byte[] calibrationFileIDField;
        
        private UnusedObject[] unidentifiedObjectField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] FileID {
            get {
                return this.fileIDField;
            }
            set {
                this.fileIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] CalibrationFileID {
            get {
                return this.calibrationFileIDField;
            }
            set {
                this.calibrationFileIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UnidentifiedObject", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public UnusedObject[] UnidentifiedObject {
            get {
                return this.unidentifiedObjectField;
            }
            set {
                this.unidentifiedObjectField = value;
            }
        }
    }
}
