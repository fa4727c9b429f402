namespace DaldeLor.ServiceTimbrar33Test {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaTFD33", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    [System.SerializableAttribute()]
    public class RespuestaTFD33 : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string codigoField;
        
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
        public string codigo {
            get {
                return this.codigoField;
            }
            set {
                if ((object.ReferenceEquals(this.codigoField, value) != true)) {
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaCancelacion", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaCancelacion : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaTFD", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaTFD : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaAcuse", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaAcuse : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaRecuperarXML", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaRecuperarXML : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaConsultarTimbres", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaConsultarTimbres : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaRegistrarAdquiriente", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaRegistrarAdquiriente : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaFirmaManifiesto", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaFirmaManifiesto : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaServicio", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaServicio : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaSolicitarToken", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaSolicitarToken : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DatosReferencia", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class DatosReferencia : object {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaEnviarToken", Namespace="http://schemas.datacontract.org/2004/07/WSTimbradoSOAP")]
    public class RespuestaEnviarToken : object {
    }
}

namespace DaldeLor.ServiceTimbrar33Test {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceTimbrar33Test.IWSTimbradoSOAP")]
    public interface IWSTimbradoSOAP {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/TimbrarCFDI33", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/TimbrarCFDI33Response")]
        RespuestaTFD33 TimbrarCFDI33(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/TimbrarCFDI", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/TimbrarCFDIResponse")]
        RespuestaTFD TimbrarCFDI(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/TimbrarRetenciones", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/TimbrarRetencionesResponse")]
        RespuestaTFD TimbrarRetenciones(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDI", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDIResponse")]
        RespuestaCancelacion CancelarCFDI(string user, string password, string rfc, string uuid, string certificado, string llave, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/AcuseCancelacion", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/AcuseCancelacionResponse")]
        RespuestaAcuse AcuseCancelacion(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/RecuperarXML", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/RecuperarXMLResponse")]
        RespuestaRecuperarXML RecuperarXML(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/ConsultarTimbres", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/ConsultarTimbresResponse")]
        RespuestaConsultarTimbres ConsultarTimbres(string user, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/RegistrarAdquiriente", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/RegistrarAdquirienteResponse")]
        RespuestaRegistrarAdquiriente RegistrarAdquiriente(string user, string password, string rfc, string certificado, string llave, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/TimbrarSectorPrimario", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/TimbrarSectorPrimarioResponse")]
        RespuestaTFD TimbrarSectorPrimario(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDIPFX", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDIPFXResponse")]
        RespuestaCancelacion CancelarCFDIPFX(string user, string password, string rfc, string uuid, string pfx, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/AcuseComprobante", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/AcuseComprobanteResponse")]
        RespuestaAcuse AcuseComprobante(string user, string password, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/FirmaManifiesto", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/FirmaManifiestoResponse")]
        RespuestaFirmaManifiesto FirmaManifiesto(string user, string password, string rfc, string nombre, string Llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/CancelacionRetenciones", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/CancelacionRetencionesResponse")]
        RespuestaCancelacion CancelacionRetenciones(string user, string password, string rfc, string uuid, string password_pfx);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/SubirPFX", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/SubirPFXResponse")]
        RespuestaServicio SubirPFX(string user, string password, string rfc, string pfx);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/CancelarSectorprimario", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/CancelarSectorprimarioResponse")]
        RespuestaCancelacion CancelarSectorprimario(string user, string password, string rfc, string uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/SolicitarTokenConfirmacion", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/SolicitarTokenConfirmacionResponse")]
        RespuestaSolicitarToken SolicitarTokenConfirmacion(string user, string password, DatosReferencia[] Referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/EnviarTokenConfirmacion", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/EnviarTokenConfirmacionResponse")]
        RespuestaEnviarToken EnviarTokenConfirmacion(string user, string password, string Token, string ResultadoCaptcha);
    }
}

namespace DaldeLor.ServiceTimbrar33Test {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WSTimbradoSOAPClient : System.ServiceModel.ClientBase<DaldeLor.ServiceTimbrar33Test.IWSTimbradoSOAP>, DaldeLor.ServiceTimbrar33Test.IWSTimbradoSOAP {
        
        public WSTimbradoSOAPClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaTFD33 TimbrarCFDI33(string user, string password, string xml) {
            return base.Channel.TimbrarCFDI33(user, password, xml);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaTFD TimbrarCFDI(string user, string password, string xml) {
            return base.Channel.TimbrarCFDI(user, password, xml);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaTFD TimbrarRetenciones(string user, string password, string xml) {
            return base.Channel.TimbrarRetenciones(user, password, xml);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaCancelacion CancelarCFDI(string user, string password, string rfc, string uuid, string certificado, string llave, string password_llave) {
            return base.Channel.CancelarCFDI(user, password, rfc, uuid, certificado, llave, password_llave);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaAcuse AcuseCancelacion(string user, string password, string uuid) {
            return base.Channel.AcuseCancelacion(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaRecuperarXML RecuperarXML(string user, string password, string uuid) {
            return base.Channel.RecuperarXML(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaConsultarTimbres ConsultarTimbres(string user, string password) {
            return base.Channel.ConsultarTimbres(user, password);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaRegistrarAdquiriente RegistrarAdquiriente(string user, string password, string rfc, string certificado, string llave, string password_llave) {
            return base.Channel.RegistrarAdquiriente(user, password, rfc, certificado, llave, password_llave);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaTFD TimbrarSectorPrimario(string user, string password, string xml) {
            return base.Channel.TimbrarSectorPrimario(user, password, xml);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaCancelacion CancelarCFDIPFX(string user, string password, string rfc, string uuid, string pfx, string password_llave) {
            return base.Channel.CancelarCFDIPFX(user, password, rfc, uuid, pfx, password_llave);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaAcuse AcuseComprobante(string user, string password, string uuid) {
            return base.Channel.AcuseComprobante(user, password, uuid);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaFirmaManifiesto FirmaManifiesto(string user, string password, string rfc, string nombre, string Llave) {
            return base.Channel.FirmaManifiesto(user, password, rfc, nombre, Llave);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaCancelacion CancelacionRetenciones(string user, string password, string rfc, string uuid, string password_pfx) {
            return base.Channel.CancelacionRetenciones(user, password, rfc, uuid, password_pfx);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaServicio SubirPFX(string user, string password, string rfc, string pfx) {
            return base.Channel.SubirPFX(user, password, rfc, pfx);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaCancelacion CancelarSectorprimario(string user, string password, string rfc, string uuid) {
            return base.Channel.CancelarSectorprimario(user, password, rfc, uuid);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaSolicitarToken SolicitarTokenConfirmacion(string user, string password, DaldeLor.ServiceTimbrar33Test.DatosReferencia[] Referencia) {
            return base.Channel.SolicitarTokenConfirmacion(user, password, Referencia);
        }
        
        public DaldeLor.ServiceTimbrar33Test.RespuestaEnviarToken EnviarTokenConfirmacion(string user, string password, string Token, string ResultadoCaptcha) {
            return base.Channel.EnviarTokenConfirmacion(user, password, Token, ResultadoCaptcha);
        }
    }
}
