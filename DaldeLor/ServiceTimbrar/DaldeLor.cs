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

namespace DaldeLor.ServiceTimbrar33 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceTimbrar33.IWSTimbradoSOAP")]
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
        RespuestaFirmaManifiesto FirmaManifiesto(string user, string password, string rfc, string nombre, string llave, string password_llave);
        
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
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDISoap", ReplyAction="http://tempuri.org/IWSTimbradoSOAP/CancelarCFDISoapResponse")]
        RespuestaCancelacion CancelarCFDISoap(string user, string password, string mensaje);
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

namespace DaldeLor.ServiceTimbrarTest {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceTimbrarTest.IServiceFacturacion")]
    public interface IServiceFacturacion {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarCFDI", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarCFDIResponse")]
        RespuestaTimbrarCFDI TimbrarCFDI(string user, string password, string xml, bool onlyTFD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarCFDI2", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarCFDI2Response")]
        RespuestaTimbrarCFDI2 TimbrarCFDI2(string user, string password, string xml, bool onlyTFD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarSectorPrimario", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarSectorPrimarioResponse")]
        RespuestaTimbrarSectorPrimario TimbrarSectorPrimario(string user, string password, string xml, bool onlyTFD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/TimbrarRetenciones", ReplyAction="http://tempuri.org/IServiceFacturacion/TimbrarRetencionesResponse")]
        RespuestaTimbrarRetenciones TimbrarRetenciones(string user, string password, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/RegistrarAdquiriente", ReplyAction="http://tempuri.org/IServiceFacturacion/RegistrarAdquirienteResponse")]
        RespuestaRegistrarAdquiriente RegistrarAdquiriente(string user, string password, string rfc, string certificado, string llave, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/CancelarCFDI", ReplyAction="http://tempuri.org/IServiceFacturacion/CancelarCFDIResponse")]
        RespuestaCancelarCFDI CancelarCFDI(string user, string password, string RFC, string uuid, string certificado, string llave, string password_llave);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/CancelarCFDIPFX", ReplyAction="http://tempuri.org/IServiceFacturacion/CancelarCFDIPFXResponse")]
        RespuestaCancelarCFDI CancelarCFDIPFX(string user, string password, string RFC, string uuid, string pfx, string password_llave);
        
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
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/CancelacionRetenciones", ReplyAction="http://tempuri.org/IServiceFacturacion/CancelacionRetencionesResponse")]
        RespuestaCancelacionRetencion CancelacionRetenciones(string user, string password, string uuid, string rfc, string password_pfx);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceFacturacion/SubirPFXRetenciones", ReplyAction="http://tempuri.org/IServiceFacturacion/SubirPFXRetencionesResponse")]
        RespuestaSubirPFXRetenciones SubirPFXRetenciones(string user, string password, string pfx, string rfc);
    }
}
