namespace EvdaTra.TimbradoCFDIRef {
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="RespuestaTFD", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaTFD : object {
        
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
    
    [DataContractAttribute(Name="Timbre", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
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
    
    [DataContractAttribute(Name="RespuestaCancelacion", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaCancelacion : object {
        
        [DataMemberAttribute()]
        public DetalleCancelacion[] DetallesCancelacion { get; set; }
    }
    
    [DataContractAttribute(Name="DetalleCancelacion", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class DetalleCancelacion : object {
        
        [DataMemberAttribute()]
        public string CodigoResultado { get; set; }
        
        [DataMemberAttribute()]
        public string MensajeResultado { get; set; }
        
        [DataMemberAttribute()]
        public string UUID { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaCreditos", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaCreditos : object {
        
        [DataMemberAttribute()]
        public string MensajeError { get; set; }
        
        [DataMemberAttribute()]
        public bool OperacionExitosa { get; set; }
        
        [DataMemberAttribute()]
        public DetallesPaqueteCreditos[] Paquetes { get; set; }
    }
    
    [DataContractAttribute(Name="DetallesPaqueteCreditos", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class DetallesPaqueteCreditos : object {
        
        [DataMemberAttribute()]
        public int TimbresRestantes { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaValidacionRFCNomina", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaValidacionRFCNomina : object {
        
        [DataMemberAttribute()]
        public bool Cancelado { get; set; }
        
        [DataMemberAttribute()]
        public string RFC { get; set; }
        
        [DataMemberAttribute()]
        public bool RFCLocalizado { get; set; }
    }
    
    [DataContractAttribute(Name="RespuestaCancelacionAsincrona", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaCancelacionAsincrona : object {
    }
    
    [DataContractAttribute(Name="RespuestaEstatusCancelacionAsincrona", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaEstatusCancelacionAsincrona : object {
    }
    
    [DataContractAttribute(Name="RespuestaReporte", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RespuestaReporte : object {
    }
    
    [DataContractAttribute(Name="RegistroTimbre", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.Negocios")]
    public partial class RegistroTimbre : object {
    }
    
    public partial class WSTFDClient : System.ServiceModel.ClientBase<EvdaTra.TimbradoCFDIRef.IWSTFD>, EvdaTra.TimbradoCFDIRef.IWSTFD {
        
        public WSTFDClient() {
        }
        
        public WSTFDClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia) {
            return base.Channel.TimbrarCFDI(usuario, password, cadenaXML, referencia);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaCancelacion CancelarCFDI(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelarCFDI(usuario, password, rFCEmisor, listaCFDI, clavePrivada_Base64, passwordClavePrivada);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaCancelacionAsincrona CancelacionAsincrona(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelacionAsincrona(usuario, password, rFCEmisor, listaCFDI, clavePrivada_Base64, passwordClavePrivada);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaEstatusCancelacionAsincrona EstatusCancelacionAsincrona(string usuario, string password, string referencia) {
            return base.Channel.EstatusCancelacionAsincrona(usuario, password, referencia);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD TimbrarCFDTestSectorPrimario(string usuario, string password, string cadenaXML, string referencia) {
            return base.Channel.TimbrarCFDTestSectorPrimario(usuario, password, cadenaXML, referencia);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD ObtenerPDF(string usuario, string password, string uUID, string LogoBase64) {
            return base.Channel.ObtenerPDF(usuario, password, uUID, LogoBase64);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD ObtenerAcuseEnvio(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseEnvio(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD ObtenerAcuseCancelacion(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseCancelacion(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD CambiarPassword(string usuario, string passwordActual, string passwordNuevo) {
            return base.Channel.CambiarPassword(usuario, passwordActual, passwordNuevo);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD ConsultarComplementoTimbre(string usuario, string password, string uUID) {
            return base.Channel.ConsultarComplementoTimbre(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaTFD ConsultarTimbrePorReferencia(string usuario, string password, string referencia) {
            return base.Channel.ConsultarTimbrePorReferencia(usuario, password, referencia);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaCreditos ConsultarCreditos(string usuario, string password) {
            return base.Channel.ConsultarCreditos(usuario, password);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaReporte ConsultarComprobantes(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial) {
            return base.Channel.ConsultarComprobantes(usuario, password, fechaInicial, fechaFinal, filaInicial);
        }
        
        public object[] ObtenerPaquetesClientes(string[] LClientes) {
            return base.Channel.ObtenerPaquetesClientes(LClientes);
        }
        
        public EvdaTra.TimbradoCFDIRef.RespuestaValidacionRFCNomina ValidarRFCNomina(string usuario, string password, string rfc) {
            return base.Channel.ValidarRFCNomina(usuario, password, rfc);
        }
    }
}

namespace EvdaTra.TimbradoCFDIRef {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TimbradoCFDIRef.IWSTFD")]
    public interface IWSTFD {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/TimbrarCFDI", ReplyAction="http://tempuri.org/IWSTFD/TimbrarCFDIResponse")]
        RespuestaTFD TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/CancelarCFDI", ReplyAction="http://tempuri.org/IWSTFD/CancelarCFDIResponse")]
        RespuestaCancelacion CancelarCFDI(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/CancelacionAsincrona", ReplyAction="http://tempuri.org/IWSTFD/CancelacionAsincronaResponse")]
        RespuestaCancelacionAsincrona CancelacionAsincrona(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/EstatusCancelacionAsincrona", ReplyAction="http://tempuri.org/IWSTFD/EstatusCancelacionAsincronaResponse")]
        RespuestaEstatusCancelacionAsincrona EstatusCancelacionAsincrona(string usuario, string password, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/TimbrarCFDTestSectorPrimario", ReplyAction="http://tempuri.org/IWSTFD/TimbrarCFDTestSectorPrimarioResponse")]
        RespuestaTFD TimbrarCFDTestSectorPrimario(string usuario, string password, string cadenaXML, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ObtenerPDF", ReplyAction="http://tempuri.org/IWSTFD/ObtenerPDFResponse")]
        RespuestaTFD ObtenerPDF(string usuario, string password, string uUID, string LogoBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ObtenerAcuseEnvio", ReplyAction="http://tempuri.org/IWSTFD/ObtenerAcuseEnvioResponse")]
        RespuestaTFD ObtenerAcuseEnvio(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ObtenerAcuseCancelacion", ReplyAction="http://tempuri.org/IWSTFD/ObtenerAcuseCancelacionResponse")]
        RespuestaTFD ObtenerAcuseCancelacion(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/CambiarPassword", ReplyAction="http://tempuri.org/IWSTFD/CambiarPasswordResponse")]
        RespuestaTFD CambiarPassword(string usuario, string passwordActual, string passwordNuevo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ConsultarComplementoTimbre", ReplyAction="http://tempuri.org/IWSTFD/ConsultarComplementoTimbreResponse")]
        RespuestaTFD ConsultarComplementoTimbre(string usuario, string password, string uUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ConsultarTimbrePorReferencia", ReplyAction="http://tempuri.org/IWSTFD/ConsultarTimbrePorReferenciaResponse")]
        RespuestaTFD ConsultarTimbrePorReferencia(string usuario, string password, string referencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ConsultarCreditos", ReplyAction="http://tempuri.org/IWSTFD/ConsultarCreditosResponse")]
        RespuestaCreditos ConsultarCreditos(string usuario, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ConsultarComprobantes", ReplyAction="http://tempuri.org/IWSTFD/ConsultarComprobantesResponse")]
        RespuestaReporte ConsultarComprobantes(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ObtenerPaquetesClientes", ReplyAction="http://tempuri.org/IWSTFD/ObtenerPaquetesClientesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaReporte))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaCreditos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DetallesPaqueteCreditos[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaCancelacionAsincrona))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RegistroTimbre[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RegistroTimbre))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaValidacionRFCNomina))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaTFD))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DetalleCancelacion))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DetallesPaqueteCreditos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaEstatusCancelacionAsincrona))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Timbre))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RespuestaCancelacion))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DetalleCancelacion[]))]
        object[] ObtenerPaquetesClientes(string[] LClientes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/ValidarRFCNomina", ReplyAction="http://tempuri.org/IWSTFD/ValidarRFCNominaResponse")]
        RespuestaValidacionRFCNomina ValidarRFCNomina(string usuario, string password, string rfc);
    }
}
