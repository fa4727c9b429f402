namespace WelveZo.ServiceTimbradoRef {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDBytes", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDBytesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        public StampCFDBytesRequest() {
        }
        
        public StampCFDBytesRequest(byte[] documentSource, string user, string password) {
            this.documentSource = documentSource;
            this.user = user;
            this.password = password;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDBytesResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDBytesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] stampedDocument;
        
        public StampCFDBytesResponse() {
        }
        
        public StampCFDBytesResponse(byte[] stampedDocument) {
            this.stampedDocument = stampedDocument;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelCFDi", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class CancelCFDiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string uuid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fiscalCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] certificate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string certPass;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        public CancelCFDiRequest() {
        }
        
        public CancelCFDiRequest(string uuid, string fiscalCode, byte[] certificate, string certPass, string user, string password) {
            this.uuid = uuid;
            this.fiscalCode = fiscalCode;
            this.certificate = certificate;
            this.certPass = certPass;
            this.user = user;
            this.password = password;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CancelCFDiResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class CancelCFDiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] cancelResponse;
        
        public CancelCFDiResponse() {
        }
        
        public CancelCFDiResponse(byte[] cancelResponse) {
            this.cancelResponse = cancelResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MassCancelCFDi", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class MassCancelCFDiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("uuids", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] uuids;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fiscalCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] certificate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string certPass;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        public MassCancelCFDiRequest() {
        }
        
        public MassCancelCFDiRequest(string[] uuids, string fiscalCode, byte[] certificate, string certPass, string user, string password) {
            this.uuids = uuids;
            this.fiscalCode = fiscalCode;
            this.certificate = certificate;
            this.certPass = certPass;
            this.user = user;
            this.password = password;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MassCancelCFDiResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class MassCancelCFDiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] massCancelResponse;
        
        public MassCancelCFDiResponse() {
        }
        
        public MassCancelCFDiResponse(byte[] massCancelResponse) {
            this.massCancelResponse = massCancelResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePassword", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class ChangePasswordRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string newPassword;
        
        public ChangePasswordRequest() {
        }
        
        public ChangePasswordRequest(string user, string password, string newPassword) {
            this.user = user;
            this.password = password;
            this.newPassword = newPassword;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class ChangePasswordResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="changePasswordResponse", Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] changePasswordResponse1;
        
        public ChangePasswordResponse() {
        }
        
        public ChangePasswordResponse(byte[] changePasswordResponse1) {
            this.changePasswordResponse1 = changePasswordResponse1;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAcuse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetAcuseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string uuid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fiscalCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        public GetAcuseRequest() {
        }
        
        public GetAcuseRequest(string uuid, string fiscalCode, string user, string password) {
            this.uuid = uuid;
            this.fiscalCode = fiscalCode;
            this.user = user;
            this.password = password;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAcuseResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetAcuseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] acuseResponse;
        
        public GetAcuseResponse() {
        }
        
        public GetAcuseResponse(byte[] acuseResponse) {
            this.acuseResponse = acuseResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetXMLStamped", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetXMLStampedRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetXMLStampedResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetXMLStampedResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] xmlStamped;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDQRCodeBytes", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDQRCodeBytesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDQRCodeBytesResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDQRCodeBytesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] stampedDocument;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFD", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] documentSource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string user;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="StampCFDResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class StampCFDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] stampedDocument;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCFDIStatusSAT", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetCFDIStatusSATRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCFDIStatusSATResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetCFDIStatusSATResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] @return;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDetailCountBilling", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetDetailCountBillingRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDetailCountBillingResponse", WrapperNamespace="http://impl.controllers.massive.fe.minovio.com/", IsWrapped=true)]
    public class GetDetailCountBillingResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] @return;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MassiveReceptionControllerImplClient : System.ServiceModel.ClientBase<WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl>, WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl {
        
        public MassiveReceptionControllerImplClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.StampCFDBytesResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.StampCFDBytes(WelveZo.ServiceTimbradoRef.StampCFDBytesRequest request) {
            return base.Channel.StampCFDBytes(request);
        }
        
        public byte[] StampCFDBytes(byte[] documentSource, string user, string password) {
            WelveZo.ServiceTimbradoRef.StampCFDBytesRequest inValue = new WelveZo.ServiceTimbradoRef.StampCFDBytesRequest();
            inValue.documentSource = documentSource;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoRef.StampCFDBytesResponse retVal = ((WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl)(this)).StampCFDBytes(inValue);
            return retVal.stampedDocument;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.CancelCFDiResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.CancelCFDi(WelveZo.ServiceTimbradoRef.CancelCFDiRequest request) {
            return base.Channel.CancelCFDi(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.MassCancelCFDiResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.MassCancelCFDi(WelveZo.ServiceTimbradoRef.MassCancelCFDiRequest request) {
            return base.Channel.MassCancelCFDi(request);
        }
        
        public byte[] MassCancelCFDi(string[] uuids, string fiscalCode, byte[] certificate, string certPass, string user, string password) {
            WelveZo.ServiceTimbradoRef.MassCancelCFDiRequest inValue = new WelveZo.ServiceTimbradoRef.MassCancelCFDiRequest();
            inValue.uuids = uuids;
            inValue.fiscalCode = fiscalCode;
            inValue.certificate = certificate;
            inValue.certPass = certPass;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoRef.MassCancelCFDiResponse retVal = ((WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl)(this)).MassCancelCFDi(inValue);
            return retVal.massCancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.ChangePasswordResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.ChangePassword(WelveZo.ServiceTimbradoRef.ChangePasswordRequest request) {
            return base.Channel.ChangePassword(request);
        }
        
        public byte[] ChangePassword(string user, string password, string newPassword) {
            WelveZo.ServiceTimbradoRef.ChangePasswordRequest inValue = new WelveZo.ServiceTimbradoRef.ChangePasswordRequest();
            inValue.user = user;
            inValue.password = password;
            inValue.newPassword = newPassword;
            WelveZo.ServiceTimbradoRef.ChangePasswordResponse retVal = ((WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl)(this)).ChangePassword(inValue);
            return retVal.changePasswordResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.GetAcuseResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.GetAcuse(WelveZo.ServiceTimbradoRef.GetAcuseRequest request) {
            return base.Channel.GetAcuse(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.GetXMLStampedResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.GetXMLStamped(WelveZo.ServiceTimbradoRef.GetXMLStampedRequest request) {
            return base.Channel.GetXMLStamped(request);
        }
        
        public byte[] GetXMLStamped(byte[] documentSource, string user, string password) {
            WelveZo.ServiceTimbradoRef.GetXMLStampedRequest inValue = new WelveZo.ServiceTimbradoRef.GetXMLStampedRequest();
            inValue.documentSource = documentSource;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoRef.GetXMLStampedResponse retVal = ((WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl)(this)).GetXMLStamped(inValue);
            return retVal.xmlStamped;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.StampCFDQRCodeBytesResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.StampCFDQRCodeBytes(WelveZo.ServiceTimbradoRef.StampCFDQRCodeBytesRequest request) {
            return base.Channel.StampCFDQRCodeBytes(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.StampCFDResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.StampCFD(WelveZo.ServiceTimbradoRef.StampCFDRequest request) {
            return base.Channel.StampCFD(request);
        }
        
        public byte[] StampCFD(byte[] documentSource, string user, string password) {
            WelveZo.ServiceTimbradoRef.StampCFDRequest inValue = new WelveZo.ServiceTimbradoRef.StampCFDRequest();
            inValue.documentSource = documentSource;
            inValue.user = user;
            inValue.password = password;
            WelveZo.ServiceTimbradoRef.StampCFDResponse retVal = ((WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl)(this)).StampCFD(inValue);
            return retVal.stampedDocument;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.GetCFDIStatusSATResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.GetCFDIStatusSAT(WelveZo.ServiceTimbradoRef.GetCFDIStatusSATRequest request) {
            return base.Channel.GetCFDIStatusSAT(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelveZo.ServiceTimbradoRef.GetDetailCountBillingResponse WelveZo.ServiceTimbradoRef.MassiveReceptionControllerImpl.GetDetailCountBilling(WelveZo.ServiceTimbradoRef.GetDetailCountBillingRequest request) {
            return base.Channel.GetDetailCountBilling(request);
        }
    }
}
