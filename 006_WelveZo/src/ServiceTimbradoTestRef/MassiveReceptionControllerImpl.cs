namespace WelveZo.ServiceTimbradoTestRef {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.3.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StampCFDBytesRequest", Namespace="http://mx.gob.buzon.cfd.massivereceptioncontroller/")]
    [System.SerializableAttribute()]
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
        public byte[] documentSource {
            get {
                return this.documentSourceField;
            }
            set {
                this.documentSourceField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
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
        public byte[] certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string certPass {
            get {
                return this.certPassField;
            }
            set {
                this.certPassField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string fiscalCode {
            get {
                return this.fiscalCodeField;
            }
            set {
                this.fiscalCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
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
        public byte[] certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string certPass {
            get {
                return this.certPassField;
            }
            set {
                this.certPassField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string fiscalCode {
            get {
                return this.fiscalCodeField;
            }
            set {
                this.fiscalCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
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
        public string newPassword {
            get {
                return this.newPasswordField;
            }
            set {
                this.newPasswordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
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
        public byte[] documentSource {
            get {
                return this.documentSourceField;
            }
            set {
                this.documentSourceField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true)]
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
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceTimbradoTestRef.MassiveReceptionControllerImpl")]
    public interface MassiveReceptionControllerImpl {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/s" +
            "tampCFDBytesRequest", ReplyAction="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/s" +
            "tampCFDBytesResponse")]
        WelveZo.ServiceTimbradoTestRef.StampCFDBytesResponse StampCFDBytes(WelveZo.ServiceTimbradoTestRef.StampCFDBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/c" +
            "ancelCFDiRequest", ReplyAction="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/c" +
            "ancelCFDiResponse")]
        WelveZo.ServiceTimbradoTestRef.CancelCFDiResponse CancelCFDi(WelveZo.ServiceTimbradoTestRef.CancelCFDiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/m" +
            "assCancelCFDiRequest", ReplyAction="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/m" +
            "assCancelCFDiResponse")]
        WelveZo.ServiceTimbradoTestRef.MassCancelCFDiResponse MassCancelCFDi(WelveZo.ServiceTimbradoTestRef.MassCancelCFDiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/c" +
            "hangePasswordRequest", ReplyAction="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/c" +
            "hangePasswordResponse")]
        WelveZo.ServiceTimbradoTestRef.ChangePasswordResponse ChangePassword(WelveZo.ServiceTimbradoTestRef.ChangePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/s" +
            "tampCFDRequest", ReplyAction="http://mx.gob.buzon.cfd.massivereceptioncontroller/MassiveReceptionControllerImpl/s" +
            "tampCFDResponse")]
        WelveZo.ServiceTimbradoTestRef.StampCFDResponse StampCFD(WelveZo.ServiceTimbradoTestRef.StampCFDRequest request);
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
