/*
 * Maps the pre-production stamping endpoint's reply and exposes its single TimbrarCFDI operation
 * through WSTFDClient, which forwards the four strings to the channel and returns the deserialized
 * RespuestaTFD.
 */
namespace EvdaTra.TimbradoPreProdRef {
    using System.Runtime.Serialization;
    
    
    // Mismo servicio WSTFD que TimbradoCFDIRef (mismos contratos en el cable); solo se usa TimbrarCFDI.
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
        
        /// <summary>
        /// The stamp type comes from the TimbradoCFDIRef namespace, so changes to that Timbre class
        /// also change what this reply reads.
        /// </summary>
        [DataMemberAttribute()]
        public EvdaTra.TimbradoCFDIRef.Timbre Timbre { get; set; }
        
        [DataMemberAttribute()]
        public string XMLResultado { get; set; }
    }
    
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TimbradoPreProdRef.IWSTFD")]
    public interface IWSTFD {
        
        /// <summary>
        /// The service dispatches on the Action string, so it has to stay exactly as the endpoint
        /// publishes it for the call to reach TimbrarCFDI.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTFD/TimbrarCFDI", ReplyAction="http://tempuri.org/IWSTFD/TimbrarCFDIResponse")]
        RespuestaTFD TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia);
    }
    
    public partial class WSTFDClient : System.ServiceModel.ClientBase<EvdaTra.TimbradoPreProdRef.IWSTFD>, EvdaTra.TimbradoPreProdRef.IWSTFD {
        
        public WSTFDClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// A SOAP fault or transport failure surfaces as an exception from the channel, not through
        /// OperacionExitosa.
        /// </summary>
        public EvdaTra.TimbradoPreProdRef.RespuestaTFD TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia) {
            return base.Channel.TimbrarCFDI(usuario, password, cadenaXML, referencia);
        }
    }
}
