using System;

namespace TelveRex
{
    /// <summary>
    /// Thin wrapper over the WS_TFD service client. Every public call sends the stored user and
    /// password. The service's string array is returned as is, except in CancelarCfdis, which
    /// reshapes it. What an exception returns depends on which constructor was used; see
    /// SalidaException.
    /// </summary>
    public class TimbradoClass
    {
        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        private System.Net.WebProxy _proxy = null;
        private bool _conSalida = true;

        private TelveRex.TimbradoCFDIRef.WS_TFD timbradoService = null;

        /// <summary>
        /// Constructor listo para utilizar con las siguientes variables:
        /// </summary>
        /// <param name="pathApp">Valor de Project.Root.Path</param>
        /// <param name="usuario">Usuario correspondiente para el webservice de timbrado</param>
        /// <param name="password">Contraseña correspondiente para el webservice de timbrado</param>
        /// <param name="proxy">Informacion del proxy de red</param>
        public TimbradoClass(string pathApp, string usuario, string password, System.Net.WebProxy proxy)
        {
            // This constructor leaves _conSalida true. Exceptions are then written to the log
            // under pathApp, and the public method returns null instead of an array.
            _pathApp = pathApp;
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
        }

        /// <summary>
        /// Constructor listo para utilizar con las siguientes variables:
        /// </summary>
        /// <param name="usuario">Usuario correspondiente para el webservice de timbrado</param>
        /// <param name="password">Contraseña correspondiente para el webservice de timbrado</param>
        /// <param name="proxy">Informacion del proxy de red</param>
        public TimbradoClass(string usuario, string password, System.Net.WebProxy proxy)
        {
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            // With no path there is nowhere to log, so exceptions come back inside the returned
            // array instead. _pathApp stays empty in this mode.
            _conSalida = false;
        }

