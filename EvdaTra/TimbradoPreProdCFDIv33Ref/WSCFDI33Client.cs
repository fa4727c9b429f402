/*
 * Maps the CFDI 3.3 stamping service's replies to .NET types and exposes its operations through
 * WSCFDI33Client. Every client method passes its arguments unchanged to the same-named operation
 * on the ClientBase Channel and returns the deserialized reply, so the client adds no validation,
 * retries or state of its own. The binding and endpoint are chosen by whoever constructs the
 * client. Timbre33 holds the four stamp values a reply can carry, while the empty reply classes
 * map their replies without exposing any element.
 */
namespace EvdaTra.TimbradoPreProdCFDIv33Ref {
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="Timbre33", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public partial class Timbre33 : object {
        
        /// <summary>
        /// With no Name given, each DataMember takes the property name as its XML element name, so
        /// renaming any of these properties changes which element is read and leaves the property
        /// null.
        /// </summary>
        [DataMemberAttribute()]
        public string NumeroCertificadoSAT { get; set; }
        
        [DataMemberAttribute()]
        public string SelloCFD { get; set; }
        
        [DataMemberAttribute()]
        public string SelloSAT { get; set; }
        
        /// <summary>
        /// Timbre in the retention contracts has the same four members but a different data
        /// contract namespace, so the two types are not interchangeable on the wire.
        /// </summary>
        [DataMemberAttribute()]
        public string UUID { get; set; }
    }
    
    [DataContractAttribute(Name="CancelacionCFDICancelado", Namespace="http://PLACE/")]
    public partial class CancelacionCFDICancelado : object {
    }
    
    [DataContractAttribute(Name="RespuestaCancelacionAsincrona", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public partial class RespuestaCancelacionAsincrona : object {
    }
    
    [DataContractAttribute(Name="RespuestaEstatusCancelacionAsincrona", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public partial class RespuestaEstatusCancelacionAsincrona : object {
    }
    
    [DataContractAttribute(Name="RespuestaCreditos", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public partial class RespuestaCreditos : object {
    }
    
    [DataContractAttribute(Name="RespuestaReporte", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public partial class RespuestaReporte : object {
    }
    
    public partial class WSCFDI33Client : System.ServiceModel.ClientBase<EvdaTra.TimbradoPreProdCFDIv33Ref.IWSCFDI33>, EvdaTra.TimbradoPreProdCFDIv33Ref.IWSCFDI33 {
        
        /// <summary>
        /// Binding and address come in here rather than from a named endpoint, so switching between
        /// environments is the caller's choice of remoteAddress.
        /// </summary>
        public WSCFDI33Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Sends one request; a SOAP fault or transport failure reaches the caller as an exception
        /// from the channel, not as a reply value.
        /// </summary>
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia) {
            return base.Channel.TimbrarCFDI(usuario, password, cadenaXML, referencia);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaCancelacion CancelarCFDI(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelarCFDI(usuario, password, rFCEmisor, listaCFDI, clavePrivada_Base64, passwordClavePrivada);
        }
        
        /// <summary>
        /// Takes exactly the same arguments as CancelarCFDI but goes to a different operation and
        /// yields RespuestaCancelacionAsincrona instead of RespuestaCancelacion.
        /// </summary>
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaCancelacionAsincrona CancelacionAsincrona(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada) {
            return base.Channel.CancelacionAsincrona(usuario, password, rFCEmisor, listaCFDI, clavePrivada_Base64, passwordClavePrivada);
        }
        
        /// <summary>
        /// Unlike the two cancellation calls it sends no RFC, UUID list or key, only the
        /// credentials and a referencia string.
        /// </summary>
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaEstatusCancelacionAsincrona EstatusCancelacionAsincrona(string usuario, string password, string referencia) {
            return base.Channel.EstatusCancelacionAsincrona(usuario, password, referencia);
        }
        
        /// <summary>
        /// LogoBase64 is forwarded as given; nothing here checks that it is valid Base64.
        /// </summary>
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 ObtenerPDF(string usuario, string password, string uUID, string LogoBase64) {
            return base.Channel.ObtenerPDF(usuario, password, uUID, LogoBase64);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 ObtenerAcuseEnvio(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseEnvio(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 ObtenerAcuseCancelacion(string usuario, string password, string uUID) {
            return base.Channel.ObtenerAcuseCancelacion(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 CambiarPassword(string usuario, string passwordActual, string passwordNuevo) {
            return base.Channel.CambiarPassword(usuario, passwordActual, passwordNuevo);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 ConsultarComplementoTimbre(string usuario, string password, string uUID) {
            return base.Channel.ConsultarComplementoTimbre(usuario, password, uUID);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaTFD33 ConsultarTimbrePorReferencia(string usuario, string password, string referencia) {
            return base.Channel.ConsultarTimbrePorReferencia(usuario, password, referencia);
        }
        
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaCreditos ConsultarCreditos(string usuario, string password) {
            return base.Channel.ConsultarCreditos(usuario, password);
        }
        
        /// <summary>
        /// Both dates are serialized as given, including their DateTimeKind, and filaInicial is
        /// sent as a plain int with no range check.
        /// </summary>
        public EvdaTra.TimbradoPreProdCFDIv33Ref.RespuestaReporte ConsultarComprobantes(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial) {
            return base.Channel.ConsultarComprobantes(usuario, password, fechaInicial, fechaFinal, filaInicial);
        }
    }
}
