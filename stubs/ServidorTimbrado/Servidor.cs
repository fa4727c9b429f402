// Stand-in for the stamping providers' web services: the HTTP/1.1 server (TcpListener, with SslStream on
// the https port) that hands each SOAP request to the operation registered for its path and body element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;

namespace ServidorTimbrado
{
    /// <summary>
    /// Una petición SOAP recibida: ruta, SOAPAction, el sobre leído y el elemento de la operación
    /// (primer hijo de Body).
    /// </summary>
    public class Peticion
    {
        public string Ruta;
        public string Accion;
        public XmlDocument Sobre;
        public XmlElement Operacion;

        /// <summary>
        /// Texto del hijo de la operación con ese nombre local (sin distinguir mayúsculas); null si no viene.
        /// </summary>
        public string Valor(string nombre)
        {
            XmlElement e = Hijo(Operacion, nombre);
            return e == null ? null : e.InnerText;
        }

        /// <summary>
        /// Textos de los hijos del parámetro arreglo con ese nombre (p. ej. listaCFDI/string).
        /// </summary>
        public List<string> Lista(string nombre)
        {
            List<string> valores = new List<string>();
            XmlElement e = Hijo(Operacion, nombre);
            if (e != null)
                foreach (XmlNode n in e.ChildNodes)
                    if (n is XmlElement) valores.Add(n.InnerText);
            return valores;
        }

        public static XmlElement Hijo(XmlElement padre, string nombre)
        {
            if (padre == null) return null;
            foreach (XmlNode n in padre.ChildNodes)
                if (n is XmlElement && string.Equals(n.LocalName, nombre, StringComparison.OrdinalIgnoreCase))
                    return (XmlElement)n;
            return null;
        }
    }

    /// <summary>
    /// Atiende una operación y regresa el contenido de Body de la respuesta (XML).
    /// </summary>
    public delegate string Operacion(Peticion peticion);

    public class Servidor
    {
        const string SoapNs11 = "http://schemas.xmlsoap.org/soap/envelope/";
        const string SoapNs12 = "http://www.w3.org/2003/05/soap-envelope";

        // ruta (sin distinguir mayúsculas) -> nombre local del elemento de la operación -> manejador
        private readonly Dictionary<string, Dictionary<string, Operacion>> _rutas =
            new Dictionary<string, Dictionary<string, Operacion>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registra la operación de una ruta; el nombre es el del elemento que la petición lleva en Body.
        /// </summary>
        public void Registrar(string ruta, string operacion, Operacion manejador)
        {
            if (!_rutas.ContainsKey(ruta))
                _rutas[ruta] = new Dictionary<string, Operacion>();
            _rutas[ruta][operacion] = manejador;
        }

        /// <summary>
        /// Escucha en el puerto; con certificado la conexión es https.
        /// </summary>
        public void Escuchar(int puerto, X509Certificate2 certificado)
        {
            TcpListener escucha = new TcpListener(IPAddress.Any, puerto);
            escucha.Start();
            Thread hilo = new Thread(() =>
            {
                while (true)
                {
                    TcpClient cliente = escucha.AcceptTcpClient();
                    Thread atencion = new Thread(() => Atender(cliente, certificado));
                    atencion.IsBackground = true;
                    atencion.Start();
                }
            });
            hilo.IsBackground = true;
            hilo.Start();
        }

