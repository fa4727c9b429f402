#pragma warning disable 1591

namespace EvdaTra.TimbradoPreProdCFDIv33Ref {
    using System.Data.SqlTypes;
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RespuestaTFD33", Namespace="http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios")]
    public class RespuestaTFD33 : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodigoConfirmacionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodigoRespuestaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CreditosRestantesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MensajeErrorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MensajeErrorDetalladoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OperacionExitosaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PDFResultadoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Timbre33 TimbreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string XMLResultadoField;
        
        private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedField;
        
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
        public string CodigoConfirmacion {
            get {
                return this.CodigoConfirmacionField;
            }
            set {
                if ((object.ReferenceEquals(this.CodigoConfirmacionField, value) != true)) {
                    this.CodigoConfirmacionField = value;
                    this.RaisePropertyChanged("CodigoConfirmacion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodigoRespuesta {
            get {
                return this.CodigoRespuestaField;
            }
            set {
                if ((object.ReferenceEquals(this.CodigoRespuestaField, value) != true)) {
                    this.CodigoRespuestaField = value;
                    this.RaisePropertyChanged("CodigoRespuesta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CreditosRestantes {
            get {
                return this.CreditosRestantesField;
            }
            set {
                if ((this.CreditosRestantesField.Equals(value) != true)) {
                    this.CreditosRestantesField = value;
                    this.RaisePropertyChanged("CreditosRestantes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MensajeError {
            get {
                return this.MensajeErrorField;
            }
            set {
                if ((object.ReferenceEquals(this.MensajeErrorField, value) != true)) {
                    this.MensajeErrorField = value;
                    this.RaisePropertyChanged("MensajeError");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MensajeErrorDetallado {
            get {
                return this.MensajeErrorDetalladoField;
            }
            set {
                if ((object.ReferenceEquals(this.MensajeErrorDetalladoField, value) != true)) {
                    this.MensajeErrorDetalladoField = value;
                    this.RaisePropertyChanged("MensajeErrorDetallado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OperacionExitosa {
            get {
                return this.OperacionExitosaField;
            }
            set {
                if ((this.OperacionExitosaField.Equals(value) != true)) {
                    this.OperacionExitosaField = value;
                    this.RaisePropertyChanged("OperacionExitosa");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PDFResultado {
            get {
                return this.PDFResultadoField;
            }
            set {
                if ((object.ReferenceEquals(this.PDFResultadoField, value) != true)) {
                    this.PDFResultadoField = value;
                    this.RaisePropertyChanged("PDFResultado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Timbre33 Timbre {
            get {
                return this.TimbreField;
            }
            set {
                if ((object.ReferenceEquals(this.TimbreField, value) != true)) {
                    this.TimbreField = value;
                    this.RaisePropertyChanged("Timbre");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string XMLResultado {
            get {
                return this.XMLResultadoField;
            }
            set {
                if ((object.ReferenceEquals(this.XMLResultadoField, value) != true)) {
                    this.XMLResultadoField = value;
                    this.RaisePropertyChanged("XMLResultado");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(handler2, value)));
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(handler2, value)));
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
