namespace WelveZo.ServiceTimbradoTestRef {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlSchemaProviderAttribute("ExportSchema")]
    [System.Xml.Serialization.XmlRootAttribute("PACException", Namespace="http://exception.fe.minovio.com/", IsNullable=false)]
    public class PACException : object, System.Xml.Serialization.IXmlSerializable, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Xml.XmlNode[] nodesField;
        
        private static System.Xml.XmlQualifiedName typeName = new System.Xml.XmlQualifiedName("PACException", "http://impl.controllers.massive.fe.minovio.com/");
        
        public PACException() {
        }
        
        public System.Xml.XmlNode[] Nodes {
            get {
                return this.nodesField;
            }
            set {
                if ((object.ReferenceEquals(this.nodesField, value) != true)) {
                    this.nodesField = value;
                    this.RaisePropertyChanged("Nodes");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public void ReadXml(System.Xml.XmlReader reader) {
            this.nodesField = System.Runtime.Serialization.XmlSerializableServices.ReadNodes(reader);
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            System.Runtime.Serialization.XmlSerializableServices.WriteNodes(writer, this.Nodes);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public static System.Xml.XmlQualifiedName ExportSchema(System.Xml.Schema.XmlSchemaSet schemas) {
            System.Runtime.Serialization.XmlSerializableServices.AddDefaultSchema(schemas, typeName);
            return typeName;
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StampCFDBytesRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDBytes", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDBytesRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] documentSourceField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string passwordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string userField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource {
            get {
                return this.documentSourceField;
            }
            set {
                this.documentSourceField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StampCFDBytesResponse", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDBytesResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDBytesResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] stampedDocumentField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] stampedDocument {
            get {
                return this.stampedDocumentField;
            }
            set {
                this.stampedDocumentField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CancelCFDiRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelCFDi", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class CancelCFDiRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] certificateField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string certPassField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string fiscalCodeField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string passwordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string userField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string uuidField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string certPass {
            get {
                return this.certPassField;
            }
            set {
                this.certPassField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fiscalCode {
            get {
                return this.fiscalCodeField;
            }
            set {
                this.fiscalCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CancelCFDiResponse", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelCFDiResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class CancelCFDiResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] cancelResponseField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] cancelResponse {
            get {
                return this.cancelResponseField;
            }
            set {
                this.cancelResponseField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MassCancelCFDiRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MassCancelCFDi", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class MassCancelCFDiRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] certificateField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string certPassField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string fiscalCodeField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string passwordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string userField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] uuidsField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string certPass {
            get {
                return this.certPassField;
            }
            set {
                this.certPassField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fiscalCode {
            get {
                return this.fiscalCodeField;
            }
            set {
                this.fiscalCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("uuids", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] uuids {
            get {
                return this.uuidsField;
            }
            set {
                this.uuidsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MassCancelCFDiResponse", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MassCancelCFDiResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class MassCancelCFDiResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] massCancelResponseField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] massCancelResponse {
            get {
                return this.massCancelResponseField;
            }
            set {
                this.massCancelResponseField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ChangePasswordRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePassword", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class ChangePasswordRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string newPasswordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string passwordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string userField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string newPassword {
            get {
                return this.newPasswordField;
            }
            set {
                this.newPasswordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ChangePasswordResponse", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class ChangePasswordResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] changePasswordResponse1Field;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="changePasswordResponse", EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="changePasswordResponse", Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] changePasswordResponse1 {
            get {
                return this.changePasswordResponse1Field;
            }
            set {
                this.changePasswordResponse1Field = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StampCFDRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFD", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDRequest : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] documentSourceField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string passwordField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string userField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource {
            get {
                return this.documentSourceField;
            }
            set {
                this.documentSourceField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StampCFDResponse", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] stampedDocumentField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] stampedDocument {
            get {
                return this.stampedDocumentField;
            }
            set {
                this.stampedDocumentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", ConfigurationName="ServiceTimbradoTestRef.MassiveReceptionControllerImpl")]
    public interface MassiveReceptionControllerImpl {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Request", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDBytesResponse StampCFDBytes(StampCFDBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "i/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="cancelResponse")]
        CancelCFDiResponse CancelCFDi(CancelCFDiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDi/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="massCancelResponse")]
        MassCancelCFDiResponse MassCancelCFDi(MassCancelCFDiRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "sword/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="changePasswordResponse")]
        ChangePasswordResponse ChangePassword(ChangePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "equest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD/F" +
            "ault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDResponse StampCFD(StampCFDRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MassiveReceptionControllerImplClient : System.ServiceModel.ClientBase<WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl>, WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl {
        
        public MassiveReceptionControllerImplClient() {
        }

        public MassiveReceptionControllerImplClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public MassiveReceptionControllerImplClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MassiveReceptionControllerImplClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MassiveReceptionControllerImplClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoTestRef.StampCFDBytesResponse WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl.StampCFDBytes(WelveZo.ServiceTimbradoTestRef.StampCFDBytesRequest request) {
            return base.Channel.StampCFDBytes(request);
        }
        
        public byte[] StampCFDBytes(byte[] documentSource, string user, string password) {
            WelveZo.ServiceTimbradoTestRef.StampCFDBytesRequest inValue = new WelveZo.ServiceTimbradoTestRef.StampCFDBytesRequest();
            inValue.documentSource = documentSource;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoTestRef.StampCFDBytesResponse retVal = ((WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl)(this)).StampCFDBytes(inValue);
            return retVal.stampedDocument;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoTestRef.CancelCFDiResponse WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl.CancelCFDi(WelveZo.ServiceTimbradoTestRef.CancelCFDiRequest request) {
            return base.Channel.CancelCFDi(request);
        }
        
        public byte[] CancelCFDi(string uuid, string fiscalCode, byte[] certificate, string certPass, string user, string password) {
            WelveZo.ServiceTimbradoTestRef.CancelCFDiRequest inValue = new WelveZo.ServiceTimbradoTestRef.CancelCFDiRequest();
            inValue.uuid = uuid;
            inValue.fiscalCode = fiscalCode;
            inValue.certificate = certificate;
            inValue.certPass = certPass;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoTestRef.CancelCFDiResponse retVal = ((WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl)(this)).CancelCFDi(inValue);
            return retVal.cancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoTestRef.MassCancelCFDiResponse WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl.MassCancelCFDi(WelveZo.ServiceTimbradoTestRef.MassCancelCFDiRequest request) {
            return base.Channel.MassCancelCFDi(request);
        }
        
        public byte[] MassCancelCFDi(string[] uuids, string fiscalCode, byte[] certificate, string certPass, string user, string password) {
            WelveZo.ServiceTimbradoTestRef.MassCancelCFDiRequest inValue = new WelveZo.ServiceTimbradoTestRef.MassCancelCFDiRequest();
            inValue.uuids = uuids;
            inValue.fiscalCode = fiscalCode;
            inValue.certificate = certificate;
            inValue.certPass = certPass;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoTestRef.MassCancelCFDiResponse retVal = ((WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl)(this)).MassCancelCFDi(inValue);
            return retVal.massCancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoTestRef.ChangePasswordResponse WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl.ChangePassword(WelveZo.ServiceTimbradoTestRef.ChangePasswordRequest request) {
            return base.Channel.ChangePassword(request);
        }
        
        public byte[] ChangePassword(string user, string password, string newPassword) {
            WelveZo.ServiceTimbradoTestRef.ChangePasswordRequest inValue = new WelveZo.ServiceTimbradoTestRef.ChangePasswordRequest();
            inValue.user = user;
            inValue.password = password;
            inValue.newPassword = newPassword;
            WelveZo.ServiceTimbradoTestRef.ChangePasswordResponse retVal = ((WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl)(this)).ChangePassword(inValue);
            return retVal.changePasswordResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoTestRef.StampCFDResponse WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl.StampCFD(WelveZo.ServiceTimbradoTestRef.StampCFDRequest request) {
            return base.Channel.StampCFD(request);
        }
        
        public byte[] StampCFD(byte[] documentSource, string user, string password) {
            WelveZo.ServiceTimbradoTestRef.StampCFDRequest inValue = new WelveZo.ServiceTimbradoTestRef.StampCFDRequest();
            inValue.documentSource = documentSource;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoTestRef.StampCFDResponse retVal = ((WelveZo.ServiceTimbradoTestRef.MassiveReceptionControllerImpl)(this)).StampCFD(inValue);
            return retVal.stampedDocument;
        }
    }
}