        private void Atender(TcpClient cliente, X509Certificate2 certificado)
        {
            try
            {
                using (cliente)
                {
                    Stream flujo = cliente.GetStream();
                    if (certificado != null)
                    {
                        SslStream ssl = new SslStream(flujo, false);
                        ssl.AuthenticateAsServer(certificado, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                        flujo = ssl;
                    }
                    // Atiende peticiones en la misma conexión mientras el cliente la mantenga abierta
                    while (AtenderPeticion(flujo)) { }
                    flujo.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Conexión terminada: " + ex.Message);
            }
        }

        private bool AtenderPeticion(Stream flujo)
        {
            string lineaInicial = LeerLinea(flujo);
            // A blank line before the request line ends the connection here, while HTTP/1.1 has a
            // server ignore at least one empty line received before the request line.
            if (string.IsNullOrEmpty(lineaInicial)) return false;

            Dictionary<string, string> encabezados = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string linea;
            while (!string.IsNullOrEmpty(linea = LeerLinea(flujo)))
            {
                int dosPuntos = linea.IndexOf(':');
                if (dosPuntos > 0)
                    encabezados[linea.Substring(0, dosPuntos).Trim()] = linea.Substring(dosPuntos + 1).Trim();
            }

            string[] partes = lineaInicial.Split(' ');
            string metodo = partes[0];
            string ruta = partes.Length > 1 ? partes[1] : "/";
            int interrogacion = ruta.IndexOf('?');
            if (interrogacion >= 0) ruta = ruta.Substring(0, interrogacion);

            string valor;
            if (encabezados.TryGetValue("Expect", out valor) && valor.ToLower().Contains("100-continue"))
                Escribir(flujo, "HTTP/1.1 100 Continue\r\n\r\n");

            byte[] cuerpo = LeerCuerpo(flujo, encabezados);
            // The connection is kept open unless the request says close, whatever HTTP version it
            // names; an HTTP/1.0 client that sends no keep-alive is also answered with keep-alive,
            // while HTTP/1.0 closes by default.
            bool mantener = !(encabezados.TryGetValue("Connection", out valor) && valor.ToLower().Contains("close"));

            int estado = 200;
            string tipo = "text/xml; charset=utf-8";
            string respuesta;
            string accion = null;
            if (encabezados.TryGetValue("SOAPAction", out valor)) accion = valor.Trim('"');

            if (metodo != "POST" || !_rutas.ContainsKey(ruta))
            {
                estado = 404;
                tipo = "text/plain; charset=utf-8";
                respuesta = "No existe " + ruta;
            }
            else
            {
                string soapNs = SoapNs11;
                try
                {
                    XmlDocument sobre = new XmlDocument();
                    sobre.PreserveWhitespace = true;
                    sobre.XmlResolver = null;
                    sobre.Load(new MemoryStream(cuerpo));
                    soapNs = sobre.DocumentElement.NamespaceURI;
                    if (soapNs == SoapNs12) tipo = "application/soap+xml; charset=utf-8";
                    XmlElement body = Peticion.Hijo(sobre.DocumentElement, "Body");
                    XmlElement operacion = null;
                    foreach (XmlNode n in body.ChildNodes)
                        if (n is XmlElement) { operacion = (XmlElement)n; break; }

                    Operacion manejador;
                    // The handler is chosen only by the local name of the first element under
                    // Body. The SOAPAction header is used only in the error text and handed on in
                    // Peticion, so a request whose SOAPAction disagrees with its body is not
                    // refused here.
                    if (operacion == null || !_rutas[ruta].TryGetValue(operacion.LocalName, out manejador))
                        throw new InvalidOperationException("Operación no reconocida en " + ruta + ": " + (operacion == null ? accion : operacion.LocalName));

                    Console.WriteLine("{0:HH:mm:ss} {1} {2}", DateTime.Now, ruta, operacion.LocalName);
                    string contenido = manejador(new Peticion { Ruta = ruta, Accion = accion, Sobre = sobre, Operacion = operacion });
                    respuesta = string.Format("<s:Envelope xmlns:s=\"{0}\"><s:Body>{1}</s:Body></s:Envelope>", soapNs, contenido);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Falla en {0}: {1}", ruta, ex);
                    estado = 500;
                    respuesta = Falla(soapNs, ex.Message);
                }
            }

            byte[] datos = Encoding.UTF8.GetBytes(respuesta);
            StringBuilder cabecera = new StringBuilder();
            cabecera.AppendFormat("HTTP/1.1 {0} {1}\r\n", estado, estado == 200 ? "OK" : estado == 404 ? "Not Found" : "Internal Server Error");
            cabecera.AppendFormat("Content-Type: {0}\r\n", tipo);
            cabecera.AppendFormat("Content-Length: {0}\r\n", datos.Length);
            cabecera.Append(mantener ? "Connection: keep-alive\r\n\r\n" : "Connection: close\r\n\r\n");
            Escribir(flujo, cabecera.ToString());
            flujo.Write(datos, 0, datos.Length);
            flujo.Flush();
            return mantener;
        }

        private static string Falla(string soapNs, string mensaje)
        {
            string codigo = soapNs == SoapNs12 ? "<s:Code><s:Value>s:Receiver</s:Value></s:Code><s:Reason><s:Text xml:lang=\"es-MX\">{1}</s:Text></s:Reason>"
                                               : "<faultcode>s:Server</faultcode><faultstring xml:lang=\"es-MX\">{1}</faultstring>";
            return string.Format("<s:Envelope xmlns:s=\"{0}\"><s:Body><s:Fault>" + codigo + "</s:Fault></s:Body></s:Envelope>",
                soapNs, System.Security.SecurityElement.Escape(mensaje));
        }

        private static byte[] LeerCuerpo(Stream flujo, Dictionary<string, string> encabezados)
        {
            string valor;
            MemoryStream cuerpo = new MemoryStream();
            // Content-Length is checked first, so it wins over Transfer-Encoding: chunked, while
            // HTTP/1.1 has Transfer-Encoding override it. A Content-Length that int.Parse rejects
            // throws, and Atender drops the connection with no response, while HTTP/1.1 calls for
            // a 400 before closing.
            if (encabezados.TryGetValue("Content-Length", out valor))
            {
                LeerExacto(flujo, cuerpo, int.Parse(valor));
            }
            else if (encabezados.TryGetValue("Transfer-Encoding", out valor) && valor.ToLower().Contains("chunked"))
            {
                int tamano;
                while ((tamano = Convert.ToInt32(LeerLinea(flujo).Split(';')[0].Trim(), 16)) > 0)
                {
                    LeerExacto(flujo, cuerpo, tamano);
                    LeerLinea(flujo);
                }
                while (!string.IsNullOrEmpty(LeerLinea(flujo))) { }
            }
            return cuerpo.ToArray();
        }

        private static void LeerExacto(Stream flujo, MemoryStream destino, int cantidad)
        {
            byte[] buffer = new byte[8192];
            while (cantidad > 0)
            {
                int leidos = flujo.Read(buffer, 0, Math.Min(buffer.Length, cantidad));
                if (leidos <= 0) throw new IOException("La conexión se cerró antes de terminar el cuerpo");
                destino.Write(buffer, 0, leidos);
                cantidad -= leidos;
            }
        }

        private static string LeerLinea(Stream flujo)
        {
            MemoryStream linea = new MemoryStream();
            int b;
            while ((b = flujo.ReadByte()) >= 0)
            {
                if (b == '\n') break;
                if (b != '\r') linea.WriteByte((byte)b);
            }
            if (b < 0 && linea.Length == 0) return null;
            return Encoding.ASCII.GetString(linea.ToArray());
        }

        private static void Escribir(Stream flujo, string texto)
        {
            byte[] datos = Encoding.ASCII.GetBytes(texto);
            flujo.Write(datos, 0, datos.Length);
            flujo.Flush();
        }
    }
}
