namespace WelveZo.ServiceTimbradoTestRef {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://impl.controllers.massive.fe.minovio.com/", ConfigurationName="ServiceTimbradoTestRef.MassiveReceptionControllerImpl")]
    public interface MassiveReceptionControllerImpl {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Request", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDBytes" +
            "/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDBytesResponse StampCFDBytes(StampCFDBytesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "iResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/CancelCFD" +
            "i/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="cancelResponse")]
        CancelCFDiResponse CancelCFDi(CancelCFDiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDiResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/MassCanc" +
            "elCFDi/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="massCancelResponse")]
        MassCancelCFDiResponse MassCancelCFDi(MassCancelCFDiRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordRequest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "swordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/ChangePas" +
            "sword/Fault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="changePasswordResponse")]
        ChangePasswordResponse ChangePassword(ChangePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "equest", ReplyAction="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFDR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(WelveZo.ServiceTimbradoTestRef.PACException), Action="http://impl.controllers.massive.fe.minovio.com/MassiveReceptionControllerImpl/StampCFD/F" +
            "ault/PACException", Name="PACException", Namespace="http://exception.fe.minovio.com/")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="stampedDocument")]
        StampCFDResponse StampCFD(StampCFDRequest request);
    }
}
