namespace WelveZo.ServiceTimbradoRef {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", ConfigurationName="ServiceTimbradoRef.MassiveReceptionControllerImpl")]
    public interface MassiveReceptionControllerImpl {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Request", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDBytesResponse StampCFDBytes(StampCFDBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "i/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="cancelResponse")]
        CancelCFDiResponse CancelCFDi(CancelCFDiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDi/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="massCancelResponse")]
        MassCancelCFDiResponse MassCancelCFDi(MassCancelCFDiRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "sword/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="changePasswordResponse")]
        ChangePasswordResponse ChangePassword(ChangePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetAcuseR" +
            "equest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetAcuseR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetAcuse/F" +
            "ault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="acuseResponse")]
        GetAcuseResponse GetAcuse(GetAcuseRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetXMLSta" +
            "mpedRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetXMLSta" +
            "mpedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetXMLSta" +
            "mped/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="xmlStamped")]
        GetXMLStampedResponse GetXMLStamped(GetXMLStampedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD" +
            "QRCodeBytesRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD" +
            "QRCodeBytesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD" +
            "QRCodeBytes/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDQRCodeBytesResponse StampCFDQRCodeBytes(StampCFDQRCodeBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "equest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD/F" +
            "ault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDResponse StampCFD(StampCFDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetCFDIS" +
            "tatusSATRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetCFDIS" +
            "tatusSATResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetCFDIS" +
            "tatusSAT/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        GetCFDIStatusSATResponse GetCFDIStatusSAT(GetCFDIStatusSATRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetDetai" +
            "lCountBillingRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetDetai" +
            "lCountBillingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/GetDetai" +
            "lCountBilling/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        GetDetailCountBillingResponse GetDetailCountBilling(GetDetailCountBillingRequest request);
    }
}
