namespace EvdaTra.TimbradoDERIPRef {
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="RespuestaRetencion", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class RespuestaRetencion : object {
        
        [DataMemberAttribute()]
        public string CodigoRespuesta { get; set; }
        
        [DataMemberAttribute()]
        public string MensajeError { get; set; }
        
        [DataMemberAttribute()]
        public string MensajeErrorDetallado { get; set; }
        
        [DataMemberAttribute()]
        public bool OperacionExitosa { get; set; }
        
        [DataMemberAttribute()]
        public Timbre Timbre { get; set; }
        
        [DataMemberAttribute()]
        public string XMLResultado { get; set; }
    }
    
    [DataContractAttribute(Name="Timbre", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class Timbre : object {
        
        [DataMemberAttribute()]
        public string NumeroCertificadoSAT { get; set; }
        
        [DataMemberAttribute()]
        public string SelloCFD { get; set; }
        
        [DataMemberAttribute()]
        public string SelloSAT { get; set; }
        
        [DataMemberAttribute()]
        public string UUID { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaCancelacion", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class RespuestaCancelacion : object {
        
        [DataMemberAttribute()]
        public DetalleCancelacion[] DetallesCancelacion { get; set; }
    }
    
    [DataContractAttribute(Name="DetalleCancelacion", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class DetalleCancelacion : object {
        
        [DataMemberAttribute()]
        public string CodigoResultado { get; set; }
        
        [DataMemberAttribute()]
        public string MensajeResultado { get; set; }
        
        [DataMemberAttribute()]
        public string UUID { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaCreditos", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class RespuestaCreditos : object {
        
        [DataMemberAttribute()]
        public string MensajeError { get; set; }
        
        [DataMemberAttribute()]
        public bool OperacionExitosa { get; set; }
        
        [DataMemberAttribute()]
        public DetallesPaqueteCreditos[] Paquetes { get; set; }
    }
    
    [DataContractAttribute(Name="DetallesPaqueteCreditos", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class DetallesPaqueteCreditos : object {
        
        [DataMemberAttribute()]
        public int TimbresRestantes { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaReporte", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios")]
    public partial class RespuestaReporte : object {
    }
    
    public partial class WSRetencionClient : System.ServiceModel.ClientBase<EvdaTra.TimbradoDERIPRef.IWSRetencion>, EvdaTra.TimbradoDERIPRef.IWSRetencion {
        
        public WSRetencionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion TimbrarRetencion(string usuario, string password, string cadenaXML, string referencia) {
            return base.Channel.TimbrarRetencion(usuario, password, cadenaXML, referencia);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaCancelacion CancelarRetenciones(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelarRetenciones(usuario, password, rFCEmisor, listaCFDI, clavePrivada_Base64, passwordClavePrivada);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaCancelacion CancelarUnaRetencion(string usuario, string password, string rFCEmisor, string uuid, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelarUnaRetencion(usuario, password, rFCEmisor, uuid, clavePrivada_Base64, passwordClavePrivada);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ObtenerPDFRetencion(string usuario, string password, string uUID, string LogoBase64) {
            return base.Channel.ObtenerPDFRetencion(usuario, password, uUID, LogoBase64);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ObtenerAcuseEnvioRetencion(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseEnvioRetencion(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ObtenerAcuseCancelacionRetencion(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseCancelacionRetencion(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ObtenerSeguimientoCancelacionRetencion(string usuario, string password, string uUID, string codigoSeguimiento) {
            return base.Channel.ObtenerSeguimientoCancelacionRetencion(usuario, password, uUID, codigoSeguimiento);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ConsultarComplementoTimbreRetencion(string usuario, string password, string uUID) {
            return base.Channel.ConsultarComplementoTimbreRetencion(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaRetencion ConsultarTimbreRetencionPorReferencia(string usuario, string password, string referencia) {
            return base.Channel.ConsultarTimbreRetencionPorReferencia(usuario, password, referencia);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaCreditos ConsultarCreditosRetencion(string usuario, string password) {
            return base.Channel.ConsultarCreditosRetencion(usuario, password);
        }
        
        public EvdaTra.TimbradoDERIPRef.RespuestaReporte ConsultarComprobantesRetencion(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial) {
            return base.Channel.ConsultarComprobantesRetencion(usuario, password, fechaInicial, fechaFinal, filaInicial);
        }
    }
}

namespace EvdaTra.TimbradoDERIPRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TimbradoDERIPRef.IWSRetencion")]
    public interface IWSRetencion {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/TimbrarRetencion", ReplyAction="http://tempuri.org/IWSRetencion/TimbrarRetencionResponse")]
        RespuestaRetencion TimbrarRetencion(string usuario, string password, string cadenaXML, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/CancelarRetenciones", ReplyAction="http://tempuri.org/IWSRetencion/CancelarRetencionesResponse")]
        RespuestaCancelacion CancelarRetenciones(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/CancelarUnaRetencion", ReplyAction="http://tempuri.org/IWSRetencion/CancelarUnaRetencionResponse")]
        RespuestaCancelacion CancelarUnaRetencion(string usuario, string password, string rFCEmisor, string uuid, string clavePrivada_Base64, string passwordClavePrivada);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ObtenerPDFRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ObtenerPDFRetencionResponse")]
        RespuestaRetencion ObtenerPDFRetencion(string usuario, string password, string uUID, string LogoBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ObtenerAcuseEnvioRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ObtenerAcuseEnvioRetencionResponse")]
        RespuestaRetencion ObtenerAcuseEnvioRetencion(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ObtenerAcuseCancelacionRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ObtenerAcuseCancelacionRetencionResponse")]
        RespuestaRetencion ObtenerAcuseCancelacionRetencion(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ObtenerSeguimientoCancelacionRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ObtenerSeguimientoCancelacionRetencionResponse")]
        RespuestaRetencion ObtenerSeguimientoCancelacionRetencion(string usuario, string password, string uUID, string codigoSeguimiento);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ConsultarComplementoTimbreRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ConsultarComplementoTimbreRetencionResponse")]
        RespuestaRetencion ConsultarComplementoTimbreRetencion(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ConsultarTimbreRetencionPorReferencia", ReplyAction="http://tempuri.org/IWSRetencion/ConsultarTimbreRetencionPorReferenciaResponse")]
        RespuestaRetencion ConsultarTimbreRetencionPorReferencia(string usuario, string password, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ConsultarCreditosRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ConsultarCreditosRetencionResponse")]
        RespuestaCreditos ConsultarCreditosRetencion(string usuario, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSRetencion/ConsultarComprobantesRetencion", ReplyAction="http://tempuri.org/IWSRetencion/ConsultarComprobantesRetencionResponse")]
        RespuestaReporte ConsultarComprobantesRetencion(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial);
    }
}
