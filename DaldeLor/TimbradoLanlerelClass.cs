/*
 * Sends XML documents to remote SOAP stamping services, cancels stamped documents, queries
 * remaining stamp credits and retrieves stamped XML by UUID, choosing a test or production client
 * for each call. The constructor builds one shared binding and four clients. Every public method
 * then follows the same path: it swaps the process-wide default web proxy, base64-encodes the
 * outgoing XML, calls a client, reduces the reply to a four-slot intermediate array and converts
 * it into the caller's array. Network failures and other exceptions are turned into a three-slot
 * error array instead of being rethrown. Each call also keeps the last reply in an instance field.
 */
using System;
using System.Text;
using System.Net;
using System.ServiceModel;

namespace DaldeLor
{
    /// <summary>
    /// Its public methods never throw on service errors and always return string arrays whose
    /// length depends on the outcome: 13 slots on stamping success or failure, 3 for cancellations
    /// and exceptions, and 4 for credit queries.
    /// </summary>
    public class TimbradoLanlerelClass
    {        
        /// <summary>
        /// Credentials sent as the first two arguments of every service call; the constructors
        /// store them as given.
        /// </summary>
        private String _usuario = String.Empty;
        private String _password = String.Empty;
        /// <summary>
        /// When not null, it replaces WebRequest.DefaultWebProxy for the duration of each public
        /// call, and its presence adds a proxy hint to network error text.
        /// </summary>
        private System.Net.WebProxy _proxy = null;
        /// <summary>
        /// Minutes applied to the binding's close, send and receive timeouts; 0, the default from
        /// the three-argument constructor, keeps the timeouts of the named binding configuration.
        /// </summary>
        private int _timeOut = 0;
        /// <summary>
        /// Production client for the older stamping, retention, cancellation, credit and retrieval
        /// operations; all four clients are created together in GenerarBinding.
        /// </summary>
        private ServiceTimbrar.ServiceFacturacionClient _timbradoService = null;
        /// <summary>
        /// Reply fields such as this one are overwritten by every call of the matching operation,
        /// so one instance holds shared mutable state across calls.
        /// </summary>
        private ServiceTimbrar.RespuestaTimbrarCFDI _respuestaTimbradoCfdi = null;
        private ServiceTimbrar.RespuestaTimbrarRetenciones _respuestaTimbradoRetencion = null;
        private ServiceTimbrar.RespuestaCancelarCFDI _respuestaCancelarCfdi = null;
        private ServiceTimbrar.RespuestaRecuperaXML _respuestaRecuperarXML = null;
        
        /// <summary>
        /// Test-environment client that serves pre-3.3 CFDI stamping, payroll stamping through
        /// TimbrarCFDI2, retentions and test cancellations.
        /// </summary>
        private ServiceTimbrarTest.ServiceFacturacionClient _timbradoServiceTest = null;
        private ServiceTimbrarTest.RespuestaTimbrarCFDI _respuestaTimbradoCfdiTest = null;
        /// <summary>
        /// Reply type of TimbrarCFDI2, used only when the test XML references nomina12.xsd and not
        /// cfdv33.xsd.
        /// </summary>
        private ServiceTimbrarTest.RespuestaTimbrarCFDI2 _respuestaTimbradoCfdiTest2 = null;
        private ServiceTimbrarTest.RespuestaTimbrarRetenciones _respuestaTimbradoRetencionTest = null;
        private ServiceTimbrarTest.RespuestaCancelarCFDI _respuestaCancelarCfdiTest = null;

        /// <summary>
        /// Test client for documents that reference cfdv33.xsd; its reply carries codigo as a
        /// string instead of the number used by the older replies.
        /// </summary>
        private ServiceTimbrar33Test.WSTimbradoSOAPClient _timbradoService33Test = null;
        private ServiceTimbrar33Test.RespuestaTFD33 _respuestaTimbrado33Test = null;

        /// <summary>
        /// Production client for 3.3 stamping and for production cancellations whose version
        /// argument is exactly "3.3".
        /// </summary>
        private ServiceTimbrar33.WSTimbradoSOAPClient _timbradoService33 = null;
        private ServiceTimbrar33.RespuestaTFD33 _respuestaTimbrado33 = null;

        /// <summary>
        /// Cancellation reply from the 3.3 production client; its codigo is compared as the string
        /// "0".
        /// </summary>
        private ServiceTimbrar33.RespuestaCancelacion _respuestaCancelar33 = null;

        /// <summary>
        /// Leaves _timeOut at 0, so GenerarBinding keeps the timeouts of the configured binding.
        /// </summary>
        public TimbradoLanlerelClass(String usuario, String password, WebProxy proxy)
        { 
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            
            GenerarBinding();
        }

        /// <summary>
        /// A positive timeOut sets all three binding timeouts to that many minutes; zero or a
        /// negative value is ignored.
        /// </summary>
        public TimbradoLanlerelClass(String usuario, String password, WebProxy proxy, int timeOut)
        {
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            _timeOut = timeOut;

            GenerarBinding();
        }

