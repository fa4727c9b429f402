// Stand-in for the Lanlerel stamping services: the WCF services ServiceFacturacion (production and test:
// CFDI 3.2, nómina, retenciones, cancelación, créditos y recuperación del XML) and WSTimbradoSOAP
// (production and test: CFDI 3.3 and its cancelación). The XML travels as Base64 of its UTF-8 text.
// Stamping checks the account, the credits and the document's seal, adds the TimbreFiscalDigital and
// keeps the document; cancelación, créditos and recuperación answer from what the store keeps.
using System;
using System.Text;

namespace ServidorTimbrado
{
    public class Lanlerel
    {
        const string NsTempuri = "http://tempuri.org/";
        const string NsCfdi = "http://schemas.datacontract.org/2004/07/CFDi";
        const string NsSoap = "http://schemas.datacontract.org/2004/07/WSTimbradoSOAP";

        // Códigos de respuesta (los que traduce el cliente)
        const int Exito = 100;
        const int CuentaInvalida = 101;
        const int UuidInexistente = 103;
        const int SinCreditos = 300;
        const int XmlInvalido = 301;
        const int SelloInvalido = 302;
        const int YaTimbrado = 307;

        private readonly Almacen _almacen;
        private readonly Sellos _sellos;

        public Lanlerel(Almacen almacen, Sellos sellos)
        {
            _almacen = almacen;
            _sellos = sellos;
        }

