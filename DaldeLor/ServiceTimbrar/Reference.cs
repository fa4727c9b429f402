namespace DaldeLor.ServiceTimbrar {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaManifiesto", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaManifiesto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string manifiestoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if ((this.codigoField.Equals(value) != true)) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string manifiesto {
            get {
                return this.manifiestoField;
            }
            set {
                if ((object.ReferenceEquals(this.manifiestoField, value) != true)) {
                    this.manifiestoField = value;
                    this.RaisePropertyChanged("manifiesto");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaTimbrarCFDI", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaTimbrarCFDI : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mensajeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string uuidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool validateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string xmlField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if (((this.codigoField.Equals(value) != true))) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                if ((object.ReferenceEquals(this.mensajeField, value) != true)) {
                    this.mensajeField = value;
                    this.RaisePropertyChanged("mensaje");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                if ((object.ReferenceEquals(this.uuidField, value) != true)) {
                    this.uuidField = value;
                    this.RaisePropertyChanged("uuid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool validate {
            get {
                return this.validateField;
            }
            set {
                if (((this.validateField.Equals(value) != true))) {
                    this.validateField = value;
                    this.RaisePropertyChanged("validate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                if ((object.ReferenceEquals(this.xmlField, value) != true)) {
                    this.xmlField = value;
                    this.RaisePropertyChanged("xml");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaTimbrarRetenciones", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaTimbrarRetenciones : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mensajeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string uuidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool validateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string xmlField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if (((this.codigoField.Equals(value) != true))) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                if ((object.ReferenceEquals(this.mensajeField, value) != true)) {
                    this.mensajeField = value;
                    this.RaisePropertyChanged("mensaje");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                if ((object.ReferenceEquals(this.uuidField, value) != true)) {
                    this.uuidField = value;
                    this.RaisePropertyChanged("uuid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool validate {
            get {
                return this.validateField;
            }
            set {
                if (((this.validateField.Equals(value) != true))) {
                    this.validateField = value;
                    this.RaisePropertyChanged("validate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                if ((object.ReferenceEquals(this.xmlField, value) != true)) {
                    this.xmlField = value;
                    this.RaisePropertyChanged("xml");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaCancelarCFDI", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaCancelarCFDI : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mensajeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if (((this.codigoField.Equals(value) != true))) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                if ((object.ReferenceEquals(this.mensajeField, value) != true)) {
                    this.mensajeField = value;
                    this.RaisePropertyChanged("mensaje");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaConsultaTimbres", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaConsultaTimbres : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int timbresField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if (((this.codigoField.Equals(value) != true))) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int timbres {
            get {
                return this.timbresField;
            }
            set {
                if (((this.timbresField.Equals(value) != true))) {
                    this.timbresField = value;
                    this.RaisePropertyChanged("timbres");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaRecuperaXML", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    [System.SerializableAttribute()]
    public class RespuestaRecuperaXML : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int codigoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string mensajeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string xmlField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                if (((this.codigoField.Equals(value) != true))) {
                    this.codigoField = value;
                    this.RaisePropertyChanged("codigo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                if ((object.ReferenceEquals(this.mensajeField, value) != true)) {
                    this.mensajeField = value;
                    this.RaisePropertyChanged("mensaje");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                if ((object.ReferenceEquals(this.xmlField, value) != true)) {
                    this.xmlField = value;
                    this.RaisePropertyChanged("xml");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaAcuseCancelacion", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    public class RespuestaAcuseCancelacion : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaAcusesCancelacion", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    public class RespuestaAcusesCancelacion : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaAcuseComprobante", Namespace="http://schemas.datacontract.org/2004/07/CFDi")]
    public class RespuestaAcuseComprobante : object {
    }
}

namespace DaldeLor.ServiceTimbrar {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceTimbrar.IServiceFacturacion")]
    public interface IServiceFacturacion {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarCFDI", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarCFDIResponse")]
        RespuestaTimbrarCFDI TimbrarCFDI(string user, string password, string xml, bool onlyTFD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarRetenciones", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarRetencionesResponse")]
        RespuestaTimbrarRetenciones TimbrarRetenciones(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/CancelarCFDI", ReplyAction="http://tempuri.org/IServiceFacturacion/CancelarCFDIResponse")]
        RespuestaCancelarCFDI CancelarCFDI(string user, string password, string RFC, string uuid, string certificado, string llave, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/AcuseCancelacion", ReplyAction="http://tempuri.org/IServiceFacturacion/AcuseCancelacionResponse")]
        RespuestaAcuseCancelacion AcuseCancelacion(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/AcusesCancelacion", ReplyAction="http://tempuri.org/IServiceFacturacion/AcusesCancelacionResponse")]
        RespuestaAcusesCancelacion AcusesCancelacion(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/AcuseComprobante", ReplyAction="http://tempuri.org/IServiceFacturacion/AcuseComprobanteResponse")]
        RespuestaAcuseComprobante AcuseComprobante(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/ConsultaTimbres", ReplyAction="http://tempuri.org/IServiceFacturacion/ConsultaTimbresResponse")]
        RespuestaConsultaTimbres ConsultaTimbres(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/RecuperaXML", ReplyAction="http://tempuri.org/IServiceFacturacion/RecuperaXMLResponse")]
        RespuestaRecuperaXML RecuperaXML(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/FirmaManifiesto", ReplyAction="http://tempuri.org/IServiceFacturacion/FirmaManifiestoResponse")]
        RespuestaManifiesto FirmaManifiesto(string user, string password, string rfc, string nombre, string llave);
    }
}

namespace DaldeLor.ServiceTimbrar {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceFacturacionClient : System.ServiceModel.ClientBase<DaldeLor.ServiceTimbrar.IServiceFacturacion>, DaldeLor.ServiceTimbrar.IServiceFacturacion {
        
        public ServiceFacturacionClient() {
        }
        
        public ServiceFacturacionClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceFacturacionClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceFacturacionClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceFacturacionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaTimbrarCFDI TimbrarCFDI(string user, string password, string xml, bool onlyTFD) {
            return base.Channel.TimbrarCFDI(user, password, xml, onlyTFD);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaTimbrarRetenciones TimbrarRetenciones(string user, string password, string xml) {
            return base.Channel.TimbrarRetenciones(user, password, xml);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaCancelarCFDI CancelarCFDI(string user, string password, string RFC, string uuid, string certificado, string llave, string password_llave) {
            return base.Channel.CancelarCFDI(user, password, RFC, uuid, certificado, llave, password_llave);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaAcuseCancelacion AcuseCancelacion(string user, string password, string uuid) {
            return base.Channel.AcuseCancelacion(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaAcusesCancelacion AcusesCancelacion(string user, string password, string uuid) {
            return base.Channel.AcusesCancelacion(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaAcuseComprobante AcuseComprobante(string user, string password, string uuid) {
            return base.Channel.AcuseComprobante(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaConsultaTimbres ConsultaTimbres(string user, string password) {
            return base.Channel.ConsultaTimbres(user, password);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaRecuperaXML RecuperaXML(string user, string password, string uuid) {
            return base.Channel.RecuperaXML(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar.RespuestaManifiesto FirmaManifiesto(string user, string password, string rfc, string nombre, string llave) {
            return base.Channel.FirmaManifiesto(user, password, rfc, nombre, llave);
        }
    }
}