        /// <summary>
        /// Must run after the fields are assigned, because it reads _timeOut; it is called only
        /// from the constructors.
        /// </summary>
        private void GenerarBinding()
        {
            // The name selects a basicHttpBinding configuration from the application's config
            // file, and the constructor fails if that entry is missing; the lines below then
            // override its size and encoding settings.
            BasicHttpBinding binding = new BasicHttpBinding("soapHttpEndpoint");

            // Buffered transfer with every size and reader quota at its maximum lets large
            // base64-encoded XML payloads and replies pass without quota faults.
            binding.MaxBufferSize = Int32.MaxValue;
            binding.MaxBufferPoolSize = Int64.MaxValue;
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = Encoding.UTF8;
            binding.TransferMode = TransferMode.Buffered;

            binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;

            // Transport security requires HTTPS endpoint addresses; an http address would be
            // rejected when the client is used.
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            // The date arithmetic below yields exactly _timeOut minutes, for example 5 gives a
            // span of 00:05:00, so it matches TimeSpan.FromMinutes.
            if (_timeOut > 0)
            {
                DateTime fechaActual = DateTime.Now;
                DateTime fechaTimeOut = fechaActual.AddMinutes(_timeOut);
                TimeSpan tiempoTimeOut = fechaTimeOut - fechaActual;

                binding.CloseTimeout = tiempoTimeOut;
                binding.SendTimeout = tiempoTimeOut;
                binding.ReceiveTimeout = tiempoTimeOut;
            }

        /*LINK DE PRODUCCION*/
        _timbradoService = new ServiceTimbrar.ServiceFacturacionClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlLanlerel"] ?? "https://cfdi.lanlerel.com/ServiceFacturacion.svc"));
            // All four clients share the same binding instance; each address is read from
            // appSettings and falls back to a fixed default when the key is absent.
            _timbradoServiceTest = new ServiceTimbrarTest.ServiceFacturacionClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlLanlerelPruebas"] ?? "https://testcfdi.lanlerel.com/ServiceFacturacion.svc"));
            _timbradoService33Test = new ServiceTimbrar33Test.WSTimbradoSOAPClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlLanlerel33Pruebas"] ?? "https://timbradosoap33.testlanlerel.com/WSTimbradoSOAP.svc"));
            _timbradoService33 = new ServiceTimbrar33.WSTimbradoSOAPClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlLanlerel33"] ?? "https://timbradosoap.solucioneslanlerel.com/WSTimbradoSOAP.svc"));
            
        }

        /// <summary>
        /// Realiza la llamada al timbre para la realización de la estampa fiscal
        /// </summary>
        /// <param name="pXmlData">Objeto StringBuilder que contiene la cadena válida en formato xml</param>
        /// <param name="esPruebas">Variable para saber si se va a timbrar en modo testing o producción</param>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, vacío si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        ///     [3] -> XML con nodo TimbreFiscal
        ///     [6] -> UUID de la factura timbrada
        /// </returns>
        public String[] TimbrarCFDI(StringBuilder pXmlData, bool esPruebas)
        {
            // DefaultWebProxy is process-wide, so while this call runs, other threads that make
            // web requests also use _proxy; both catch blocks absorb every exception, so the
            // restore at the end is reached.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            // Stays null until AnalizarRespuesta or SalidaException fills it; SalidaException
            // creates a new three-slot array when it receives null.
            String[] salida = null;

            try
            {
                // Intermediate layout shared by all branches: [0] decoded stamped XML or empty,
                // [1] UUID, [2] reply code with zero mapped to "-1", [3] server message.
                String[] resultado = new string[4];
                bool exito = false;
                // Version and payroll detection is a plain substring search of the XML text, so
                // any mention of these schema file names routes the document, even outside a
                // schemaLocation.
                bool hasNomina12 = pXmlData.ToString().Contains("nomina12.xsd");
                // Checked before hasNomina12 in both environments, so a 3.3 document that also
                // mentions nomina12.xsd goes to the 3.3 client.
                bool isV33 = pXmlData.ToString().Contains("cfdv33.xsd");

                //Codificar el xml en string base64
                StringBuilder sbXmlBase64 = new StringBuilder(Convert.ToBase64String(Encoding.UTF8.GetBytes(pXmlData.ToString())));

                // The outgoing text is the base64 of the document's UTF-8 bytes, built just above,
                // and every branch decodes the returned xml field the same way.
                if (esPruebas)
                {
                    // Routes to one of three test operations: 3.3 stamping, payroll stamping
                    // through TimbrarCFDI2, or the legacy TimbrarCFDI.
                    if (isV33)
                    {
                        //Versión 3.3 pruebas
                        _respuestaTimbrado33Test = _timbradoService33Test.TimbrarCFDI33(_usuario, _password, sbXmlBase64.ToString());
                        
                        // Starts empty so AnalizarRespuesta always receives a non-null XML slot
                        // even when the reply carries no xml field.
                        resultado[0] = string.Empty;
                        // A reply xml field that is not valid base64 makes FromBase64String throw,
                        // which the general catch turns into the error array.
                        if (!String.IsNullOrEmpty(_respuestaTimbrado33Test.xml))
                            resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbrado33Test.xml));
                        resultado[1] = _respuestaTimbrado33Test.uuid;

                        // A missing string code is treated as "0", which the next step maps to
                        // "-1"; without this, Equals on a null code would throw.
                        if (String.IsNullOrEmpty(_respuestaTimbrado33Test.codigo))
                            _respuestaTimbrado33Test.codigo = "0";

                        // Maps "0" to "-1"; any other code passes through unchanged, for example
                        // "301" stays "301" and later selects its detailed message.
                        if (_respuestaTimbrado33Test.codigo.Equals("0"))
                            resultado[2] = "-1";
                        else
                            resultado[2] = _respuestaTimbrado33Test.codigo;

                        resultado[3] = _respuestaTimbrado33Test.mensaje;

                        // The validate flag, not the code, mainly decides success;
                        // AnalizarRespuesta also accepts the code "100" as success.
                        exito = _respuestaTimbrado33Test.validate;
                    }
                    else if (hasNomina12)
                    {
                        // The trailing false is passed unchanged to the test operation, as in the
                        // legacy call below.
                        _respuestaTimbradoCfdiTest2 = _timbradoServiceTest.TimbrarCFDI2(_usuario, _password, sbXmlBase64.ToString(), false);

                        resultado[0] = string.Empty;
                        if (!String.IsNullOrEmpty(_respuestaTimbradoCfdiTest2.xml))
                            resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbradoCfdiTest2.xml));
                        resultado[1] = _respuestaTimbradoCfdiTest2.uuid;