        /// <summary>
        /// Registra las rutas del proveedor: el mismo servicio en producción y en pruebas.
        /// </summary>
        public void Registrar(Servidor servidor)
        {
            foreach (string ruta in new[] { "/ServiceFacturacion.svc", "/Pruebas/ServiceFacturacion.svc" })
            {
                servidor.Registrar(ruta, "TimbrarCFDI", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "3.2"), "RespuestaTimbrarCFDI", NsCfdi)));
                servidor.Registrar(ruta, "TimbrarCFDI2", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "3.2"), "RespuestaTimbrarCFDI2", NsCfdi)));
                servidor.Registrar(ruta, "TimbrarRetenciones", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "retencion"), "RespuestaTimbrarRetenciones", NsCfdi)));
                servidor.Registrar(ruta, "CancelarCFDI", p => Wcf(p, RespuestaCancelacion(p, "RespuestaCancelarCFDI", NsCfdi)));
                servidor.Registrar(ruta, "ConsultaTimbres", p => Wcf(p, RespuestaTimbres(p)));
                servidor.Registrar(ruta, "RecuperaXML", p => Wcf(p, RespuestaRecupera(p)));
            }
            foreach (string ruta in new[] { "/WSTimbradoSOAP.svc", "/Pruebas/WSTimbradoSOAP.svc" })
            {
                servidor.Registrar(ruta, "TimbrarCFDI33", p => Wcf(p, RespuestaTimbrado(Timbrar(p, "3.3"), "RespuestaTFD33", NsSoap)));
                servidor.Registrar(ruta, "CancelarCFDI", p => Wcf(p, RespuestaCancelacion(p, "RespuestaCancelacion", NsSoap)));
            }
        }

        /// <summary>
        /// Resultado de una operación: código, mensaje y el documento (si hubo).
        /// </summary>
        class Resultado
        {
            public int Codigo;
            public string Mensaje;
            public Documento Documento;
        }

        static Resultado Error(int codigo, string mensaje)
        {
            return new Resultado { Codigo = codigo, Mensaje = mensaje };
        }

        private Cuenta Cuenta(Peticion p)
        {
            return _almacen.Autenticar(p.Valor("user"), p.Valor("password"));
        }

        /// <summary>
        /// Timbra el XML (Base64) de la petición si es del tipo que atiende la operación.
        /// </summary>
        private Resultado Timbrar(Peticion p, string tipo)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null) return Error(CuentaInvalida, "El usuario no existe o la contraseña es incorrecta");
            if (_almacen.Creditos(cuenta) <= 0) return Error(SinCreditos, "El paquete de timbres se ha terminado");

            Comprobante c;
            try
            {
                c = _sellos.Leer(Encoding.UTF8.GetString(Convert.FromBase64String(p.Valor("xml") ?? string.Empty)));
            }
            catch (Exception ex)
            {
                return Error(XmlInvalido, "El comprobante no cumple con la estructura de un XML: " + ex.Message);
            }
            if (c.Tipo != tipo)
                return Error(XmlInvalido, "Este servicio no timbra comprobantes " + c.Tipo);
            if (c.Xml.GetElementsByTagName("TimbreFiscalDigital", Sellos.NsTfd).Count > 0)
                return Error(YaTimbrado, "El XML enviado ya contiene un nodo TFD");

            string motivo = _sellos.VerificarSello(c);
            if (motivo != null) return Error(SelloInvalido, motivo);

            Documento d = _sellos.Timbrar(c);
            if (!_almacen.Guardar(cuenta, d)) return Error(SinCreditos, "El paquete de timbres se ha terminado");
            return new Resultado { Codigo = Exito, Mensaje = "El comprobante fue timbrado correctamente", Documento = d };
        }

        static string Wcf(Peticion p, Contrato resultado)
        {
            return Respuestas.Wcf(p.Operacion.LocalName, NsTempuri, resultado);
        }

        static string Base64(string xml)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
        }

        static Contrato RespuestaTimbrado(Resultado r, string contrato, string ns)
        {
            return new Contrato(contrato, ns)
                .Con("codigo", r.Codigo)
                .Con("mensaje", r.Mensaje)
                .Con("uuid", r.Documento == null ? null : r.Documento.Uuid)
                .Con("validate", r.Documento != null)
                .Con("xml", r.Documento == null ? null : Base64(r.Documento.Xml));
        }

        /// <summary>
        /// Cancela el UUID para el RFC emisor: 201 cancelado, 202 ya cancelado, 203 de otro emisor,
        /// 205 no existe; 101 cuenta inválida.
        /// </summary>
        Contrato RespuestaCancelacion(Peticion p, string contrato, string ns)
        {
            string codigo = Cuenta(p) == null ? CuentaInvalida.ToString() : _almacen.Cancelar(p.Valor("uuid"), p.Valor("rfc"));
            string mensaje;
            switch (codigo)
            {
                case "201": mensaje = "Comprobante cancelado exitosamente"; break;
                case "202": mensaje = "El comprobante ya se encuentra cancelado"; break;
                case "203": mensaje = "El comprobante a cancelar no corresponde al RFC emisor"; break;
                case "205": mensaje = "El comprobante a cancelar no se encuentra registrado"; break;
                default: mensaje = "El usuario no existe o la contraseña es incorrecta"; break;
            }
            return new Contrato(contrato, ns).Con("codigo", codigo).Con("mensaje", mensaje);
        }

        Contrato RespuestaTimbres(Peticion p)
        {
            Cuenta cuenta = Cuenta(p);
            Contrato c = new Contrato("RespuestaConsultaTimbres", NsCfdi);
            return cuenta == null ? c.Con("codigo", CuentaInvalida) : c.Con("codigo", Exito).Con("timbres", _almacen.Creditos(cuenta));
        }

        /// <summary>
        /// El XML timbrado de la cuenta con ese UUID: 100 con el XML, 103 si no existe, 101 cuenta inválida.
        /// </summary>
        Contrato RespuestaRecupera(Peticion p)
        {
            Cuenta cuenta = Cuenta(p);
            Contrato c = new Contrato("RespuestaRecuperaXML", NsCfdi);
            if (cuenta == null)
                return c.Con("codigo", CuentaInvalida).Con("mensaje", "El usuario no existe o la contraseña es incorrecta");
            Documento d = _almacen.PorUuid(p.Valor("uuid"));
            if (d == null || d.Usuario != cuenta.Usuario)
                return c.Con("codigo", UuidInexistente).Con("mensaje", "El UUID no existe");
            return c.Con("codigo", Exito).Con("mensaje", string.Empty).Con("xml", Base64(d.Xml));
        }
    }
}
