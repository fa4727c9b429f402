// Stand-in for the stamping providers' web services: the sealing code shared by every provider — checks
// a document's seal (cadena original from the project's XSLT sheets, RSA over it with the certificate the
// document carries) and adds the TimbreFiscalDigital signed with the stand-in's own test key.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace ServidorTimbrado
{
    /// <summary>
    /// Lo que se sabe de un comprobante recibido.
    /// </summary>
    public class Comprobante
    {
        public XmlDocument Xml;
        /// <summary>"3.3", "3.2" o "retencion"</summary>
        public string Tipo;
        public string Emisor;
        public string Receptor;
        public string Total;
    }

    public class Sellos
    {
        public const string NsCfdi = "http://www.sat.gob.mx/cfd/3";
        public const string NsRetenciones = "http://www.sat.gob.mx/esquemas/retencionpago/1";
        public const string NsTfd = "http://www.sat.gob.mx/TimbreFiscalDigital";
        const string NsXsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly string _rutaXslt;
        private readonly X509Certificate2 _certificadoSat;
        private readonly string _rfcProveedor;

        /// <summary>Número de certificado del sello del timbre (20 dígitos, del número de serie).</summary>
        public readonly string NoCertificadoSat;

        public Sellos(string rutaXslt, X509Certificate2 certificadoSat, string rfcProveedor)
        {
            _rutaXslt = rutaXslt;
            _certificadoSat = certificadoSat;
            _rfcProveedor = rfcProveedor;
            NoCertificadoSat = NumeroCertificado(certificadoSat);
        }

        /// <summary>
        /// Lee el XML y reconoce CFDI 3.3, CFDI 3.2 o retenciones; lanza FormatException si no es ninguno.
        /// </summary>
        public Comprobante Leer(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement raiz = doc.DocumentElement;
            Comprobante c = new Comprobante { Xml = doc };
            if (raiz.LocalName == "Comprobante" && raiz.NamespaceURI == NsCfdi)
            {
                c.Tipo = raiz.GetAttribute("Version") == "3.3" ? "3.3" : raiz.GetAttribute("version") == "3.2" ? "3.2" : null;
                bool v33 = c.Tipo == "3.3";
                c.Emisor = Atributo(raiz, "Emisor", v33 ? "Rfc" : "rfc");
                c.Receptor = Atributo(raiz, "Receptor", v33 ? "Rfc" : "rfc");
                c.Total = raiz.GetAttribute(v33 ? "Total" : "total");
            }
            else if (raiz.LocalName == "Retenciones" && raiz.NamespaceURI == NsRetenciones)
            {
                c.Tipo = "retencion";
                c.Emisor = Atributo(raiz, "Emisor", "RFCEmisor");
                XmlElement receptor = Hijo(raiz, "Receptor");
                c.Receptor = receptor == null ? string.Empty : Atributo(receptor, "Nacional", "RFCRecep");
                c.Total = Atributo(raiz, "Totales", "montoTotOperacion");
            }
            if (c.Tipo == null)
                throw new FormatException("El XML no es un CFDI 3.2, 3.3 ni una retención");
            return c;
        }

        /// <summary>
        /// Verifica el sello del comprobante contra el certificado que trae; regresa el motivo del rechazo o
        /// null si el sello es válido.
        /// </summary>
        public string VerificarSello(Comprobante c)
        {
            XmlElement raiz = c.Xml.DocumentElement;
            string sello, certificado, xslt;
            if (c.Tipo == "3.3") { sello = raiz.GetAttribute("Sello"); certificado = raiz.GetAttribute("Certificado"); xslt = "cadenaoriginal_3_3"; }
            else if (c.Tipo == "3.2") { sello = raiz.GetAttribute("sello"); certificado = raiz.GetAttribute("certificado"); xslt = "cadenaoriginal_3_2"; }
            else { sello = raiz.GetAttribute("Sello"); certificado = raiz.GetAttribute("Cert"); xslt = "retenciones"; }

            if (string.IsNullOrEmpty(sello) || string.IsNullOrEmpty(certificado))
                return "El comprobante no trae sello o certificado";
            try
            {
                X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(certificado));
                RSA rsa = (RSA)cert.PublicKey.Key;
                byte[] cadena = Encoding.UTF8.GetBytes(CadenaOriginal(c.Xml, xslt));
                HashAlgorithmName algoritmo = c.Tipo == "3.3" ? HashAlgorithmName.SHA256 : HashAlgorithmName.SHA1;
                if (!rsa.VerifyData(cadena, Convert.FromBase64String(sello), algoritmo, RSASignaturePadding.Pkcs1))
                    return "El sello del comprobante no corresponde a su cadena original y certificado";
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
            {
                return "El certificado o el sello del comprobante no son válidos: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// true si el PKCS#12 (Base64) abre con su contraseña y trae la llave privada, como lo pide cancelar.
        /// </summary>
        public static bool AbrePkcs12(string pkcs12Base64, string password)
        {
            try
            {
                return new X509Certificate2(Convert.FromBase64String(pkcs12Base64 ?? string.Empty), password).HasPrivateKey;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Agrega al Complemento del comprobante (lo crea si falta) un TimbreFiscalDigital nuevo: 1.1 para
        /// CFDI 3.3, 1.0 para CFDI 3.2 y retenciones. Regresa el documento a guardar con los datos del timbre.
        /// </summary>
        public Documento Timbrar(Comprobante c)
        {
            XmlDocument doc = c.Xml;
            XmlElement raiz = doc.DocumentElement;
            bool v11 = c.Tipo == "3.3";
            Documento d = new Documento
            {
                Uuid = Guid.NewGuid().ToString().ToUpper(),
                Tipo = c.Tipo,
                Emisor = c.Emisor,
                Receptor = c.Receptor,
                Total = c.Total,
                FechaTimbrado = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                VersionTimbre = v11 ? "1.1" : "1.0",
                SelloCFD = raiz.GetAttribute(c.Tipo == "3.2" ? "sello" : "Sello"),
                NoCertificadoSAT = NoCertificadoSat
            };

            XmlElement tfd = doc.CreateElement("tfd", "TimbreFiscalDigital", NsTfd);
            tfd.SetAttribute("xmlns:xsi", NsXsi);
            XmlAttribute ubicacion = doc.CreateAttribute("xsi", "schemaLocation", NsXsi);
            ubicacion.Value = NsTfd + (v11
                ? " http://www.sat.gob.mx/sitio_internet/cfd/TimbreFiscalDigital/TimbreFiscalDigitalv11.xsd"
                : " http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd");
            tfd.SetAttributeNode(ubicacion);
            if (v11)
            {
                tfd.SetAttribute("Version", d.VersionTimbre);
                tfd.SetAttribute("UUID", d.Uuid);
                tfd.SetAttribute("FechaTimbrado", d.FechaTimbrado);
                tfd.SetAttribute("RfcProvCertif", _rfcProveedor);
                tfd.SetAttribute("SelloCFD", d.SelloCFD);
                tfd.SetAttribute("NoCertificadoSAT", d.NoCertificadoSAT);
            }
            else
            {
                tfd.SetAttribute("version", d.VersionTimbre);
                tfd.SetAttribute("UUID", d.Uuid);
                tfd.SetAttribute("FechaTimbrado", d.FechaTimbrado);
                tfd.SetAttribute("selloCFD", d.SelloCFD);
                tfd.SetAttribute("noCertificadoSAT", d.NoCertificadoSAT);
            }

            // SelloSAT: firma con la llave de pruebas sobre la cadena original del timbre
            XmlDocument soloTimbre = new XmlDocument();
            soloTimbre.AppendChild(soloTimbre.ImportNode(tfd, true));
            byte[] cadena = Encoding.UTF8.GetBytes(CadenaOriginal(soloTimbre, v11 ? "cadenaoriginal_TFD_1_1" : "cadenaoriginal_TFD_1_0"));
            RSA llave = _certificadoSat.GetRSAPrivateKey();
            d.SelloSAT = Convert.ToBase64String(llave.SignData(cadena, v11 ? HashAlgorithmName.SHA256 : HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            tfd.SetAttribute(v11 ? "SelloSAT" : "selloSAT", d.SelloSAT);

            XmlElement complemento = Hijo(raiz, "Complemento");
            if (complemento == null)
            {
                complemento = doc.CreateElement(raiz.Prefix, "Complemento", raiz.NamespaceURI);
                XmlElement addenda = Hijo(raiz, "Addenda");
                if (addenda != null) raiz.InsertBefore(complemento, addenda);
                else raiz.AppendChild(complemento);
            }
            complemento.AppendChild(tfd);

            d.Xml = doc.OuterXml;
            return d;
        }

        /// <summary>
        /// Cadena original del documento con la hoja indicada (se prefiere la variante _local, que no
        /// necesita red). La hoja se busca por nombre en la carpeta configurada y sus subcarpetas.
        /// </summary>
        public string CadenaOriginal(XmlDocument doc, string hoja)
        {
            string ruta = BuscarHoja(hoja + "_local.xslt") ?? BuscarHoja(hoja + ".xslt");
            if (ruta == null)
                throw new FileNotFoundException("No se encontró la hoja " + hoja + ".xslt en " + _rutaXslt);
            XslCompiledTransform transformador = new XslCompiledTransform();
            transformador.Load(ruta, XsltSettings.Default, new XmlUrlResolver());
            StringWriter salida = new StringWriter();
            transformador.Transform(new XPathDocument(new XmlNodeReader(doc)), null, salida);
            return salida.ToString().Trim();
        }

        private string BuscarHoja(string nombre)
        {
            if (!Directory.Exists(_rutaXslt)) return null;
            string[] encontradas = Directory.GetFiles(_rutaXslt, nombre, SearchOption.AllDirectories);
            return encontradas.Length > 0 ? encontradas[0] : null;
        }

        /// <summary>
        /// El número de certificado de 20 dígitos: el número de serie trae sus dígitos como caracteres ASCII.
        /// </summary>
        public static string NumeroCertificado(X509Certificate2 certificado)
        {
            string serie = certificado.SerialNumber;
            StringBuilder numero = new StringBuilder();
            for (int i = 0; i + 1 < serie.Length; i += 2)
                numero.Append((char)Convert.ToByte(serie.Substring(i, 2), 16));
            return numero.ToString();
        }

        private static XmlElement Hijo(XmlElement padre, string nombre)
        {
            foreach (XmlNode n in padre.ChildNodes)
                if (n is XmlElement && n.LocalName == nombre) return (XmlElement)n;
            return null;
        }

        private static string Atributo(XmlElement padre, string hijo, string atributo)
        {
            XmlElement e = Hijo(padre, hijo);
            return e == null ? string.Empty : e.GetAttribute(atributo);
        }
    }
}
