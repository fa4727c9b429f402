using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace EvdaTra.TimbradoPreProdCFDIv33Ref
    {

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [DataContractAttribute(Name = "RespuestaCancelacion", Namespace = "http://schemas.rennoren.com/CFDIService/")]
    [SerializableAttribute()]
    public partial class RespuestaCancelacion : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
        {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CancelacionCFDI AcuseXMLField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ConsumoTimbresField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Xml.XmlNode[] DetalleFoliosCanceladosField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> EstatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] HashAlgorithmField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MensajeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MensajeErrorField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] MessageDigestField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] SellodoDigitalSATField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
            {
            get
                {
                return this.extensionDataField;
                }
            set
                {
                this.extensionDataField = value;
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public CancelacionCFDI AcuseXML
            {
            get
                {
                return this.AcuseXMLField;
                }
            set
                {
                if((object.ReferenceEquals(this.AcuseXMLField, value) != true))
                    {
                    this.AcuseXMLField = value;
                    this.RaisePropertyChanged("AcuseXML");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public System.Nullable<int> ConsumoTimbres
            {
            get
                {
                return this.ConsumoTimbresField;
                }
            set
                {
                if((this.ConsumoTimbresField.Equals(value) != true))
                    {
                    this.ConsumoTimbresField = value;
                    this.RaisePropertyChanged("ConsumoTimbres");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 2)]
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlNode[] DetalleFoliosCancelados
            {
            get
                {
                return this.DetalleFoliosCanceladosField;
                }
            set
                {
                if((object.ReferenceEquals(this.DetalleFoliosCanceladosField, value) != true))
                    {
                    this.DetalleFoliosCanceladosField = value;
                    this.RaisePropertyChanged("DetalleFoliosCancelados");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public System.Nullable<int> Estatus
            {
            get
                {
                return this.EstatusField;
                }
            set
                {
                if((this.EstatusField.Equals(value) != true))
                    {
                    this.EstatusField = value;
                    this.RaisePropertyChanged("Estatus");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 4)]
        public byte[] HashAlgorithm
            {
            get
                {
                return this.HashAlgorithmField;
                }
            set
                {
                if((object.ReferenceEquals(this.HashAlgorithmField, value) != true))
                    {
                    this.HashAlgorithmField = value;
                    this.RaisePropertyChanged("HashAlgorithm");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 5)]
        public string Mensaje
            {
            get
                {
                return this.MensajeField;
                }
            set
                {
                if((object.ReferenceEquals(this.MensajeField, value) != true))
                    {
                    this.MensajeField = value;
                    this.RaisePropertyChanged("Mensaje");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 6)]
        public string MensajeError
            {
            get
                {
                return this.MensajeErrorField;
                }
            set
                {
                if((object.ReferenceEquals(this.MensajeErrorField, value) != true))
                    {
                    this.MensajeErrorField = value;
                    this.RaisePropertyChanged("MensajeError");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 7)]
        public byte[] MessageDigest
            {
            get
                {
                return this.MessageDigestField;
                }
            set
                {
                if((object.ReferenceEquals(this.MessageDigestField, value) != true))
                    {
                    this.MessageDigestField = value;
                    this.RaisePropertyChanged("MessageDigest");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 8)]
        public byte[] SellodoDigitalSAT
            {
            get
                {
                return this.SellodoDigitalSATField;
                }
            set
                {
                if((object.ReferenceEquals(this.SellodoDigitalSATField, value) != true))
                    {
                    this.SellodoDigitalSATField = value;
                    this.RaisePropertyChanged("SellodoDigitalSAT");
                    }
                }
            }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
            {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if((propertyChanged != null))
                {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [DataContractAttribute(Name = "CancelacionCFDI", Namespace = "http://PLACE/")]
    [SerializableAttribute()]
    public partial class CancelacionCFDI : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
        {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CancelacionCFDICancelado[] CanceladoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FechaField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
            {
            get
                {
                return this.extensionDataField;
                }
            set
                {
                this.extensionDataField = value;
                }
            }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public CancelacionCFDICancelado[] Cancelado
            {
            get
                {
                return this.CanceladoField;
                }
            set
                {
                if((object.ReferenceEquals(this.CanceladoField, value) != true))
                    {
                    this.CanceladoField = value;
                    this.RaisePropertyChanged("Cancelado");
                    }
                }
            }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public string Fecha
            {
            get
                {
                return this.FechaField;
                }
            set
                {
                if((object.ReferenceEquals(this.FechaField, value) != true))
                    {
                    this.FechaField = value;
                    this.RaisePropertyChanged("Fecha");
                    }
                }
            }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
            {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if((propertyChanged != null))
                {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }

    [ServiceContractAttribute(ConfigurationName = "TimbradoPreProdCFDIv33Ref.IWSCFDI33")]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IWSCFDI33
        {

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/TimbrarCFDI", ReplyAction = "http://tempuri.org/IWSCFDI33/TimbrarCFDIResponse")]
        RespuestaTFD33 TimbrarCFDI(string usuario, string password, string cadenaXML, string referencia);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/CancelarCFDI", ReplyAction = "http://tempuri.org/IWSCFDI33/CancelarCFDIResponse")]
        RespuestaCancelacion CancelarCFDI(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/CancelacionAsincrona", ReplyAction = "http://tempuri.org/IWSCFDI33/CancelacionAsincronaResponse")]
        RespuestaCancelacionAsincrona CancelacionAsincrona(string usuario, string password, string rFCEmisor, string[] listaCFDI, string clavePrivada_Base64, string passwordClavePrivada);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/EstatusCancelacionAsincrona", ReplyAction = "http://tempuri.org/IWSCFDI33/EstatusCancelacionAsincronaResponse")]
        RespuestaEstatusCancelacionAsincrona EstatusCancelacionAsincrona(string usuario, string password, string referencia);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ObtenerPDF", ReplyAction = "http://tempuri.org/IWSCFDI33/ObtenerPDFResponse")]
        RespuestaTFD33 ObtenerPDF(string usuario, string password, string uUID, string LogoBase64);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ObtenerAcuseEnvio", ReplyAction = "http://tempuri.org/IWSCFDI33/ObtenerAcuseEnvioResponse")]
        RespuestaTFD33 ObtenerAcuseEnvio(string usuario, string password, string uUID);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ObtenerAcuseCancelacion", ReplyAction = "http://tempuri.org/IWSCFDI33/ObtenerAcuseCancelacionResponse")]
        RespuestaTFD33 ObtenerAcuseCancelacion(string usuario, string password, string uUID);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/CambiarPassword", ReplyAction = "http://tempuri.org/IWSCFDI33/CambiarPasswordResponse")]
        RespuestaTFD33 CambiarPassword(string usuario, string passwordActual, string passwordNuevo);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ConsultarComplementoTimbre", ReplyAction = "http://tempuri.org/IWSCFDI33/ConsultarComplementoTimbreResponse")]
        RespuestaTFD33 ConsultarComplementoTimbre(string usuario, string password, string uUID);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ConsultarTimbrePorReferencia", ReplyAction = "http://tempuri.org/IWSCFDI33/ConsultarTimbrePorReferenciaResponse")]
        RespuestaTFD33 ConsultarTimbrePorReferencia(string usuario, string password, string referencia);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ConsultarCreditos", ReplyAction = "http://tempuri.org/IWSCFDI33/ConsultarCreditosResponse")]
        RespuestaCreditos ConsultarCreditos(string usuario, string password);

        [OperationContractAttribute(Action = "http://tempuri.org/IWSCFDI33/ConsultarComprobantes", ReplyAction = "http://tempuri.org/IWSCFDI33/ConsultarComprobantesResponse")]
        RespuestaReporte ConsultarComprobantes(string usuario, string password, System.DateTime fechaInicial, System.DateTime fechaFinal, int filaInicial);
        }
    }