        /// <summary>
        /// Metodo para Cambiar la Contraseña del usuario que consume el timbrado
        /// </summary>
        /// <param name="pPassNuevo">Contraseña nueva que cliente desea</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] CambiarPassword(string pPassNuevo)
        {
            string[] respuesta = null;
            // A new client is built on each call. The field only keeps the most recent one.
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            // When no proxy is given, the client keeps its own default proxy setting.
            if (_proxy != null) timbradoService.Proxy = _proxy;

            // ServerCertificateValidationCallback is process-wide. Assigning it here replaces any
            // validator set elsewhere in the application, and it applies to every HTTPS request in
            // the AppDomain, not just this service.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                // The new password is not stored in _password, so later calls on this instance
                // still send the one given to the constructor.
                respuesta = timbradoService.CambiarPassword(_usuario, _password, pPassNuevo);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "CambiarPassword");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "CambiarPassword");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo de Cancelacion de CFDi´s
        /// </summary>
        /// <param name="pRfcEmisor">RFC del Emisor del CFDi (al que se le hará la cancelacion)</param>
        /// <param name="pLstCfdis">Lista de CFDi (UUID) de Cancelacion</param>
        /// <param name="pCertifPkcs12x64">Certificado Pkcs12 codificado en Base64</param>
        /// <param name="pPassPkcs12">Contraseña del certificado Pkcs12</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0<br />
        /// respuesta[1] Mensaje del error generado o "" (en el caso de no haber error)<br />
        /// respuesta[2] Respuesta Estatus de certificados por UUID
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] CancelarCfdis(string pRfcEmisor, System.Collections.Generic.List<string> pLstCfdis, string pCertifPkcs12x64, string pPassPkcs12)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                // A null pLstCfdis throws here, inside the try, and is reported through the
                // general catch.
                respuesta = timbradoService.CancelarCFDI(_usuario, _password, pRfcEmisor, pLstCfdis.ToArray(), pCertifPkcs12x64, pPassPkcs12);
                // The raw reply is replaced by the reshaped 10-slot array. If AnalizarRespuesta
                // throws on bad XML or on error text without '|', respuesta still holds the raw
                // reply. SalidaException then writes over that array instead of creating a new
                // one.
                respuesta = AnalizarRespuesta(respuesta);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "CancelarCfdis");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "CancelarCfdis");
            }

            return respuesta;
        }

        /// <summary>
        /// Método para consultar el timbre de ua CFDI en formato de requisición SAT 
        /// </summary>
        /// <param name="pUUID">Folio Fiscal del comprobante que se solicita su complemento de timbre, el cual se desea obtener en formato de requisición 1.1 SAT, ejemplo: "SKEOSDFJAPOMVX"</param>
        /// <returns>
        /// respuesta[0] Número de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "" (en el caso de no haber error)<br />
        /// respuesta[2] XML con complemento de timbre en formato de requisición 1.1 SAT (en caso de haberlo, si no regresa "")<br />
        /// respuesta[3] Número de error personalizado en caso de ocurrir una excepción
        /// </returns>
        public string[] ConsultarComplementoTimbre(string pUUID)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ConsultarComplementoTimbre(_usuario, _password, pUUID);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarComplementoTimbre");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarComplementoTimbre");
            }

            return respuesta;
        }

        /// <summary>
        /// Método para obtener informacion actual de Creditos del Usuario con el que se esta timbrando, el saldo vigente hasta esta fecha y hora
        /// </summary>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ConsultarCreditos()
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ConsultarCreditos(_usuario, _password);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarCreditos");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarCreditos");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo para Ofrecer un metodo que indica si un comprobante fue cancelado, se solicita el UUID como parámetro y se regresa si está cancelado o no.
        /// </summary>
        /// <param name="pUUID">El paramero consultar es el folio fiscal del comprobante. </param>
        /// <param name="rfcEmisor">RFC del emisor del comprobante</param>
        /// <returns>
        /// respuesta[0] Número de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuestas[2] Regresa si está cancelado o no. (True / False)
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ConsultarEstadoComprobante(string pUUID, string rfcEmisor)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ConsultarEstadoComprobante(_usuario, _password, pUUID, rfcEmisor);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarEstadoComprobante");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarEstadoComprobante");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo para Confirmar que se ha recbido un CFDi en formato Digital por medio de la validacion de su UUID
        /// </summary>
        /// <param name="pUUID">UUID del comprobante que se desea confirmar en formato como esta escrito dentro del CFD</param>
        /// <returns>
        /// respuesta[0] Número de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ConfirmarRecepcion(string pUUID)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ConfirmarRecepcion(_usuario, _password, pUUID);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConfirmarRecepcion");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConfirmarRecepcion");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo para Obtener el acuse de cancelacion de un CFD en el SAT a partir de su UUID
        /// </summary>
        /// <param name="pUUID">Folio Fiscal del comprobante a Obtener su Acuse</param>
        /// <param name="pRfcEmisor">RFC de emisor del CFDi</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] ACUSE DE CANCELACION. Este acuse se obtiene solo si el CFDi fue cancelado exitosamente en el SAT
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ObtenerAcuseCancelacion(string pUUID, string pRfcEmisor)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ObtenerAcuseCancelacion(_usuario, _password, pUUID, pRfcEmisor);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerAcuseCancelacion");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerAcuseCancelacion");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo para Obtener el acuse de envio de un CFD a partir de su UUID
        /// </summary>
        /// <param name="pUUID">Folio Fiscal del comprobante a Obtener su Acuse</param>
        /// <param name="pRfcEmisor">RFC de emisor del CFDi</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] ACUSE DE ENVIO. Este acuse se obtiene al timbrar cualquier CFDi en el SAT
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ObtenerAcuseEnvio(string pUUID, string pRfcEmisor)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ObtenerAcuseEnvio(_usuario, _password, pUUID, pRfcEmisor);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerAcuseEnvio");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerAcuseEnvio");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo para Obtener un XML a partir de su UUID
        /// </summary>
        /// <param name="pUUID">Folio Fiscal del comprobante a Obtener su XML</param>
        /// <param name="pRfcEmisor">RFC de emisor del CFDi</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] XML del CFDi
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ObtenerXML(string pUUID, string pRfcEmisor)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ObtenerXML(_usuario, _password, pUUID, pRfcEmisor);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerXML");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ObtenerXML");
            }

            return respuesta;
        }

        /// <summary>
        /// Método donde se obtienen los datos de timbrado en base a una referencia.
        /// </summary>
        /// <param name="pRfcEmisor">RFC del Emisor del CFDi(el que se desea obtener el timbrado)</param>
        /// <param name="pReferencia">Referencia del XML que se solicita el timbrado(esta referencia se usa cuando se envia para ser timbrado desde la aplicación movil)</param>
        /// <returns>
        /// respuesta[0] Número de Error en caso de no haber error regresa 0, en caso de haberlo regresa un numero diferente a 0<br />
        /// respuesta[1] Mensaje del error generado o "Saldo Actual: (Numero de creditos del usuario)" (en el caso de no haber error)<br />
        /// respuesta[2] XML completo según la estructura para el Timbrado de CFDI. Al finalizar el proceso de timbrado exitoso, contendrá el valor del XML operado según las reglas del SAT, adicional al XML interno del TFD.
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] ConsultarTimbrePorReferencia(string pRfcEmisor, string pReferencia)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                respuesta = timbradoService.ConsultarTimbrePorReferencia(_usuario, _password, pRfcEmisor, pReferencia);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarTimbrePorReferencia");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "ConsultarTimbrePorReferencia");
            }

            return respuesta;
        }

        /// <summary>
        /// Timbrar Documento(XML-CFDi-Adenda si es que lo hay)
        /// </summary>
        /// <param name="pXmlData">XML CFDi que se manda a Timbrar</param>
        /// <param name="pReferencia">Referencia del Timbrado</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0<br />
        /// respuesta[1] Mensaje del error generado o "" (en el caso de no haber error)<br />
        /// respuesta[2] XML con Timbre de SAT
        /// respuesta[3] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] TimbrarCFD(System.Text.StringBuilder pXmlData, string pReferencia)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                // A null pXmlData throws on ToString inside the try, so it is reported through
                // SalidaException like any service failure.
                respuesta = timbradoService.TimbrarCFD(_usuario, _password, pXmlData.ToString(), pReferencia);
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "TimbrarCFD");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "TimbrarCFD");
            }

            return respuesta;
        }

        /// <summary>
        /// Metodo de Prueba para la tranferencia de XML por Internet con encriptacion de datos SSL/TLS (HTTPS)
        /// </summary>
        /// <param name="pXmlData">XML CFDi que se manda a Timbrar en modo de prueba</param>
        /// <returns>
        /// respuesta[0] Numero de Error en caso de no haber error regresa 0<br />
        /// respuesta[1] Mensaje del error generado o "" (en el caso de no haber error)<br />
        /// respuesta[2] Numero de error personalizado en caso de ocurrir una excepcion
        /// </returns>
        public string[] TimbrarCFDPrueba(System.Text.StringBuilder pXmlData)
        {
            string[] respuesta = null;
            timbradoService = new TelveRex.TimbradoCFDIRef.WS_TFD();

            if (_proxy != null) timbradoService.Proxy = _proxy;

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            System.Net.CredentialCache myCache = new System.Net.CredentialCache();

            try
            {
                // Same rule as TimbrarCFD: a null pXmlData ends in the general catch.
                respuesta = timbradoService.TimbrarCFDPrueba(_usuario, _password, pXmlData.ToString());
            }
            catch (System.Net.WebException ex)
            {
                respuesta = SalidaException(respuesta, ex, "TimbrarCFDPrueba");
            }
            catch (Exception ex)
            {
                respuesta = SalidaException(respuesta, ex, "TimbrarCFDPrueba");
            }

            return respuesta;
        }

        private string[] AnalizarRespuesta(string[] res)
        {
            // Ten slots are allocated, but only 0, 1, 2 and, on success, 4 are filled. The rest
            // stay null.
            string[] respuesta = new string[10];

            // An empty first element means the service accepted the request. The XML with each
            // UUID's result is then in the last element.
            if (string.IsNullOrEmpty(res[0]))
            {
                System.Text.StringBuilder xmlRespuesta = new System.Text.StringBuilder(res[res.Length - 1]);
                System.Text.StringBuilder sbResCan = null;
                // The raw response XML is kept in slot 4 for callers who need more than the
                // summary.
                respuesta[4] = xmlRespuesta.ToString(); //Xml de Respuesta de Operacion

                System.Xml.XmlDocument xmlDocRespuesta = new System.Xml.XmlDocument();
                // Malformed XML throws XmlException here, which CancelarCfdis handles in its
                // general catch.
                xmlDocRespuesta.LoadXml(xmlRespuesta.ToString());

                bool error = false;
                // GetElementsByTagName matches every Folios element at any depth. Each one becomes
                // one line of the summary.
                System.Xml.XmlNodeList nodes = xmlDocRespuesta.GetElementsByTagName("Folios");
                // The summary always starts with "\r\n", even when no Folios element is found.
                sbResCan = new System.Text.StringBuilder("\r\n");

                foreach (System.Xml.XmlNode item in nodes)
                {
                    System.Xml.XmlNodeList nodesDetalle = item.ChildNodes;
                    foreach (System.Xml.XmlNode item2 in nodesDetalle)
                    {
                        // Each child's text is appended with a trailing '|', in document order.
                        // Example: children UUID "A" and EstatusUUID "201" give "A|201|El folio se
                        // ha cancelado con éxito.\r\n".
                        sbResCan.AppendFormat("{0}|", item2.InnerText);
                        // The tag name is compared after ToUpper, so any casing of EstatusUUID
                        // matches.
                        if (item2.Name.ToUpper() == "ESTATUSUUID")
                        {
                            // The flag is passed back in, so once any folio fails it stays true
                            // for the remaining folios.
                            error = AsignarDescripcionError(sbResCan, item2.InnerText, error);
                        }
                    }
                    sbResCan.Append("\r\n");
                }

                if (error)
                {
                    // One failed folio marks the whole batch as CANCELANDO (-25), even when other folios were
                    // cancelled. Slot 2 still lists each folio's own status.
                    respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.CANCELANDO).ToString(); //Descripcion de UUID no es valido por el SAT
                    respuesta[1] = string.Empty;
                    respuesta[2] = sbResCan.ToString();
                }
                else
                {
                    respuesta[0] = "0";
                    respuesta[1] = string.Empty;
                    respuesta[2] = sbResCan.ToString();
                }
            }
            else
            {
                // The error text is expected as "code|message", e.g. "12|Texto" gives "12" and
                // "Texto". Without a '|' the [1] index throws, and the caller's catch reports it
                // as an exception.
                respuesta[0] = res[0].Split('|')[0];
                respuesta[1] = res[0].Split('|')[1];
                respuesta[2] = string.Empty;
            }

            return respuesta;
        }

        /// <summary>
        /// Appends a description for the status code and returns the updated error flag. 200 and
        /// 201 leave the flag as it was, and every other listed code sets it. An unlisted code
        /// appends nothing and leaves the flag unchanged.
        /// </summary>
        private bool AsignarDescripcionError(System.Text.StringBuilder sbResCan, string uuidErrorValue, bool error)
        {
            bool errorLocal = error;

            switch (uuidErrorValue)
            {
                case "200":
                    sbResCan.Append("El proceso de cancelación se ha completado correctamente.");
                    break;

                case "201":
                    sbResCan.Append("El folio se ha cancelado con éxito.");
                    break;

                case "202":
                    sbResCan.Append("El CFDI ya había sido cancelado previamente.");
                    errorLocal = true;
                    break;

                case "203":
                    sbResCan.Append("UUID no corresponde al emisor.");
                    errorLocal = true;
                    break;

                case "204":
                    sbResCan.Append("El CFDI no aplica para cancelación.");
                    errorLocal = true;
                    break;

                case "205":
                    sbResCan.Append("El UUID no existe o no ha sido procesado por el SAT.");
                    errorLocal = true;
                    break;

                case "402":
                    sbResCan.Append("El Contribuyente no se encuentra el la LCO o la validez de obligaciones se reporta como negativa.");
                    errorLocal = true;
                    break;

                case "500":
                    sbResCan.Append("Han ocurrido errores que no han permitido completar el proceso de cancelación.");
                    errorLocal = true;
                    break;
            }

            return errorLocal;
        }

        /// <summary>
        /// Metodo para validar el certificado del servidor en el canal seguro SECURE/TLS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns>
        /// true solo si el certificado no presenta errores
        /// </returns>
        public static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Any policy error, such as a host name mismatch or an untrusted chain, rejects the
            // connection. The call then fails with a WebException.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Builds the failure result for network errors. Both branches put "false" in slot 0 and
        /// "-1" in slot 1. Only this overload adds the proxy hint, and only when a proxy is
        /// configured.
        /// </summary>
        private string[] SalidaException(string[] resp, System.Net.WebException ex, string nomMetodo)
        {
            string mensajeAdicional = string.Empty;
            ConsoleUtilityLibrary.UtilityClass uc = null;

            // In logging mode the full detail goes to the log and to GuardarSalida, and null is
            // returned. Callers built with pathApp must check for null.
            if (_conSalida)
            {
                uc = new ConsoleUtilityLibrary.UtilityClass(_pathApp);
                if (_proxy != null) mensajeAdicional = ", es posible que su configuración proxy sea incorrecta";

                uc.GuardarLog(string.Format("\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, mensajeAdicional, nomMetodo, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString(), -1, true, true);

                // A new 3-slot array is made only when no reply exists yet. Otherwise the reply
                // array is written over in place, and any slots past 2 keep their values.
                if (resp == null) { resp = new string[3] { "false", "", "" }; }

                resp[0] = "false"; //Validador de Resultado FALSE
                resp[1] = (-1).ToString();
                resp[2] = ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString();
                // Here the slots hold only the error name. Message and stack trace appear only in
                // the log.
                uc.GuardarSalida(resp, new System.Text.StringBuilder(), _pathApp, true);
                // Set to null only after it has been saved.
                resp = null;
            }
            else
            {
                if (_proxy != null) mensajeAdicional = ", es posible que su configuración proxy sea incorrecta";

                if (resp == null) { resp = new string[3] { "false", "", "" }; }

                resp[0] = "false";
                resp[1] = "-1";
                // Argument 4, the error name, is written first. Message, proxy hint, method name
                // and stack trace follow, all in slot 2.
                resp[2] = string.Format("\r\n {4 }\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, mensajeAdicional, nomMetodo, ex.StackTrace, ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString());
            }

            return resp;
        }

        /// <summary>
        /// Same contract as the WebException overload, but without the proxy hint.
        /// </summary>
        private string[] SalidaException(string[] resp, Exception ex, string nomMetodo)
        {
            ConsoleUtilityLibrary.UtilityClass uc = null;

            if (_conSalida)
            {
                uc = new ConsoleUtilityLibrary.UtilityClass(_pathApp);
                uc.GuardarLog(string.Format("\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString(), -1, true, true);

                if (resp == null) { resp = new string[3] { "false", "", "" }; }

                resp[0] = "false"; //Validador de Resultado FALSE
                resp[1] = (-1).ToString();
                resp[2] = ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString();
                uc.GuardarSalida(resp, new System.Text.StringBuilder(), _pathApp, true);
                resp = null;
            }
            else
            {
                if (resp == null) { resp = new string[3] { "false", "", "" }; }

                resp[0] = "false";
                resp[1] = "-1"; 
                // Slot 2 holds the error name, then message, method name and stack trace on
                // separate lines.
                resp[2] = string.Format("\r\n{3}\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace, ConsoleUtilityLibrary.UtilityClass.ERRORES.ExcepcionNoControlada.ToString());
            }

            return resp;
        }
    }
}