                        if (String.IsNullOrEmpty(_respuestaTimbradoCfdiTest2.codigo))
                            _respuestaTimbradoCfdiTest2.codigo = "0";

                        if (_respuestaTimbradoCfdiTest2.codigo.Equals("0"))
                            resultado[2] = "-1";
                        else
                            resultado[2] = _respuestaTimbradoCfdiTest2.codigo;

                        resultado[3] = _respuestaTimbradoCfdiTest2.mensaje;

                        exito = _respuestaTimbradoCfdiTest2.validate;
                    }
                    else
                    {
                        // Handles test documents that reference neither the 3.3 nor the payroll
                        // schema.
                        _respuestaTimbradoCfdiTest = _timbradoServiceTest.TimbrarCFDI(_usuario, _password, sbXmlBase64.ToString(), false);

                        resultado[0] = string.Empty;
                        if (!String.IsNullOrEmpty(_respuestaTimbradoCfdiTest.xml))
                            resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbradoCfdiTest.xml));
                        resultado[1] = _respuestaTimbradoCfdiTest.uuid;

                        // The legacy reply's numeric code is compared with 0 and otherwise turned
                        // into text with ToString, for example 307 becomes "307".
                        if (_respuestaTimbradoCfdiTest.codigo.Equals(0))
                            resultado[2] = "-1";
                        else
                            resultado[2] = _respuestaTimbradoCfdiTest.codigo.ToString();

                        resultado[3] = _respuestaTimbradoCfdiTest.mensaje;

                        exito = _respuestaTimbradoCfdiTest.validate;
                    }                    
                }
                else
                {
                    // Production has only the 3.3 and legacy branches, so payroll documents
                    // without the 3.3 schema go to the legacy TimbrarCFDI operation.
                    if (isV33)
                    {
                        //Versión 3.3 producción
                        _respuestaTimbrado33 = _timbradoService33.TimbrarCFDI33(_usuario, _password, sbXmlBase64.ToString());

                        resultado[0] = string.Empty;
                        if (!String.IsNullOrEmpty(_respuestaTimbrado33.xml))
                            resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbrado33.xml));
                        resultado[1] = _respuestaTimbrado33.uuid;

                        if (String.IsNullOrEmpty(_respuestaTimbrado33.codigo))
                            _respuestaTimbrado33.codigo = "0";

                        if (_respuestaTimbrado33.codigo.Equals("0"))
                            resultado[2] = "-1";
                        else
                            resultado[2] = _respuestaTimbrado33.codigo;

                        resultado[3] = _respuestaTimbrado33.mensaje;

                        exito = _respuestaTimbrado33.validate;
                    }
                    else
                    {
                        // Same mapping as the test legacy branch, but against the production
                        // client.
                        _respuestaTimbradoCfdi = _timbradoService.TimbrarCFDI(_usuario, _password, sbXmlBase64.ToString(), false);

                        resultado[0] = string.Empty;
                        if (!String.IsNullOrEmpty(_respuestaTimbradoCfdi.xml))
                            resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbradoCfdi.xml));
                        resultado[1] = _respuestaTimbradoCfdi.uuid;

                        if (_respuestaTimbradoCfdi.codigo.Equals(0))
                            resultado[2] = "-1";
                        else
                            resultado[2] = _respuestaTimbradoCfdi.codigo.ToString();

                        resultado[3] = _respuestaTimbradoCfdi.mensaje;

                        exito = _respuestaTimbradoCfdi.validate;
                    }
                }                

                // The label "CFDI" is inserted into detailed messages, for example code 302 reads
                // "El sello del comprobante no correcponde al CFDI".
                salida = AnalizarRespuesta(resultado, exito, "CFDI");
            }
            catch (System.Net.WebException webEx)
            {
                // Both catches call overloads of the same helper; the WebException overload adds a
                // proxy hint when _proxy is set.
                salida = SalidaException(salida, webEx, "TimbrarCFDI");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "TimbrarCFDI");
            }

            // Restores the proxy captured on entry, so the global setting is unchanged after the
            // call returns.
            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }

        /// <summary>
        /// Realiza la llamada al timbre para la realización de la estampa fiscal
        /// </summary>
        /// <param name="pXmlData">Objeto StringBuilder que contiene la cadena válida en formato xml</param>
        /// <param name="esPruebas">Variable para saber si se va a timbrar en modo testing o producción</param>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, vacío si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        ///     [3] -> XML con nodo TimbreFiscal
        ///     [6] -> UUID del documento timbrado
        /// </returns>
        public String[] TimbrarDRIP(StringBuilder pXmlData, bool esPruebas)
        {
            // Same proxy swap and restore pattern as TimbrarCFDI.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            String[] salida = null;

            try
            {
                // Uses the same four-slot intermediate layout as TimbrarCFDI and ends in the same
                // 13-slot success or failure array.
                String[] resultado = new string[4];
                bool exito = false;

                //Codificar el xml en string base64
                StringBuilder sbXmlBase64 = new StringBuilder(Convert.ToBase64String(Encoding.UTF8.GetBytes(pXmlData.ToString())));

                // Retention documents have no version routing; only the environment flag chooses
                // between the test and production clients.
                if (esPruebas)
                {
                    // The retention operation takes no trailing flag, unlike the CFDI stamping
                    // calls.
                    _respuestaTimbradoRetencionTest = _timbradoServiceTest.TimbrarRetenciones(_usuario, _password, sbXmlBase64.ToString());

                    resultado[0] = string.Empty;
                    if (!String.IsNullOrEmpty(_respuestaTimbradoRetencionTest.xml))
                        resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbradoRetencionTest.xml));
                    resultado[1] = _respuestaTimbradoRetencionTest.uuid;

                    if (_respuestaTimbradoRetencionTest.codigo.Equals(0))
                        resultado[2] = "-1";
                    else
                        resultado[2] = _respuestaTimbradoRetencionTest.codigo.ToString();

                    resultado[3] = _respuestaTimbradoRetencionTest.mensaje;

                    exito = _respuestaTimbradoRetencionTest.validate;
                }
                else
                {
                    // Production retentions use the same client as legacy production CFDI
                    // stamping.
                    _respuestaTimbradoRetencion = _timbradoService.TimbrarRetenciones(_usuario, _password, sbXmlBase64.ToString());

                    resultado[0] = string.Empty;
                    if (!String.IsNullOrEmpty(_respuestaTimbradoRetencion.xml))
                        resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaTimbradoRetencion.xml));
                    resultado[1] = _respuestaTimbradoRetencion.uuid;

                    if (_respuestaTimbradoRetencion.codigo.Equals(0))
                        resultado[2] = "-1";
                    else
                        resultado[2] = _respuestaTimbradoRetencion.codigo.ToString();

                    resultado[3] = _respuestaTimbradoRetencion.mensaje;

                    exito = _respuestaTimbradoRetencion.validate;
                }

                // The label "DRIP" replaces the document type in detailed messages, for example
                // code 205 reads "El DRIP a cancelar no se encuentra registrado".
                salida = AnalizarRespuesta(resultado, exito, "DRIP");
            }
            catch (System.Net.WebException webEx)
            {
                salida = SalidaException(salida, webEx, "TimbrarDRIP");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "TimbrarDRIP");
            }

            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }

        /// <summary>
        /// Realiza la llamada a la cancelación de comprobantes
        /// </summary>
        /// <param name="rfc">RFC del emisor</param>
        /// <param name="uuid">UUID a cancelar</param>
        /// <param name="CerBase64">cadena que contiene la codificación Base64 del certificado pem</param>
        /// <param name="keyBase64">cadena que contiene la codificación Base64 del archivo Key</param>
        /// <param name="passKey">cadena con la clave de la llave key</param>
        /// <param name="esPruebas">bool, si es true timbra en el ambiente de pruebas, si es false realiza el timbrado en produccion</param>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, '0' si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        /// </returns>
        public String[] CancelarCFDI(String rfc, String uuid, string CerBase64, string keyBase64, string passKey, bool esPruebas, String version)
        {
            // Same proxy swap and restore pattern as the stamping methods.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            String[] salida = null;

            try
            {
                // Slot [0] holds the reply code as text, with zero mapped to "-1"; slot [1] holds
                // the server message.
                String[] resultado = new String[2];

                // In the test environment the version argument is never read and the older test
                // client always handles the cancellation.
                if (esPruebas)
                {
                    // The certificate, key and key password strings are passed through unchanged,
                    // and none of them is checked locally.
                    _respuestaCancelarCfdiTest = _timbradoServiceTest.CancelarCFDI(_usuario, _password, rfc, uuid, CerBase64, keyBase64, passKey);

                    if (_respuestaCancelarCfdiTest.codigo.Equals(0))
                        resultado[0] = "-1";
                    else
                        resultado[0] = _respuestaCancelarCfdiTest.codigo.ToString();

                    resultado[1] = _respuestaCancelarCfdiTest.mensaje;
                }
                else
                {
                    // Only the exact text "3.3" selects the 3.3 client; a null version throws
                    // here, and the general catch turns that into the error array.
                    if (version.Equals("3.3"))
                    {   
                        // The 3.3 reply code is a string, so "0" is compared as text and other
                        // codes pass through unchanged.
                        _respuestaCancelar33 = _timbradoService33.CancelarCFDI(_usuario, _password, rfc, uuid, CerBase64, keyBase64, passKey);

                        if (_respuestaCancelar33.codigo.Equals("0"))
                            resultado[0] = "-1";
                        else
                            resultado[0] = _respuestaCancelar33.codigo;

                        resultado[1] = _respuestaCancelar33.mensaje;
                    }
                    else
                    {
                        _respuestaCancelarCfdi = _timbradoService.CancelarCFDI(_usuario, _password, rfc, uuid, CerBase64, keyBase64, passKey);

                        if (_respuestaCancelarCfdi.codigo.Equals(0))
                            resultado[0] = "-1";
                        else
                            resultado[0] = _respuestaCancelarCfdi.codigo.ToString();

                        resultado[1] = _respuestaCancelarCfdi.mensaje;
                    }
                }

                // In the test environment a 205 reply is rewritten as 201 with a success message,
                // so it counts as a successful cancellation below.
                if (esPruebas)
                {
                    // After this rewrite, "201" is the only code that the step below treats as
                    // success.
                    if (resultado[0].Equals("205"))
                    {
                        resultado[0] = "201";
                        resultado[1] = "Comprobante cancelado exitosamente";
                    }
                }

                //Aqui se genera la respuesta de salida del método
                salida = new String[3];
                // Success is only "201": it yields "0" in slot [0]; any other code, including
                // "202" for an already cancelled document, yields the CANCELACION error code.
                if (resultado[0].Equals("201"))
                    salida[0] = "0";
                else
                    salida[0] = ConsoleUtilityLibrary.UtilityClass.ERRORES.CANCELACION.GetHashCode().ToString();

                // Slot [1] is always empty in the cancellation result; callers read the outcome
                // from slots [0] and [2].
                salida[1] = string.Empty;
                // Slot [2] is a line starting with a line break, for example
                // "\r\n<uuid>|201|Comprobante cancelado exitosamente", ready to be appended to a
                // running log.
                salida[2] = string.Format("\r\n{0}|{1}|{2}", uuid, resultado[0], resultado[1]);
            }
            catch (System.Net.WebException webEx)
            {
                // Exceptions replace the result with the three-slot TIMBRADO error array, not the
                // CANCELACION code.
                salida = SalidaException(salida, webEx, "CancelarCFDI");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "CancelarCFDI");
            }

            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }

        /// <summary>
        /// Realiza la llamada a la cancelación de comprobantes
        /// </summary>
        /// <param name="rfc">RFC del emisor</param>
        /// <param name="uuid">UUID a cancelar</param>
        /// <param name="CerBase64">cadena que contiene la codificación Base64 del certificado pem</param>
        /// <param name="keyBase64">cadena que contiene la codificación Base64 del archivo Key</param>
        /// <param name="passKey">cadena con la clave de la llave key</param>
        /// <param name="esPruebas">bool, si es true timbra en el ambiente de pruebas, si es false realiza el timbrado en produccion</param>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, '0' si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        /// </returns>
        public String[] CancelarDRIP(String rfc, String uuid, string CerBase64, string keyBase64, string passKey, bool esPruebas)
        {
            // Makes no service call; it still swaps and restores the proxy like the other public
            // methods.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            String[] salida = null;

            try
            {
                String[] resultado;

                // The result is fixed locally to code "-1" with a fixed message, so the test
                // rewrite and the success check below never match and slot [0] always carries the
                // CANCELACION error code.
                resultado = new String[2];
                resultado[0] = "-1";
                resultado[1] = "Cancelación de DRIPs en desarrollo";

                //Con la conección al proveedor de prueba devuelta 205, pero espera un mensaje 201
                if (esPruebas)
                {
                    // This rewrite expects the four-digit codes "1205" and "1201" instead of the
                    // "205" and "201" used by CancelarCFDI.
                    if (resultado[0].Equals("1205"))
                    {
                        resultado[0] = "1201";
                        resultado[1] = "Comprobante cancelado exitosamente";
                    }
                }

                //Aqui se genera la respuesta de salida del método
                salida = new String[3];
                // Only "1201" counts as success here.
                if (resultado[0].Equals("1201"))
                    salida[0] = "0";
                else
                    salida[0] = ConsoleUtilityLibrary.UtilityClass.ERRORES.CANCELACION.GetHashCode().ToString();

                // Same output layout as CancelarCFDI: empty slot [1] and a "\r\nuuid|code|message"
                // line in slot [2].
                salida[1] = string.Empty;
                salida[2] = string.Format("\r\n{0}|{1}|{2}", uuid, resultado[0], resultado[1]);
            }
            catch (System.Net.WebException webEx)
            {
                salida = SalidaException(salida, webEx, "CancelarDRIP");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "CancelarDRIP");
            }

            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }

        /// <summary>
        /// Método para consultar los creditos disponibles
        /// </summary>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, '0' si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        ///     [3] -> Regresa el número de timbres disponibles
        /// </returns>
        public String[] ConsultarCreditos()
        {
            // Same proxy swap and restore pattern; only the production client is queried, whatever
            // environment other calls use.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            // Allocated before the call so the exception handlers receive a four-slot array; they
            // overwrite slots [0] to [2] and leave slot [3] null.
            String[] salida = new String[4];

            try
            {
                // Credits are always queried against the production service.
                ServiceTimbrar.RespuestaConsultaTimbres resp = _timbradoService.ConsultaTimbres(_usuario, _password);

                // A null reply makes the method return null, and callers must handle that case as
                // well as the array shapes.
                if (resp != null)
                {
                    // Code 100 means success: the first three slots are empty and slot [3] holds
                    // the credit count as text, for example "250".
                    if (resp.codigo.Equals(100))
                    {
                        salida[0] = string.Empty;
                        salida[1] = string.Empty;
                        salida[2] = string.Empty;
                        salida[3] = resp.timbres.ToString();
                    }
                    else
                    {
                        // On any other code, slot [0] holds that code, with zero mapped to "-1",
                        // and slot [3] stays null.
                        if (resp.codigo.Equals(0))
                            salida[0] = "-1";
                        else
                            salida[0] = resp.codigo.ToString();

                        salida[1] = string.Empty;
                        salida[2] = string.Empty;
                    }
                }
                else
                    salida = null;
            }
            catch (System.Net.WebException webEx)
            {
                // Passing the preallocated array keeps its length at four in the error result.
                salida = SalidaException(salida, webEx, "ConsultarCreditos");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "ConsultarCreditos");
            }

            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }

        /// <summary>
        /// Builds the error array for network failures; it reuses resp when given and otherwise
        /// creates a three-slot array, so the length of the result follows the caller's array.
        /// </summary>
        private String[] SalidaException(String[] resp, System.Net.WebException ex, String nomMetodo)
        {
            // The hint is added only when a custom proxy was supplied, because that proxy is the
            // one in use during the failed request.
            var strProxy = String.Empty;
            if (_proxy != null)
                strProxy = ", es posible que su configuración proxy sea incorrecta";

            if (resp == null)
            {
                resp = new String[3] { "false", "", "" };
            }

            // "false" in slot [0] distinguishes an exception from a service error, whose slot [0]
            // holds a numeric code or "-1".
            resp[0] = "false";
            resp[1] = ConsoleUtilityLibrary.UtilityClass.ERRORES.TIMBRADO.GetHashCode().ToString();
            // Slot [2] puts the TIMBRADO enum name first and then the message, proxy hint, method
            // name and stack trace, each block separated by a line break.
            resp[2] = string.Format("\r\n {4 }\r\n{0}{1} -- En {2}\r\n{3}",
                                                    ex.Message,
                                                    strProxy,
                                                    nomMetodo,
                                                    ex.StackTrace,
                                                    ConsoleUtilityLibrary.UtilityClass.ERRORES.TIMBRADO.ToString());
            return resp;
        }

        /// <summary>
        /// Same as the WebException overload without the proxy hint; C# overload resolution sends
        /// WebException to the other overload and everything else here.
        /// </summary>
        private String[] SalidaException(String[] resp, Exception ex, String nomMetodo)
        {
            if (resp == null)
            {
                resp = new String[3] { "false", "", "" };
            }

            resp[0] = "false";
            resp[1] = ConsoleUtilityLibrary.UtilityClass.ERRORES.TIMBRADO.GetHashCode().ToString();
            // The enum name is argument {3} here, so the text starts with it as in the network
            // overload, which uses {4}.
            resp[2] = string.Format("\r\n{3}\r\n{0} -- En {1}\r\n{2}",
                                                    ex.Message,
                                                    nomMetodo,
                                                    ex.StackTrace,
                                                    ConsoleUtilityLibrary.UtilityClass.ERRORES.TIMBRADO.ToString());
            return resp;
        }

        /// <summary>
        /// Converts the four-slot intermediate array into the 13-slot caller array; on success
        /// slots [0] to [2] are empty, and on failure slots [3] and later stay null.
        /// </summary>
        private String[] AnalizarRespuesta(String[] respuestaTimbrado, bool operacionExitosa, String tipoDoc)
        {
            // Slots [11] and [12] are never assigned and stay null in both outcomes.
            String[] respuesta = new String[13];

            // Either the reply's validate flag or the code "100" counts as success; RecuperarXML
            // sets the flag only for code 100, so both tests agree there.
            if (operacionExitosa || respuestaTimbrado[2] == "100")
            {
                respuesta[0] = string.Empty;
                respuesta[1] = string.Empty;
                respuesta[2] = string.Empty;
                // The decoded stamped XML goes to slot [3] and the UUID to slot [6], matching the
                // positions in the public methods' return descriptions.
                respuesta[3] = respuestaTimbrado[0];
                // Slots [4], [5] and [7] to [10] receive fixed literal texts and not values taken
                // from the stamp.
                respuesta[4] = "cadena timbre";
                respuesta[5] = "version cer";
                respuesta[6] = respuestaTimbrado[1];
                respuesta[7] = "fecha cer";
                respuesta[8] = "sello cfdi";
                respuesta[9] = "numero ceritficado SAT";
                respuesta[10] = "sello SAT";
            }
            else
            {
                // On failure the code, server message and detailed message fill slots [0] to [2];
                // for example code "301" yields "301", the server message, and "El comprobante no
                // cumple con la estructura de un XML".
                respuesta[0] = respuestaTimbrado[2];
                respuesta[1] = respuestaTimbrado[3];
                // A code already mapped from zero arrives as "-1", matches no case and returns "No
                // fue posible obtener el mensaje detallado del código -1".
                respuesta[2] = ObtenerMensajeDetallado(respuestaTimbrado[2], tipoDoc);
            }

            // On success slot [0] is empty, so this never applies there; on failure it turns a
            // literal "0" code into "-1".
            if (respuesta[0].Equals("0"))
                respuesta[0] = "-1";

            return respuesta;
        }

        /// <summary>
        /// Genera una salida detallada de los posibles errores que se pueden presentar al timbrar
        /// </summary>
        /// <param name="codigo">cadena que representa el código que regreso el web service</param>
        /// <param name="tipoDoc">Descripción del tipo de documento</param>
        /// <returns>cadena con el mensaje detallado de la respuesta del web service</returns>
        private string ObtenerMensajeDetallado(string codigo, String tipoDoc)
        {
            // Null or empty codes skip the switch and return this empty string.
            string strMensaje = string.Empty;

            // Codes are compared as exact strings, so "0100" or " 100" fall to the default case.
            if (!string.IsNullOrEmpty(codigo))
            {
                try
                {
                    // tipoDoc is inserted only into the cancellation and seal messages, for
                    // example case "203" with "CFDI" reads "El CFDI a cancelar no corresponde al
                    // RFC Emisor".
                    switch (codigo)
                    {
                        // "0" and "500" share one generic message, although callers usually map a
                        // zero code to "-1" before it reaches this switch.
                        case "0":
                        case "500":
                            {
                                strMensaje = "Si el error persiste contacte a su asesor";
                                break;
                            }
                        case "100":
                            {
                                strMensaje = "El comprobante fue timbrado correctamente";
                                break;
                            }
                        case "101":
                            {
                                strMensaje = "El usuario no existe o la contraseña es incorrecta";
                                break;
                            }
                        case "103":
                            {
                                strMensaje = "El UUID no existe";
                                break;
                            }
                        case "201":
                            {
                                strMensaje = string.Format("El {0} fue cancelado exitosamente en el SAT", tipoDoc);
                                break;
                            }
                        case "202":
                            {
                                strMensaje = string.Format("El {0} ya se encuentra cancelado en el SAT", tipoDoc);
                                break;
                            }
                        case "203":
                            {
                                strMensaje = string.Format("El {0} a cancelar no corresponde al RFC Emisor", tipoDoc);
                                break;
                            }
                        case "205":
                            {
                                strMensaje = string.Format("El {0} a cancelar no se encuentra registrado", tipoDoc);
                                break;
                            }
                        case "300":
                            {
                                strMensaje = "El paquete de timbre se ah terminado";
                                break;
                            }
                        case "301":
                            {
                                strMensaje = "El comprobante no cumple con la estructura de un XML";
                                break;
                            }
                        case "302":
                            {
                                strMensaje = string.Format("El sello del comprobante no correcponde al {0}", tipoDoc);
                                break;
                            }
                        case "303":
                            {
                                strMensaje = "El XML fue sellado con un CSD o FIEL que no corresponde al RFC emisor";
                                break;
                            }
                        // Both 304 and 305 yield the revoked or expired certificate message.
                        case "304":
                        case "305":
                            {
                                strMensaje = "El XML se selló con un CSD o FIEL que se encuentra revocado en la LCO o su vigencia ah terminado";
                                break;
                            }
                        case "306":
                            {
                                strMensaje = "La llave utilizada para sellar no corresponde a un CSD válido";
                                break;
                            }
                        case "307":
                            {
                                strMensaje = "El XML enviado ya contiene un nodo TFD";
                                break;
                            }
                        case "308":
                            {
                                strMensaje = "El XML fue sellado por un certificado apócrifo, el certificado no fue por una entidad certificada por el SAT";
                                break;
                            }
                        case "401":
                            {
                                strMensaje = "XML generado con 72 horas de anticipación y/0 posterior a 64 minutos a la fecha y hora actual";
                                break;
                            }
                        case "402":
                            {
                                strMensaje = "RFC emisor no se encuentra en la LCO";
                                break;
                            }
                        case "403":
                            {
                                strMensaje = "La fecha de generación del XML es anterior al 1 de enero del 2012";
                                break;
                            }
                        case "506":
                            {
                                strMensaje = "El sello del comprobante ya fue timbrado";
                                break;
                            }
                        // Any code not listed returns a message that includes the code itself, so
                        // unknown codes stay visible to the user.
                        default:
                            {
                                strMensaje = string.Format("No fue posible obtener el mensaje detallado del código {0}", codigo);
                                break;
                            }
                    }
                }
                catch (Exception)
                {
                    // Formatting with tipoDoc is the only work in the switch; a failure there is
                    // replaced by this message naming the code.
                    strMensaje = string.Format("Error al obtener el mensaje detallado del código {0}", codigo);
                }
            }

            return strMensaje;
        }
        
        /// <summary>
        /// Recupera el XML timbrado de un comprobante a partir de su UUID
        /// </summary>
        /// <param name="UUID">String que contiene el uuid del xml timbrado(TimbreFiscal tfd:UUID)</param>
        /// <param name="tipoDoc">Descripción del tipo de documento a recuperar (RETENCION, CFDI)</param>
        /// <returns>Regresa un arreglo de cadenas con la siguiente estructura:
        ///     [0] -> Código de la respuesta, vacío si es exitoso, otro si hay error
        ///     [1] -> Mensaje de respuesta
        ///     [2] -> Mensaje detallado de la respuesta
        ///     [3] -> XML con nodo TimbreFiscal
        ///     [6] -> UUID del comprobante
        /// </returns>
        public String[] RecuperarXML(String UUID, String tipoDoc)
        {
            // Same proxy swap and restore pattern as the other public methods.
            IWebProxy webproxyOriginal = WebRequest.DefaultWebProxy;
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;

            String[] salida = null;

            try
            {
                String[] resultado = new string[4];
                bool exito = false;
               
                // Retrieval always uses the production client, whatever the environment of the
                // original stamping.
                _respuestaRecuperarXML = _timbradoService.RecuperaXML(_usuario, _password, UUID);
                
                resultado[0] = string.Empty;
                if (!String.IsNullOrEmpty(_respuestaRecuperarXML.xml))
                    resultado[0] = Encoding.UTF8.GetString(Convert.FromBase64String(_respuestaRecuperarXML.xml));
                // Slot [1] is the UUID passed in, not a value read from the reply, so the caller's
                // input is echoed back into slot [6] of the result.
                resultado[1] = UUID;

                // Same zero to "-1" mapping as the stamping methods.
                if (_respuestaRecuperarXML.codigo.Equals(0))
                    resultado[2] = "-1";
                else
                    resultado[2] = _respuestaRecuperarXML.codigo.ToString();

                resultado[3] = _respuestaRecuperarXML.mensaje;

                // Success is decided only by code 100; the reply has no validate flag in this
                // path.
                if (_respuestaRecuperarXML.codigo.Equals(100))
                    exito = true;                                

                // The uppercased label goes into the detailed messages, for example "cfdi" becomes
                // "CFDI"; a null tipoDoc throws here and yields the exception array.
                salida = AnalizarRespuesta(resultado, exito, tipoDoc.ToUpper());
            }
            catch (System.Net.WebException webEx)
            {
                salida = SalidaException(salida, webEx, "RecuperarXML");
            }
            catch (Exception ex)
            {
                salida = SalidaException(salida, ex, "RecuperarXML");
            }
            

            // Restores the proxy captured on entry before returning the 13-slot or exception
            // array.
            WebRequest.DefaultWebProxy = webproxyOriginal;
            return salida;
        }
    }
}
