// Stand-in for the Minovio stamping service (MassiveReceptionControllerImpl, production and test): StampCFDBytes
// and StampCFD check the account (its password arrives as MD5 hex) and the document's seal, add the
// TimbreFiscalDigital and keep the document by UUID; MassCancelCFDi cancels each UUID from what the store keeps.
// Replies are the payloads the clients parse, sent as base64 in the reply member.
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ServidorTimbrado
{
    public class Minovio
    {
        const string Ns = "http://impl.controllers.massive.fe.minovio.com/";

        // Códigos de error del timbrado
        const string CuentaInvalida = "300";
        const string XmlInvalido = "301";
        const string SelloInvalido = "302";
        // Código de la cancelación cuando el certificado no abre con su contraseña
        const string CertificadoInvalido = "310";

        private readonly Almacen _almacen;
        private readonly Sellos _sellos;

        public Minovio(Almacen almacen, Sellos sellos)
        {
            _almacen = almacen;
            _sellos = sellos;
        }

        /// <summary>
        /// Registra la ruta del servicio (la misma en producción y en pruebas).
        /// </summary>
        public void Registrar(Servidor servidor)
        {
            const string ruta = "/pac-massive-ws/CfdMassStamper";
            servidor.Registrar(ruta, "StampCFDBytes", p => Respuesta(p, "stampedDocument", Timbrar(p)));
            servidor.Registrar(ruta, "StampCFD", p => Respuesta(p, "stampedDocument", Timbrar(p)));
            servidor.Registrar(ruta, "MassCancelCFDi", p => Respuesta(p, "massCancelResponse", Cancelar(p)));
        }

        /// <summary>
        /// &lt;OpResponse xmlns=ns&gt;&lt;miembro xmlns=""&gt;base64 de la respuesta&lt;/miembro&gt;
        /// </summary>
        static string Respuesta(Peticion p, string miembro, string contenido)
        {
            return string.Format("<ns2:{0}Response xmlns:ns2=\"{1}\"><{2}>{3}</{2}></ns2:{0}Response>",
                p.Operacion.LocalName, Ns, miembro, Convert.ToBase64String(Encoding.UTF8.GetBytes(contenido)));
        }

        private Cuenta Cuenta(Peticion p)
        {
            return _almacen.Autenticar(p.Valor("user"), p.Valor("password"), Md5);
        }

        /// <summary>MD5 en hexadecimal (minúsculas) de los bytes UTF-8, como lo envían los clientes.</summary>
        static string Md5(string texto)
        {
            StringBuilder hex = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(texto)))
                    hex.Append(b.ToString("x2"));
            return hex.ToString();
        }

        /// <summary>
        /// El XML timbrado como texto, o StampErrors con el código, el tipo y la descripción del rechazo.
        /// </summary>
        private string Timbrar(Peticion p)
        {
            Cuenta cuenta = Cuenta(p);
            if (cuenta == null)
                return ErrorTimbrado(CuentaInvalida, "Cuenta", "Usuario o contraseña inválidos");

            Comprobante c;
            try
            {
                byte[] documento = Convert.FromBase64String(p.Valor("documentSource") ?? string.Empty);
                using (StreamReader lector = new StreamReader(new MemoryStream(documento), Encoding.UTF8, true))
                    c = _sellos.Leer(lector.ReadToEnd());
            }
            catch (Exception ex)
            {
                return ErrorTimbrado(XmlInvalido, "XML", ex.Message);
            }
            if (c.Tipo != "3.2" && c.Tipo != "3.3")
                return ErrorTimbrado(XmlInvalido, "XML", "El documento no es un CFDI");

            string motivo = _sellos.VerificarSello(c);
            if (motivo != null)
                return ErrorTimbrado(SelloInvalido, "Sello", motivo);

            Documento d = _sellos.Timbrar(c);
            if (!_almacen.Guardar(cuenta, d))
                return ErrorTimbrado(CuentaInvalida, "Cuenta", "La cuenta " + cuenta.Usuario + " no tiene timbres disponibles");
            return d.Xml;
        }

        static string ErrorTimbrado(string codigo, string tipo, string descripcion)
        {
            return string.Format("<StampErrors>\r\n  <StampError ErrorCode=\"{0}\" ErrorType=\"{1}\">\r\n    <Description>{2}</Description>\r\n  </StampError>\r\n</StampErrors>",
                codigo, SecurityElement.Escape(tipo), SecurityElement.Escape(descripcion));
        }

        /// <summary>
        /// CancelacionMasivaResponse: con code/result cuando la cuenta o el certificado (PKCS#12 con su
        /// contraseña) no son válidos; si no, un CFDi (UUID, code, result) por UUID: 201 cancelado,
        /// 202 ya cancelado, 203 de otro emisor, 205 no existe.
        /// </summary>
        private string Cancelar(Peticion p)
        {
            XmlDocument acuse = new XmlDocument();
            XmlElement raiz = acuse.CreateElement("CancelacionMasivaResponse");
            acuse.AppendChild(raiz);

            string error = null;
            if (Cuenta(p) == null)
                error = CuentaInvalida;
            else if (!Sellos.AbrePkcs12(p.Valor("certificate"), p.Valor("certPass")))
                error = CertificadoInvalido;
            if (error != null)
            {
                raiz.SetAttribute("code", error);
                raiz.SetAttribute("result", Mensaje(error));
                return acuse.OuterXml;
            }

            string rfc = p.Valor("fiscalCode");
            raiz.SetAttribute("Fecha", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            raiz.SetAttribute("RfcEmisor", rfc);
            foreach (XmlNode n in p.Operacion.ChildNodes)
            {
                if (!(n is XmlElement) || n.LocalName != "uuids") continue;
                string codigo = _almacen.Cancelar(n.InnerText, rfc);
                XmlElement cfdi = acuse.CreateElement("CFDi");
                raiz.AppendChild(cfdi);
                cfdi.SetAttribute("UUID", n.InnerText.Trim());
                cfdi.SetAttribute("code", codigo);
                cfdi.SetAttribute("result", Mensaje(codigo));
            }
            return acuse.OuterXml;
        }

        static string Mensaje(string codigo)
        {
            switch (codigo)
            {
                case "201": return "Cancelado";
                case "202": return "El CFDI ya había sido cancelado previamente";
                case "203": return "UUID no corresponde al emisor";
                case "205": return "El UUID no existe";
                case CuentaInvalida: return "Usuario o contraseña inválidos";
                default: return "El certificado no se pudo abrir con su contraseña";
            }
        }
    }
}
