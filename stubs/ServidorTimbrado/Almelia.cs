// Stand-in for the Almelia stamping services: the WCF services WSTFD (production and preprod), WSCFDI33
// (production and test) and WSRetencion, and the ASMX service WS-TFD. Stamping checks the account, the
// reference and the document's seal, adds the TimbreFiscalDigital and keeps the document; the other
// operations answer from what the store keeps.
using System;
using System.Collections.Generic;
using System.Xml;

namespace ServidorTimbrado
{
    public class Almelia
    {
        const string NsTempuri = "http://tempuri.org/";
        const string NsTfd = "http://schemas.datacontract.org/2004/07/TES.TFD.Negocios";
        const string NsTfd33 = "http://schemas.datacontract.org/2004/07/TES.TFD.V33.Negocios";
        const string NsCancelacion33 = "http://schemas.rennoren.com/CFDIService/";
        const string NsRetencion = "http://schemas.datacontract.org/2004/07/TES.TFD.Retenciones.Negocios";
        const string NsAsmx = "https://www.almelia.mx/WS-TFD";

        // Códigos de respuesta
        const string Exito = "800";
        const string ReferenciaRepetida = "801";
        const string CuentaInvalida = "802";
        const string SinCreditos = "803";
        const string SelloInvalido = "804";
        const string XmlInvalido = "805";
        const string NoEncontrado = "806";

        private readonly Almacen _almacen;
        private readonly Sellos _sellos;

        public Almelia(Almacen almacen, Sellos sellos)
        {
            _almacen = almacen;
            _sellos = sellos;
        }

        /// <summary>
        /// Registra las rutas del proveedor (las mismas que las de sus direcciones reales).
        /// </summary>
        public void Registrar(Servidor servidor)
        {
            // WSTFD: CFDI 3.2
            foreach (string ruta in new[] { "/WSTFD.svc", "/WSTimbradoPREPROD/WSTFD.svc" })
            {
                servidor.Registrar(ruta, "TimbrarCFDI", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "3.2"), "RespuestaTFD", NsTfd, "Timbre")));
                servidor.Registrar(ruta, "ConsultarTimbrePorReferencia", p => Wcf(p, RespuestaTimbrado(PorReferencia(p, "3.2"), "RespuestaTFD", NsTfd, "Timbre")));
                servidor.Registrar(ruta, "ObtenerAcuseEnvio", p => Wcf(p, RespuestaTimbrado(Acuse(p), "RespuestaTFD", NsTfd, "Timbre")));
                servidor.Registrar(ruta, "CancelarCFDI", p => Wcf(p, RespuestaCancelacion(p, p.Lista("listaCFDI"), "RespuestaCancelacion", NsTfd, NsTfd, false)));
                servidor.Registrar(ruta, "ConsultarCreditos", p => Wcf(p, RespuestaCreditos(p, NsTfd)));
                servidor.Registrar(ruta, "ValidarRFCNomina", p => Wcf(p, ValidarRfc(p)));
            }
            // WSCFDI33: CFDI 3.3
            foreach (string ruta in new[] { "/WSTimbrado33/WSCFDI33.svc", "/WSTimbrado33Test/WSCFDI33.svc" })
            {
                servidor.Registrar(ruta, "TimbrarCFDI", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "3.3"), "RespuestaTFD33", NsTfd33, "Timbre33")));
                servidor.Registrar(ruta, "ConsultarTimbrePorReferencia", p => Wcf(p, RespuestaTimbrado(PorReferencia(p, "3.3"), "RespuestaTFD33", NsTfd33, "Timbre33")));
                servidor.Registrar(ruta, "CancelarCFDI", p => Wcf(p, RespuestaCancelacion(p, p.Lista("listaCFDI"), "RespuestaCancelacion", NsCancelacion33, NsTfd33, false)));
            }
            // WSRetencion
            servidor.Registrar("/WSRetencion.svc", "TimbrarRetencion", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "retencion"), "RespuestaRetencion", NsRetencion, "Timbre")));
            servidor.Registrar("/WSRetencion.svc", "CancelarUnaRetencion", p => Wcf(p, RespuestaCancelacion(p, new List<string> { p.Valor("uuid") }, "RespuestaCancelacion", NsRetencion, NsRetencion, true)));
            servidor.Registrar("/WSRetencion.svc", "CancelarRetenciones", p => Wcf(p, RespuestaCancelacion(p, p.Lista("listaCFDI"), "RespuestaCancelacion", NsRetencion, NsRetencion, true)));
            // WS-TFD (ASMX)
            const string asmx = "/WS-TFD/WS-TFD.asmx";
            servidor.Registrar(asmx, "TimbrarCFD", p => Asmx(p, ArregloTimbrado(Timbrar(p, "3.2", "3.3"))));
            servidor.Registrar(asmx, "TimbrarCFDPrueba", p => Asmx(p, ArregloTimbrado(Timbrar(p, "3.2", "3.3"))));
            servidor.Registrar(asmx, "CancelarCFDI", p => Asmx(p, ArregloCancelacion(p)));
            servidor.Registrar(asmx, "ConsultarCreditos", p => Asmx(p, ArregloCreditos(p)));
            servidor.Registrar(asmx, "ConsultarTimbrePorReferencia", p => Asmx(p, ArregloReferencia(p)));
            servidor.Registrar(asmx, "ObtenerAcuseEnvio", p => Asmx(p, ArregloAcuse(p)));
        }

        #region Resultado común
        /// <summary>
        /// Resultado de una operación sobre un documento: código, mensajes y el documento (si hubo).
        /// </summary>
        class Resultado
        {
            public string Codigo = Exito;
            public string Mensaje = string.Empty;
            public string Detalle = string.Empty;
            public Documento Documento;
            /// <summary>XML que regresa la operación (el comprobante timbrado o el acuse).</summary>
            public string Xml;

            public static Resultado Error(string codigo, string mensaje, string detalle)
            {
                return new Resultado { Codigo = codigo, Mensaje = mensaje, Detalle = detalle };
            }
        }

        private Cuenta Cuenta(Peticion p)
        {
            return _almacen.Autenticar(p.Valor("usuario"), p.Valor("password"));
        }

        static Resultado ErrorCuenta()
        {
            return Resultado.Error(CuentaInvalida, "Usuario o contraseña inválidos", "El usuario o la contraseña de la cuenta de timbrado no son válidos");
        }

        /// <summary>
        /// Timbra el XML de la petición (cadenaXML o cadena) si su tipo es uno de los aceptados por el
        /// servicio. TimbrarCFDPrueba timbra sin guardar ni descontar créditos.
        /// </summary>
        private Resultado Timbrar(Peticion p, params string[] tipos)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null) return ErrorCuenta();

            string referencia = p.Valor("referencia");
            bool prueba = p.Operacion.LocalName == "TimbrarCFDPrueba";
            if (!prueba && string.IsNullOrEmpty(referencia))
                return Resultado.Error(XmlInvalido, "Falta la referencia", "La referencia es obligatoria");
            if (!prueba && _almacen.PorReferencia(cuenta.Usuario, referencia) != null)
                return Resultado.Error(ReferenciaRepetida, "La referencia no es única", "La referencia no es única: " + referencia);
            if (!prueba && _almacen.Creditos(cuenta) <= 0)
                return Resultado.Error(SinCreditos, "La cuenta no tiene créditos", "La cuenta " + cuenta.Usuario + " no tiene timbres disponibles");

            Comprobante c;
            try
            {
                c = _sellos.Leer(p.Valor("cadenaXML") ?? p.Valor("cadena") ?? string.Empty);
            }
            catch (Exception ex)
            {
                return Resultado.Error(XmlInvalido, "El XML no es válido", ex.Message);
            }
            if (Array.IndexOf(tipos, c.Tipo) < 0)
                return Resultado.Error(XmlInvalido, "El comprobante no corresponde al servicio", "Este servicio no timbra comprobantes " + c.Tipo);

            string motivo = _sellos.VerificarSello(c);
            if (motivo != null)
                return Resultado.Error(SelloInvalido, "Sello del comprobante inválido", motivo);

            Documento d = _sellos.Timbrar(c);
            d.Referencia = referencia;
            if (!prueba && !_almacen.Guardar(cuenta, d))
                return Resultado.Error(SinCreditos, "La cuenta no tiene créditos", "La cuenta " + cuenta.Usuario + " no tiene timbres disponibles");
            return new Resultado { Documento = d, Xml = d.Xml };
        }

        /// <summary>
        /// El documento de la cuenta con esa referencia, si es de uno de los tipos del servicio.
        /// </summary>
        private Resultado PorReferencia(Peticion p, params string[] tipos)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null) return ErrorCuenta();
            string referencia = p.Valor("referencia");
            Documento d = _almacen.PorReferencia(cuenta.Usuario, referencia);
            string rfc = p.Valor("RFCEmisor");
            if (d == null || Array.IndexOf(tipos, d.Tipo) < 0 || (rfc != null && !string.Equals(rfc, d.Emisor, StringComparison.OrdinalIgnoreCase)))
                return Resultado.Error(NoEncontrado, "No se encontró el comprobante", "No existe un comprobante timbrado con la referencia " + referencia);
            return new Resultado { Documento = d, Xml = d.Xml };
        }

        /// <summary>
        /// Acuse de envío del documento de la cuenta con ese UUID.
        /// </summary>
        private Resultado Acuse(Peticion p)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null) return ErrorCuenta();
            string uuid = p.Valor("uUID");
            Documento d = _almacen.PorUuid(uuid);
            string rfc = p.Valor("RFCEmisor");
            if (d == null || d.Usuario != cuenta.Usuario || (rfc != null && !string.Equals(rfc, d.Emisor, StringComparison.OrdinalIgnoreCase)))
                return Resultado.Error(NoEncontrado, "No se encontró el comprobante", "No existe un comprobante timbrado con el UUID " + uuid);

            XmlDocument acuse = new XmlDocument();
            XmlElement raiz = acuse.CreateElement("AcuseEnvio");
            acuse.AppendChild(raiz);
            raiz.SetAttribute("UUID", d.Uuid);
            raiz.SetAttribute("RfcEmisor", d.Emisor);
            raiz.SetAttribute("RfcReceptor", d.Receptor);
            raiz.SetAttribute("Total", d.Total);
            raiz.SetAttribute("FechaTimbrado", d.FechaTimbrado);
            raiz.SetAttribute("NoCertificadoSAT", d.NoCertificadoSAT);
            raiz.SetAttribute("Fecha", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            raiz.SetAttribute("Estado", d.Cancelado ? "Cancelado" : "Vigente");
            return new Resultado { Documento = d, Xml = acuse.OuterXml };
        }

        /// <summary>
        /// Cancela cada UUID para el RFC emisor con el PFX (Base64) y su contraseña. Regresa un
        /// resultado por UUID: UUID, código (201 cancelado, 202 ya cancelado, 203 de otro emisor, 205 no
        /// existe, 300 cuenta inválida, 301 PFX que no abre con la contraseña) y mensaje. En retenciones
        /// los códigos llevan un 1 al frente (1201...).
        /// </summary>
        private List<string[]> Cancelar(Peticion p, List<string> uuids)
        {
            string codigoComun = null;
            if (Cuenta(p) == null)
                codigoComun = "300";
            else if (!Sellos.AbrePkcs12(p.Valor("clavePrivada_Base64") ?? p.Valor("certificadoPKCS12_Base64"),
                                        p.Valor("passwordClavePrivada") ?? p.Valor("passwordPKCS12")))
                codigoComun = "301";

            string rfc = p.Valor("rFCEmisor");
            List<string[]> resultados = new List<string[]>();
            foreach (string uuid in uuids)
            {
                string codigo = codigoComun ?? _almacen.Cancelar(uuid, rfc);
                resultados.Add(new[] { uuid, codigo, MensajeCancelacion(codigo) });
            }
            return resultados;
        }

        static string MensajeCancelacion(string codigo)
        {
            switch (codigo)
            {
                case "201": return "El folio se ha cancelado con éxito.";
                case "202": return "El CFDI ya había sido cancelado previamente.";
                case "203": return "UUID no corresponde al emisor.";
                case "205": return "El UUID no existe o no ha sido procesado por el SAT.";
                case "300": return "Usuario o contraseña inválidos.";
                default: return "El certificado PKCS12 no se pudo abrir con la contraseña.";
            }
        }
        #endregion

        #region Respuestas WCF
        static string Wcf(Peticion p, Contrato resultado)
        {
            return Respuestas.Wcf(p.Operacion.LocalName, NsTempuri, resultado);
        }

        static Contrato RespuestaTimbrado(Resultado r, string contrato, string ns, string contratoTimbre)
        {
            Contrato c = new Contrato(contrato, ns)
                .Con("CodigoRespuesta", r.Codigo)
                .Con("MensajeError", r.Mensaje)
                .Con("MensajeErrorDetallado", r.Detalle)
                .Con("OperacionExitosa", r.Codigo == Exito);
            if (r.Documento != null)
            {
                c.Con("XMLResultado", r.Xml);
                c.Con("Timbre", new Contrato(contratoTimbre, ns)
                    .Con("NumeroCertificadoSAT", r.Documento.NoCertificadoSAT)
                    .Con("SelloCFD", r.Documento.SelloCFD)
                    .Con("SelloSAT", r.Documento.SelloSAT)
                    .Con("UUID", r.Documento.Uuid));
            }
            return c;
        }

        Contrato RespuestaCancelacion(Peticion p, List<string> uuids, string contrato, string ns, string nsDetalle, bool retencion)
        {
            List<Contrato> detalles = new List<Contrato>();
            foreach (string[] r in Cancelar(p, uuids))
                detalles.Add(new Contrato("DetalleCancelacion", nsDetalle)
                    .Con("CodigoResultado", retencion ? "1" + r[1] : r[1])
                    .Con("MensajeResultado", r[2])
                    .Con("UUID", r[0]));
            return new Contrato(contrato, ns).Con("DetallesCancelacion", detalles.ToArray());
        }

        Contrato RespuestaCreditos(Peticion p, string ns)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null)
                return new Contrato("RespuestaCreditos", ns).Con("OperacionExitosa", false).Con("MensajeError", "Usuario o contraseña inválidos");
            return new Contrato("RespuestaCreditos", ns)
                .Con("OperacionExitosa", true)
                .Con("MensajeError", string.Empty)
                .Con("Paquetes", new[] { new Contrato("DetallesPaqueteCreditos", ns).Con("TimbresRestantes", _almacen.Creditos(cuenta)) });
        }

        /// <summary>
        /// Un RFC se localiza cuando es emisor o receptor de algún comprobante guardado; la configuración
        /// (rfcCancelados) dice cuáles están cancelados.
        /// </summary>
        Contrato ValidarRfc(Peticion p)
        {
            if (Cuenta(p) == null)
                throw new UnauthorizedAccessException("Usuario o contraseña inválidos");
            string rfc = (p.Valor("rfc") ?? string.Empty).Trim().ToUpper();
            return new Contrato("RespuestaValidacionRFCNomina", NsTfd)
                .Con("RFC", rfc)
                .Con("RFCLocalizado", _almacen.ConoceRfc(rfc))
                .Con("Cancelado", Array.IndexOf(Program.RfcCancelados, rfc) >= 0);
        }
        #endregion

        #region Respuestas ASMX (string[])
        static string Asmx(Peticion p, string[] valores)
        {
            return Respuestas.Arreglo(p.Operacion.LocalName, NsAsmx, valores);
        }

        static string[] Error(Resultado r)
        {
            return new[] { r.Codigo, r.Mensaje, r.Detalle };
        }

        /// <summary>Éxito: [0..2] vacíos, [3] XML timbrado.</summary>
        static string[] ArregloTimbrado(Resultado r)
        {
            return r.Documento == null ? Error(r) : new[] { "", "", "", r.Xml };
        }

        /// <summary>
        /// Éxito: [0] vacío y al final el acuse con un nodo Folios (UUID, EstatusUUID) por folio; error:
        /// [0] "código|mensaje".
        /// </summary>
        string[] ArregloCancelacion(Peticion p)
        {
            if (Cuenta(p) == null)
                return new[] { CuentaInvalida + "|Usuario o contraseña inválidos" };
            List<string[]> resultados = Cancelar(p, p.Lista("listaCFDI"));
            XmlDocument acuse = new XmlDocument();
            XmlElement raiz = acuse.CreateElement("Acuse");
            acuse.AppendChild(raiz);
            raiz.SetAttribute("Fecha", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            raiz.SetAttribute("RfcEmisor", p.Valor("RFCEmisor"));
            foreach (string[] r in resultados)
            {
                XmlElement folios = acuse.CreateElement("Folios");
                raiz.AppendChild(folios);
                folios.AppendChild(acuse.CreateElement("UUID")).InnerText = r[0];
                folios.AppendChild(acuse.CreateElement("EstatusUUID")).InnerText = r[1];
            }
            return new[] { "", acuse.OuterXml };
        }

        /// <summary>Éxito: [0..2] vacíos, [3] créditos restantes.</summary>
        string[] ArregloCreditos(Peticion p)
        {
            Cuenta cuenta = Cuenta(p);
            return cuenta == null ? Error(ErrorCuenta()) : new[] { "", "", "", _almacen.Creditos(cuenta).ToString() };
        }

        /// <summary>
        /// Éxito: [3] versión del timbre, [4] UUID, [5] fecha de timbrado, [6] sello, [7] número de
        /// certificado SAT, [8] sello SAT, [9] XML.
        /// </summary>
        string[] ArregloReferencia(Peticion p)
        {
            Resultado r = PorReferencia(p, "3.2", "3.3");
            if (r.Documento == null) return Error(r);
            Documento d = r.Documento;
            return new[] { "", "", "", d.VersionTimbre, d.Uuid, d.FechaTimbrado, d.SelloCFD, d.NoCertificadoSAT, d.SelloSAT, d.Xml };
        }

        /// <summary>Éxito: [0..2] vacíos, [3] acuse.</summary>
        string[] ArregloAcuse(Peticion p)
        {
            Resultado r = Acuse(p);
            return r.Documento == null ? Error(r) : new[] { "", "", "", r.Xml };
        }
        #endregion
    }
}
