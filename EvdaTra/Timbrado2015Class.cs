/*
 * Wraps four WCF clients of a CFDI stamping service behind methods that return positional string
 * arrays. The clients cover production and test, each for CFDI 3.2 and 3.3. In the arrays, slot 0
 * holds an error code (empty or '0' on success), slot 1 a message and slot 2 a detail, and later
 * slots carry data such as the stamped XML or a credit count. A constructor stores credentials and
 * calls GenerarBinding, which builds one HTTPS binding shared by every client. Each public call
 * installs the certificate callback, nulls the response fields it does not use, calls one client
 * and hands the reply to an AnalizarRespuesta overload. Exceptions end in SalidaException, which
 * either logs through UtilityClass and returns null, or puts the error text in the array.
 */
#region Uso de recursos globales

using System;
using System.Net;
using System.Xml;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;
using ConsoleUtilityLibrary;
using System.Linq;
using EvdaTra.TimbradoCFDIRef;
using System.ServiceModel;
using EvdaTra.TimbradoPreProdRef;
using EvdaTra.TimbradoCFDIv33Ref;
using EvdaTra.TimbradoPreProdCFDIv33Ref;
#endregion

#region Descripcion
/// <summary>
/// Permite la integración con el proveedor autorizado de certificación
/// </summary>
#endregion
namespace EvdaTra
{
    /// <summary>
    /// Holds credentials and the last reply of each client in instance fields, so overlapping calls
    /// on one instance would reset and read each other's replies.
    /// </summary>
    public class Timbrado2015Class
    {
        #region Variables Globales
        /// <summary>
        /// Passed unchanged to every service call; no method here updates them, so after
        /// CambiarPassword succeeds the instance still sends the old password.
        /// </summary>
        private String _usuario = String.Empty;
        private String _password = String.Empty;
        /// <summary>
        /// Directory handed to UtilityClass when SalidaException logs; stays empty with the
        /// constructor that takes no path, which also turns _conSalida off.
        /// </summary>
        private String _pathApp = String.Empty;
        /// <summary>
        /// Within this class read only by SalidaException, where a non-null proxy adds a hint about
        /// proxy settings to the error text.
        /// </summary>
        private WebProxy _proxy = null;
        /// <summary>
        /// True makes SalidaException log and write the output file itself and return null; false
        /// returns the error text to the caller in the array instead.
        /// </summary>
        private Boolean _conSalida = true;
        /// <summary>
        /// Minutes applied to the close, send and receive timeouts; 0 or less keeps the timeouts of
        /// the configured binding.
        /// </summary>
        private int _timeOut = 0;
        /// <summary>
        /// Read only in TimbrarCFD, where it chooses the test client over the production client for
        /// CFDI 3.3 documents.
        /// </summary>
        private Boolean _esPruebas = false;

        /// <summary>
        /// 3.2 production client, built in GenerarBinding; some public methods replace it with a
        /// parameterless-constructed client, and that replacement stays in effect for every later
        /// call on the instance.
        /// </summary>
        private TimbradoCFDIRef.WSTFDClient _timbradoService = null;
        /// <summary>
        /// Last reply from the 3.2 production client. The four response fields are shared state:
        /// AnalizarRespuesta() takes the first non-null one in a fixed order, so public methods
        /// null the ones they do not use before calling a service.
        /// </summary>
        private TimbradoCFDIRef.RespuestaTFD _respuestaTimbrado = null;

        /// <summary>
        /// Test client for 3.2, used by TimbrarCFD only for payroll 1.2 documents on a cfdv32
        /// schema sent with a user name containing DEMO.
        /// </summary>
        private TimbradoPreProdRef.WSTFDClient _timbradoPreProdService = null;
        private TimbradoPreProdRef.RespuestaTFD _respuestaTimbradoPreProd = null;

        /// <summary>
        /// Test client for 3.3, used by TimbrarCFD when _esPruebas is true.
        /// </summary>
        private TimbradoPreProdCFDIv33Ref.WSCFDI33Client _timbradoPreProdCFDIv33 = null;
        private TimbradoPreProdCFDIv33Ref.RespuestaTFD33 _respuestaTimbradoPreProdCFDIv33 = null;

        /// <summary>
        /// 3.3 production client; also serves reference lookups and the cancellation of 3.3 folios,
        /// whatever _esPruebas says.
        /// </summary>
        private TimbradoCFDIv33Ref.WSCFDI33Client _timbradoCFDIv33 = null;
        private TimbradoCFDIv33Ref.RespuestaTFD33 _respuestaTimbradoCFDIv33 = null;

        #endregion

        #region Constructores de la clase
        /// <summary>
        /// Constructor de la clase WCF
        /// </summary>
        /// <param name="pathApp">Cadena que indica la ruta de la aplicación</param>
        /// <param name="usuario">Cadena con el usuario</param>
        /// <param name="password">Cadena con el password</param>
        /// <param name="proxy">Clase WebProxy con los datos de la configuración del proxy</param>
        /// <param name="esPruebas"> Indicador para que ambiente usar, en true se usa el ambiente de pruebas, en false ambiente normal</param>
        public Timbrado2015Class(String pathApp, String usuario, String password, WebProxy proxy, Boolean esPruebas)
        {
            _pathApp = pathApp;
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            _esPruebas = esPruebas;

            // Clients are created here, so every constructor must call GenerarBinding after
            // setting the fields it reads; in this constructor _timeOut is still 0.
            GenerarBinding();
        }

        /// <summary>
        /// Constructor de la clase WCF
        /// </summary>
        /// <param name="pathApp">Cadena que indica la ruta de la aplicación</param>
        /// <param name="usuario">Cadena con el usuario</param>
        /// <param name="password">Cadena con el password</param>
        /// <param name="proxy">Clase WebProxy con los datos de la configuración del proxy</param>
        /// <param name="timeOut">tiempo de espera para la coneccion</param>
        /// <param name="esPruebas"> Indicador para que ambiente usar, en true se usa el ambiente de pruebas, en false ambiente normal</param>
        public Timbrado2015Class(String pathApp, String usuario, String password, WebProxy proxy, int timeOut, Boolean esPruebas)
        {
            _pathApp = pathApp;
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            _timeOut = timeOut;
            _esPruebas = esPruebas;

            GenerarBinding();
        }


        /// <summary>
        /// Builds one BasicHttpBinding from the named configuration, raises its size limits and
        /// quotas to the maximum, applies the optional timeout and creates all four service clients
        /// with it.
        /// </summary>
        private void GenerarBinding()
        {
            BasicHttpBinding binding;

             // Starts from the binding configuration named soapHttpEndpoint, which must exist in
             // the application configuration; the assignments below override what it sets.
             binding = new BasicHttpBinding("soapHttpEndpoint");
            // Limits and reader quotas are set to their maximum so that large replies, such as
            // stamped XML carrying certificates and seals, are not rejected for size.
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
            // Transport security makes the clients use HTTPS, so every endpoint address below must
            // be an https address.
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            // A timeout of 0 or less leaves the three timeouts of the configured binding
            // unchanged.
            if (_timeOut > 0)
            {
                // Subtracting two instants that lie _timeOut minutes apart yields a TimeSpan of
                // exactly _timeOut minutes; for _timeOut 5, each of the three timeouts becomes
                // 00:05:00.
                DateTime fechaMin = DateTime.Now; // Fecha mínima
                DateTime fechaMax = fechaMin.AddMinutes(_timeOut); // Fecha máxima
                // Diferencia
                binding.CloseTimeout = (fechaMax - fechaMin);
                binding.SendTimeout = (fechaMax - fechaMin);
                binding.ReceiveTimeout = (fechaMax - fechaMin);
            }

            // Each endpoint comes from an appSettings key (urlWSTFD, urlWSTFDPreProd,
            // urlWSCFDI33Pruebas, urlWSCFDI33) and falls back to the fixed address when the key is
            // absent; all four clients share the same binding object.
            _timbradoService = new TimbradoCFDIRef.WSTFDClient(binding,new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlWSTFD"] ?? "https://timbrado.facturarenlinea.com/WSTFD.svc"));
            _timbradoPreProdService = new TimbradoPreProdRef.WSTFDClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlWSTFDPreProd"] ?? "https://www.almelia.mx/WSTimbradoPREPROD/WSTFD.svc"));
            _timbradoPreProdCFDIv33 = new TimbradoPreProdCFDIv33Ref.WSCFDI33Client(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlWSCFDI33Pruebas"] ?? "https://www.almelia.mx/WSTimbrado33Test/WSCFDI33.svc"));
            _timbradoCFDIv33 = new TimbradoCFDIv33Ref.WSCFDI33Client(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlWSCFDI33"] ?? "https://www.almelia.mx/WSTimbrado33/WSCFDI33.svc"));
        }
      
        /// <summary>
        /// Constructor de la clase WCF
        /// </summary>
        /// <param name="usuario">Cadena con el usuario</param>
        /// <param name="password">Cadena con el password</param>
        /// <param name="proxy">Clase WebProxy con los datos de la configuración del proxy</param>
        /// <param name="esPruebas"> Indicador para que ambiente usar, en true se usa el ambiente de pruebas, en false ambiente normal</param>
        public Timbrado2015Class(String usuario, String password, WebProxy proxy, Boolean esPruebas)
        {
            _usuario = usuario;
            _password = password;
            _proxy = proxy;
            // No application path is given here, so SalidaException is switched to returning error
            // text instead of logging through UtilityClass.
            _conSalida = false;
            _esPruebas = esPruebas;

            GenerarBinding();
        }
        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Cambia el password para poder procesar los timbres hacia PAC
        /// </summary>
        /// <param name="pPassNuevo">Cadena con el nuevo password</param>
        /// <returns>Todo lo que regresa es:codigoError_mensajeError_mensajeDetalleError</returns>
        public String[] CambiarPassword(String pPassNuevo)
        {
            // Sends the new password through the 3.2 production client. Code 800 yields 10 slots
            // with slots 0 to 2 empty and slot 4 set to OK; other codes go through
            // AnalizarRespuesta(), and exceptions through SalidaException.
            String[] resp = null;

            // A fresh _respuestaTimbrado and nulled other response fields make AnalizarRespuesta()
            // read only this call's reply.
            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();
            _respuestaTimbradoPreProd = null; _respuestaTimbradoPreProdCFDIv33 = null; _respuestaTimbradoCFDIv33 = null;

            // ServerCertificateValidationCallback is a static ServicePointManager property, so
            // this assignment applies to the whole process and replaces any callback set
            // elsewhere; every public call repeats it before contacting a service.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                _respuestaTimbrado = _timbradoService.CambiarPassword(_usuario, _password, pPassNuevo); 
                // Code 800 is the only success test here; OperacionExitosa is not checked.
                if(_respuestaTimbrado.CodigoRespuesta == "800")
                {
                     // Slot 3 and slots 5 to 9 stay null in this success array.
                     resp = new string[10];
                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    resp[4] = "OK";
                }
                else
                    resp = this.AnalizarRespuesta();
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "CambiarPassword");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "CambiarPassword");
            }

            return resp;
        }

        /// <summary>
        /// Metodo público que se encarga de enviar una solcitud de cancelación a la
        /// plataforma de timbrado del Proveedor Autorizado de Certificación (PAC)
        /// </summary>
        /// <param name="pRfcEmisor">Rfc del emisor</param>
        /// <param name="pLstCfdis">Listado de Cfdi</param>
        /// <param name="pCertifPkcs12x64">Certificado y llave del CSD del emisor en Base64</param>
        /// <param name="pPassPkcs12">Passwor del certificado y llave</param>
        /// <returns>Todo lo que regresa es:codigoError_mensajeError_mensajeDetalleError_[detallefolio]</returns>
        public String[] CancelarCfdis(String pRfcEmisor, List<string> pLstCfdis, String pCertifPkcs12x64, String pPassPkcs12)
        {
             // Starts with 10 null slots so the 3.3 and 3.2 results can be merged into one array;
             // with an empty list no service is called and every slot stays null.
             String[] resp = new String[10];

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            List<String> folios = new List<String>();
            List<string> folios33 = new List<string>();
            string version;

            // Each entry must be 'uuid|version'. Version 3.3 goes to the 3.3 client, and any other
            // version to the 3.2 client. An entry without '|' throws IndexOutOfRangeException
            // here, before the try block, so it reaches the caller. Example: 'A1|3.3' adds A1 to
            // folios33, and 'B2|3.2' adds B2 to folios.
            foreach(string folio in pLstCfdis)
            {
                version = folio.Split('|')[1];
                if(version.Equals("3.3"))
                {
                    folios33.Add(folio.Split('|')[0]);
                }
                else
                {
                    folios.Add(folio.Split('|')[0]);
                }                
            }

            try
            {
                
                // 3.3 folios are cancelled first; the parsed reply fills resp, and a null reply
                // sets only the ERROR_CANCELACION code in slot 0.
                if(folios33.Count > 0)
                {
                    TimbradoCFDIv33Ref.RespuestaCancelacion respCancel = _timbradoCFDIv33.CancelarCFDI(_usuario, _password, pRfcEmisor, folios33.ToArray(), pCertifPkcs12x64, pPassPkcs12);
                    if (respCancel != null)
                        resp = this.AnalizarRespuesta(respCancel);
                    else
                    {
                        resp[0] = ((int)UtilityClass.ERRORES.ERROR_CANCELACION).ToString();
                    }
                }

                // The 3.2 result is merged into whatever the 3.3 step left in resp.
                if (folios.Count > 0)
                {
                    TimbradoCFDIRef.RespuestaCancelacion respCancel = _timbradoService.CancelarCFDI(_usuario, _password, pRfcEmisor, folios.ToArray(), pCertifPkcs12x64, pPassPkcs12);
                    if (respCancel != null)
                    {
                                   
                        string[] respPAC = this.AnalizarRespuesta(respCancel);
                        // A null slot 0 means no 3.3 step ran, so the 3.2 result is copied as is.
                        if (string.IsNullOrEmpty(resp[0]))
                        {
                            resp[0] = respPAC[0];
                            resp[1] = respPAC[1];
                            resp[2] = respPAC[2];
                        }
                        else
                        {
                            // When the 3.3 step succeeded ('0'), the 3.2 code and message replace
                            // it, so a 3.2 failure wins; an existing 3.3 error code is kept.
                            // Detail lines are concatenated in both cases. Example: 3.3 folios all
                            // 201 give '0', and one 3.2 folio with 205 gives ERROR_CANCELACION, so
                            // the final code is ERROR_CANCELACION with both detail lists in slot
                            // 2.
                            if(resp[0].Equals("0"))
                            {
                                resp[0] = respPAC[0];
                                resp[1] = respPAC[1];
                            }

                            // A null slot 2, left by a null 3.3 reply, concatenates as an empty
                            // string.
                            resp[2] = resp[2] + respPAC[2];                            
                        }
                    }
                    else
                    {
                        resp[0] = ((int)UtilityClass.ERRORES.ERROR_CANCELACION).ToString();
                    }
                }
                
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "CancelarCfdis");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "CancelarCfdis");
            }

            return resp;
        }

       
        /// <summary>
        /// Obtiene los datos del timbrado fiscal de un comprobante (CFDI) ya emitido
        /// </summary>
        /// <param name="pUUID">Cadena, obligatorio, contiene el Folio Fiscal del CFDI del cual se ese desea obtener el complemento</param>
        /// <returns>Todo lo que regresa es: Salida_codigoError_mensajeError_mensajeDetalleError</returns>
        public String[] ConsultarComplementoTimbre(string pUUID)
        {
            // Asks the 3.2 production client for the stamp data of an issued CFDI by UUID and
            // formats the reply with AnalizarRespuesta(), after nulling the other response fields.
            String[] resp = null;

            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();
            _respuestaTimbradoPreProd = null; _respuestaTimbradoPreProdCFDIv33 = null; _respuestaTimbradoCFDIv33 = null;

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                _respuestaTimbrado = _timbradoService.ConsultarComplementoTimbre(_usuario, _password,pUUID);
                resp = AnalizarRespuesta();

            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ConsultarComplementoTimbre");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ConsultarComplementoTimbre");
            }

            return resp;
        }

        /// <summary>
        /// Metodo publico que se encarga de hacer la consulta del paquete de creditos
        /// </summary>
        /// <returns>Todo lo que regresa es:[numeroCreditos]_codigoError_mensajeError_mensajeDetalleError</returns>
        public String[] ConsultarCreditos()
        {
            String[] resp = null;

            // Queries remaining credits through the 3.2 production client; the RespuestaCreditos
            // overload sums them into slot 3. The shared response fields are not touched here.
            TimbradoCFDIRef.RespuestaCreditos _respCreditos = new TimbradoCFDIRef.RespuestaCreditos();
            
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                 _respCreditos = _timbradoService.ConsultarCreditos(_usuario, _password);
                resp = AnalizarRespuesta(_respCreditos);
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ConsultarCreditos");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ConsultarCreditos");
            }

            return resp;
        }

        /// <summary>
        /// Metodo publico que se encarga de obtener el estado de un comprobante CFDI
        /// </summary>
        /// <param name="pUUID">Cadena que contiene el UUID del CFDI que se quiere consultar</param>
        /// <param name="rfcEmisor">Rfc de quien envía el comprobante</param>
        /// <returns>Todo lo que regresa es: codigoError_mensajeError_datosXml</returns>
        public String[] ConsultarEstadoComprobante(String pUUID, String rfcEmisor)
        {
            String[] resp = null;

            // Replaces the client built in GenerarBinding with one from the parameterless
            // constructor, which takes its endpoint and binding from the client configuration;
            // every later call on this instance then uses that client.
            _timbradoService = new TimbradoCFDIRef.WSTFDClient();
            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {

            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ConsultarEstadoComprobante");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ConsultarEstadoComprobante");
            }

            return resp;
        }

        /// <summary>
        /// Metodo que se encarga de confirmar la recepcion de cancelacion
        /// </summary>
        public String[] ConfirmarRecepcion(String pUUID)
        {
            String[] resp = null;

            // Same client replacement as in ConsultarEstadoComprobante, with the same effect on
            // later calls.
            _timbradoService = new TimbradoCFDIRef.WSTFDClient();
            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {

            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ConfirmarRecepcion");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ConfirmarRecepcion");
            }

            return resp;
        }

        /// <summary>
        /// Metodo que se encarga de obtiener el acuse de cancelacion
        /// </summary>
        public String[] ObtenerAcuseCancelacion(string pUUID, string pRfcEmisor)
        {
            String[] resp = null;

            // Same client replacement as in ConsultarEstadoComprobante, with the same effect on
            // later calls.
            _timbradoService = new TimbradoCFDIRef.WSTFDClient();
            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                              
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ObtenerAcuseCancelacion");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ObtenerAcuseCancelacion");
            }

            return resp;
        }


        /// <summary>
        /// Obtiene el acuse de de recepción del SAT 
        /// </summary>
        /// <param name="pUUID">Cadena que contiene el Folio Fiscal del CFDI del cual se consumira el acuse</param>
        /// <param name="pRfcEmisor">Cadena que contiene el RFC del Emisor </param>
        /// <returns>Todo lo que regresa es: codigoError_mensajeError_mensajeDetalleError</returns>
        public String[] ObtenerAcuseEnvio(string pUUID, string pRfcEmisor)
        {
            // Fetches a receipt by UUID through the 3.2 production client, without sending
            // pRfcEmisor; the reply is read by AnalizarRespuesta() like a stamping reply.
            String[] resp = null;

            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();
            _respuestaTimbradoPreProd = null; _respuestaTimbradoPreProdCFDIv33 = null; _respuestaTimbradoCFDIv33 = null;

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                _respuestaTimbrado = _timbradoService.ObtenerAcuseEnvio(_usuario, _password, pUUID);
                resp = AnalizarRespuesta();
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ObtenerAcuseEnvio");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ObtenerAcuseEnvio");
            }

            return resp;
        }

        /// <summary>
        /// Metodo publico que se encarga de obtener solamente el xml timbrado, sin imagen ni pfd
        /// </summary>
        /// <param name="pUUID">Cadena que contiene el Folio Fiscal del CFDI que se quiere obtener</param>
        /// <param name="pRfcEmisor">Cadena que contiene el RFC del Emisor </param>
        /// <returns>Todo lo que regresa es: codigoError_mensajeError_mensajeDetalleError_XML</returns>
        public String[] ObtenerXML(String pUUID, String pRfcEmisor)
        {
            String[] resp = null;

            // Same client replacement as in ConsultarEstadoComprobante, with the same effect on
            // later calls.
            _timbradoService = new TimbradoCFDIRef.WSTFDClient();
            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {

            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ObtenerXML");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ObtenerXML");
            }

            return resp;
        }

        /// <summary>
        /// Metodo publico que se encarga de hacer la consulta de un timbre por referencia
        /// </summary>
        /// <param name="pRfcEmisor">El RFC del emisor de la referencia a consultar</param>
        /// <param name="pReferencia">La referencia a consultar</param>
        public String[] ConsultarTimbrePorReferencia(String pRfcEmisor, String pReferencia)
        {
            // Looks a reference up on the 3.3 production client first and falls back to the 3.2
            // production client when the 3.3 reply is null or unsuccessful; pRfcEmisor is not
            // sent.
            String[] resp = null;
            // _respuestaTimbrado is not reset; AnalizarRespuesta() reads it only when the 3.3
            // field is null, and by then the fallback call has overwritten it.
            _respuestaTimbradoPreProd = null; _respuestaTimbradoPreProdCFDIv33 = null; _respuestaTimbradoCFDIv33 = null;
                        
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                
                // The 3.3 client is tried first for every reference, whatever the version of the
                // stamped document.
                _respuestaTimbradoCFDIv33 = _timbradoCFDIv33.ConsultarTimbrePorReferencia(_usuario, _password, pReferencia);
                if(_respuestaTimbradoCFDIv33 != null)
                {
                    // Success is OperacionExitosa or code 800, and `|` evaluates both sides. On
                    // success nothing more runs, and the 3.3 field is the one AnalizarRespuesta()
                    // finds.
                    if (_respuestaTimbradoCFDIv33.OperacionExitosa | _respuestaTimbradoCFDIv33.CodigoRespuesta == "800" )
                    {
                    }
                    else
                    {
                        // Clearing the 3.3 reply lets AnalizarRespuesta() fall through to the 3.2
                        // result.
                        _respuestaTimbradoCFDIv33 = null;
                        _respuestaTimbrado = _timbradoService.ConsultarTimbrePorReferencia(_usuario, _password, pReferencia);
                    }
                }
                else
                    _respuestaTimbrado = _timbradoService.ConsultarTimbrePorReferencia(_usuario, _password, pReferencia);

                resp = AnalizarRespuesta();
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "ConsultarTimbrePorReferencia");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "ConsultarTimbrePorReferencia");
            }

            return resp;
        }

        /// <summary>
        /// Metodo público que se encarga de timbrar un CFDI
        /// </summary>
        /// <param name="pXmlData">Cadena que contiene la información del comprobante</param>
        /// <param name="pReferencia">Cadena con la referencia con la que se timbrara</param>
        public String[] TimbrarCFD(StringBuilder pXmlData, string pReferencia)
        {
            // Picks a client from markers in the XML text and sends the document. Payroll 1.2 on
            // cfdv32 with a DEMO user goes to the 3.2 test client, and any cfdv33 document to the
            // 3.3 test or production client according to _esPruebas. Everything else goes to the
            // 3.2 production client. A reply marked as a non-unique reference or code 801 goes to
            // ObtenerXMLReferenciaUnica; any other reply goes to AnalizarRespuesta().
            string[] resp = null;

            _respuestaTimbrado = new TimbradoCFDIRef.RespuestaTFD();
            // Resetting the response fields matters because AnalizarRespuesta() takes the first
            // non-null one.
            _respuestaTimbradoPreProd = null; _respuestaTimbradoPreProdCFDIv33 = null; _respuestaTimbradoCFDIv33 = null;

            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            CredentialCache credenciales = new CredentialCache();

            try
            {
                // `&` evaluates all three Contains calls, and all three must hold. This branch
                // does not check for a repeated reference.
                if (pXmlData.ToString().Contains("nomina12.xsd") & _usuario.Contains("DEMO") & pXmlData.ToString().Contains("cfdv32.xsd"))
                {                    
                    _respuestaTimbradoPreProd = _timbradoPreProdService.TimbrarCFDI(_usuario, _password, pXmlData.ToString(), pReferencia);
                    resp = AnalizarRespuesta();
                }
                else if (pXmlData.ToString().Contains("cfdv33.xsd"))
                {
                    // This is the only place where _esPruebas takes effect.
                    if(_esPruebas)
                    {
                        _respuestaTimbradoPreProdCFDIv33 = _timbradoPreProdCFDIv33.TimbrarCFDI(_usuario, _password, pXmlData.ToString(), pReferencia);
                        // The detailed message is checked first: text containing 'la referencia no
                        // es única' (after ToLower) or code 801 starts the reference recovery.
                        // With `|` both sides run, so a null CodigoRespuesta here throws and ends
                        // in SalidaException.
                        if (!string.IsNullOrEmpty(_respuestaTimbradoPreProdCFDIv33.MensajeErrorDetallado))
                        {
                            if (_respuestaTimbradoPreProdCFDIv33.MensajeErrorDetallado.ToLower().Contains("la referencia no es única") | _respuestaTimbradoPreProdCFDIv33.CodigoRespuesta.Equals("801"))
                                resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                            else
                                resp = AnalizarRespuesta();
                        }
                        else
                        {
                            // Without a detailed message, code 801 alone starts the recovery; an
                            // empty code goes straight to AnalizarRespuesta().
                            if (!string.IsNullOrEmpty(_respuestaTimbradoPreProdCFDIv33.CodigoRespuesta))
                            {
                                if (_respuestaTimbradoPreProdCFDIv33.CodigoRespuesta.Equals("801"))
                                    resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                                else
                                    resp = AnalizarRespuesta();
                            }
                            else
                                resp = AnalizarRespuesta();
                        }
                    }
                    else
                    {
                        // Same decision as the test branch above, applied to the production 3.3
                        // reply.
                        _respuestaTimbradoCFDIv33 = _timbradoCFDIv33.TimbrarCFDI(_usuario, _password, pXmlData.ToString(), pReferencia);
                        if (!string.IsNullOrEmpty(_respuestaTimbradoCFDIv33.MensajeErrorDetallado))
                        {
                            if (_respuestaTimbradoCFDIv33.MensajeErrorDetallado.ToLower().Contains("la referencia no es única") | _respuestaTimbradoCFDIv33.CodigoRespuesta.Equals("801"))
                                resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                            else
                                resp = AnalizarRespuesta();
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(_respuestaTimbradoCFDIv33.CodigoRespuesta))
                            {
                                if (_respuestaTimbradoCFDIv33.CodigoRespuesta.Equals("801"))
                                    resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                                else
                                    resp = AnalizarRespuesta();
                            }
                            else
                                resp = AnalizarRespuesta();
                        }
                    }
                }
                else
                {
                    // Same decision applied to the 3.2 production reply; ObtenerXMLReferenciaUnica
                    // then queries the 3.2 production client for the stored stamp.
                    _respuestaTimbrado = _timbradoService.TimbrarCFDI(_usuario, _password, pXmlData.ToString(), pReferencia);
                    if (!string.IsNullOrEmpty(_respuestaTimbrado.MensajeErrorDetallado))
                    {
                        if (_respuestaTimbrado.MensajeErrorDetallado.ToLower().Contains("la referencia no es única") | _respuestaTimbrado.CodigoRespuesta.Equals("801"))
                            resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                        else
                            resp = AnalizarRespuesta();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_respuestaTimbrado.CodigoRespuesta))
                        {
                            if (_respuestaTimbrado.CodigoRespuesta.Equals("801"))
                                resp = ObtenerXMLReferenciaUnica(pXmlData, pReferencia);
                            else
                                resp = AnalizarRespuesta();
                        }
                        else
                            resp = AnalizarRespuesta();
                    }
                }
            }
            catch (System.Net.WebException ex)
            {
                resp = SalidaException(resp, ex, "TimbrarCFD");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "TimbrarCFD");
            }

            return resp;
        }

        /// <summary>
        /// Handles a reference that the service reports as already used. It fetches the document
        /// stamped under that reference and compares its cadena original, built by CadenaOriginal,
        /// with that of the XML just submitted. A match returns the stored stamp as if this call
        /// had produced it; a mismatch returns an error about the taken reference. When either
        /// cadena comes out empty, the method returns null.
        /// </summary>
        private String[] ObtenerXMLReferenciaUnica(StringBuilder pXmlData, String pReferencia)
        {
            string[] resp = null;

            try
            {                
                Boolean operacionExitosa = false;
                string codigoRespuesta = string.Empty;
                string xmlResultado = string.Empty;
                string mensajeError = string.Empty;
                string mensajeErrorDetallado = string.Empty;

                TimbradoCFDIRef.RespuestaTFD respuestaTimbrado = null;
                TimbradoCFDIv33Ref.RespuestaTFD33 respuestaTimbradoCFDIv33 = null;

                // The version is decided again from the XML text: cfdv33 queries the 3.3
                // production client even when TimbrarCFD used the 3.3 test client, and anything
                // else queries the 3.2 production client.
                if(pXmlData.ToString().Contains("cfdv33.xsd"))
                {
                    respuestaTimbradoCFDIv33 = _timbradoCFDIv33.ConsultarTimbrePorReferencia(_usuario, _password, pReferencia);
                    operacionExitosa = respuestaTimbradoCFDIv33.OperacionExitosa;
                    codigoRespuesta = respuestaTimbradoCFDIv33.CodigoRespuesta;
                    xmlResultado = respuestaTimbradoCFDIv33.XMLResultado;
                    mensajeError = respuestaTimbradoCFDIv33.MensajeError;
                    mensajeErrorDetallado = respuestaTimbradoCFDIv33.MensajeErrorDetallado;
                }
                else
                {
                    respuestaTimbrado = _timbradoService.ConsultarTimbrePorReferencia(_usuario, _password, pReferencia);
                    operacionExitosa = respuestaTimbrado.OperacionExitosa;
                    codigoRespuesta = respuestaTimbrado.CodigoRespuesta;
                    xmlResultado = respuestaTimbrado.XMLResultado;
                    mensajeError = respuestaTimbrado.MensajeError;
                    mensajeErrorDetallado = respuestaTimbrado.MensajeErrorDetallado;
                }

                // Success is OperacionExitosa or code 800; a failed lookup is reported through
                // AnalizarRespuesta() in the else branch.
                if (operacionExitosa | codigoRespuesta.Equals("800"))
                {
                    // Both documents go through the same XSLT; CadenaOriginal returns empty on any
                    // error, and an empty result from either one skips the comparison and leaves
                    // resp null.
                    String cadOriginal = this.CadenaOriginal(xmlResultado);
                    String cadOriginalAux = this.CadenaOriginal(pXmlData.ToString());

                    if (!String.IsNullOrEmpty(cadOriginal) & !String.IsNullOrEmpty(cadOriginalAux))
                    {
                        // The fourth '|'-separated field of the stored cadena is removed from it,
                        // and the fourth field of the submitted cadena from the submitted one, so
                        // the comparison ignores that field. Example: 'a|b|c|X|d' and 'a|b|c|Y|d'
                        // both become 'a|b|c||d' and match. A cadena with fewer than four fields
                        // throws, and the catch below handles it.
                        string[] partesCadOri = cadOriginal.Split('|');
                        string[] partesCadOriAux = cadOriginalAux.Split('|');

                        string cadAux = partesCadOri[3];
                        // When the stored field is empty, neither cadena is changed, even if the
                        // submitted one has a value there.
                        if (!string.IsNullOrEmpty(cadAux))
                        {
                            // Replace removes every occurrence of the field's text in the cadena,
                            // not only the one at that position.
                            cadOriginal = cadOriginal.Replace(cadAux, string.Empty);

                            cadAux = partesCadOriAux[3];
                            cadOriginalAux = cadOriginalAux.Replace(cadAux, string.Empty);
                        }

                        if (cadOriginal.Equals(cadOriginalAux))
                        {
                            // Both locals are copied into the shared fields, and the one for the
                            // other version is null. _respuestaTimbradoPreProd and
                            // _respuestaTimbradoPreProdCFDIv33 keep whatever TimbrarCFD stored,
                            // and AnalizarRespuesta() checks those two first.
                            _respuestaTimbrado = respuestaTimbrado;
                            _respuestaTimbradoCFDIv33 = respuestaTimbradoCFDIv33;
                            resp = AnalizarRespuesta();
                        }
                        else
                        {
                            // The array has 12 slots like a stamping result, but only slots 0 to 2
                            // are set: the service code, its message, and the detailed message
                            // followed by a recovery hint.
                            resp = new string[12];
                            resp[0] = codigoRespuesta;
                            resp[1] = mensajeError;
                            // Matching is case-insensitive through ToUpper. Example: reference
                            // 'RECIBOS_NOMINA_X_42' splits into 4 parts, and the hint names folio
                            // 42, the last part.
                            if (pReferencia.ToUpper().Contains("RECIBOS_NOMINA"))
                            {
                                int totalCeldasRef = pReferencia.Split('_').Length;
                                resp[2] = mensajeErrorDetallado + ". Ejecuta el proceso 'Nómina,Utilerías,Comprobantes fiscales por internet,Recuperar XMLs con el folio " + pReferencia.Split('_')[totalCeldasRef - 1];
                            }
                            else
                            {
                                resp[2] = mensajeErrorDetallado + ". Comunícate a Pelnevex para recuperar la referencia.";
                            }
                        }
                    }

                }
                else
                {
                    // An unsuccessful lookup reply, with its code and messages, becomes the
                    // result.
                    _respuestaTimbrado = respuestaTimbrado;
                    _respuestaTimbradoCFDIv33 = respuestaTimbradoCFDIv33;
                    resp = AnalizarRespuesta();
                }

            }
            catch (System.Net.WebException ex)
            {
                // Exceptions here are logged under the name TimbrarCFD, the caller's name.
                resp = SalidaException(resp, ex, "TimbrarCFD");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "TimbrarCFD");
            }

            return resp;
        }
        #endregion

        #region Metodos que solo son usados por este programa y solo se llaman cuando es necesario
        /// <summary>
        /// Checks a payroll RFC with the 3.2 production client and returns 4 slots: slots 0 to 2
        /// hold error fields, and slot 3 holds 'Estado=VALIDO' or 'Estado=INVALIDO' and 'RFC=...'
        /// on two lines. There is no try block, so service exceptions reach the caller, and the
        /// shared response fields are untouched.
        /// </summary>
        public string[] ValidarRFCNomina(string RFC)
        {
            string[] resp = new string[4];

            TimbradoCFDIRef.RespuestaValidacionRFCNomina respuesta = _timbradoService.ValidarRFCNomina(_usuario, _password, RFC);
            if(respuesta != null)
            {
                resp[0] = string.Empty;
                resp[1] = string.Empty;
                resp[2] = string.Empty;

                string Estado = string.Empty;

                // A valid result needs RFCLocalizado true and Cancelado false. An unknown RFC is
                // reported with the RFC passed in, and a cancelled one with the RFC the service
                // returned.
                if (respuesta.RFCLocalizado & (respuesta.Cancelado == false))
                    Estado = "VALIDO";
                else
                {
                    Estado = "INVALIDO";
                    resp[0] = ((int)UtilityClass.ERRORES.RFC_NO_VALIDO).ToString();
                    resp[1] = UtilityClass.ERRORES.RFC_NO_VALIDO.ToString();
                    if (!respuesta.RFCLocalizado)
                        resp[2] = string.Format("El RFC {0} no fue localizado en la lista del PAC.", RFC);
                    else
                        resp[2] = string.Format("El RFC {0} se encuentra cancelado en la lista del PAC.", respuesta.RFC);
                  
                }

                // AppendLine puts Environment.NewLine between the two entries, and the last entry
                // has no line break.
                StringBuilder data = new StringBuilder();
                data.AppendLine(string.Format("Estado={0}", Estado));
                data.Append(string.Format("RFC={0}", respuesta.RFC));

                resp[3] = data.ToString();
            }
            else
            {
                // A null reply sets ERROR_TIMBRADO as a number and a name, with empty detail and
                // data.
                resp[0] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                resp[1] = UtilityClass.ERRORES.ERROR_TIMBRADO.ToString();
                resp[2] = string.Empty;
                resp[3] = string.Empty;
            }

            return resp;
        }
        #endregion

        #region Funciones y métodos privados
        /// <summary>
        /// Produces the cadena original of an XML string by running it through
        /// cadenaoriginal_3_2_local.xslt from the current directory, for every CFDI version. Any
        /// failure, including a missing XSLT or malformed XML, returns an empty string.
        /// </summary>
        private String CadenaOriginal(String contenidoXML)
        {
            String cadenaOrig = String.Empty;

            try
            {
                // The temporary file name depends only on the current directory and the user name,
                // so overlapping calls from the same user and directory share one file; it is
                // deleted only after a successful transform.
                String nombreArchivo = Environment.CurrentDirectory + @"\" + Environment.UserName + "_tmp.xml";

                File.WriteAllText(nombreArchivo, contenidoXML);

                StreamReader reader = new StreamReader(nombreArchivo);

                // The XML is read with no resolver and with DTD processing prohibited, so a
                // document with a DTD throws and yields an empty result. The reader can be closed
                // right after because XPathDocument loads the whole document when it is built.
                XPathDocument docValido = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit }));
                reader.Close();
                XslCompiledTransform _transformador = new XslCompiledTransform();

                _transformador.Load(Environment.CurrentDirectory + @"\cadenaoriginal_3_2_local.xslt");

                StringWriter caout = new StringWriter();

                XmlTextWriter store = new XmlTextWriter(caout);

                // The transform writes through an XmlTextWriter into the StringWriter, whose text
                // becomes the cadena.
                _transformador.Transform(docValido, null, store);

                cadenaOrig = caout.ToString();

                System.IO.File.Delete(nombreArchivo);
            }
            catch (Exception)
            {
                // Swallowing the exception makes an empty string the failure signal that
                // ObtenerXMLReferenciaUnica tests for.
                cadenaOrig = String.Empty;
            }

            return cadenaOrig;
        }

        /// <summary>
        /// Metodo que verifica una cadena y cambia los caracteres especiales que no son soportados 
        /// por los CFDI por los homologos
        /// </summary>
        /// <param name="strCadena">Cadena a verificar</param>
        /// <returns>Cadena con los cambions</returns>
        public string VerificarCadena(string strCadena)
        {
            // Turns entity-style codes back into characters and trims the result; null or empty
            // input returns an empty string. The replacements run in this order, so '&amp;' is
            // decoded first and its output can form another code: '&amp;lt;' becomes '&lt;' and
            // then '<'.
            if(!string.IsNullOrEmpty(strCadena))
            {
                if (strCadena.Contains("&amp;"))
                    strCadena = strCadena.Replace("&amp;", "&");

                if (strCadena.Contains("&quot;"))
                    strCadena = strCadena.Replace("&quot;", "\"");

                if (strCadena.Contains("&lt;"))
                    strCadena = strCadena.Replace("&lt;", "<");

                if (strCadena.Contains("&gt;"))
                    strCadena = strCadena.Replace("&gt;", ">");

                // '&apos;' is mapped to a backtick, not to an apostrophe.
                if (strCadena.Contains("&apos;"))
                    strCadena = strCadena.Replace("&apos;", "`");

                // The remaining codes are case-sensitive, so '&A;' gives 'Á' and '&a;' gives 'á';
                // the ENE forms give 'Ñ' and 'ñ'.
                if (strCadena.Contains("&A;"))
                    strCadena = strCadena.Replace("&A;", "Á");

                if (strCadena.Contains("&a;"))
                    strCadena = strCadena.Replace("&a;", "á");

                if (strCadena.Contains("&E;"))
                    strCadena = strCadena.Replace("&E;", "É");

                if (strCadena.Contains("&e;"))
                    strCadena = strCadena.Replace("&e;", "é");

                if (strCadena.Contains("&I;"))
                    strCadena = strCadena.Replace("&I;", "Í");

                if (strCadena.Contains("&i;"))
                    strCadena = strCadena.Replace("&i;", "í");

                if (strCadena.Contains("&O;"))
                    strCadena = strCadena.Replace("&O;", "Ó");

                if (strCadena.Contains("&o;"))
                    strCadena = strCadena.Replace("&o;", "ó");

                if (strCadena.Contains("&U;"))
                    strCadena = strCadena.Replace("&U;", "Ú");

                if (strCadena.Contains("&u;"))
                    strCadena = strCadena.Replace("&u;", "ú");

                if (strCadena.Contains("&ENE;"))
                    strCadena = strCadena.Replace("&ENE;", "Ñ");

                if (strCadena.Contains("&ene;"))
                    strCadena = strCadena.Replace("&ene;", "ñ");

                // Trim runs after all replacements, on the decoded text.
                strCadena = strCadena.Trim();

                return strCadena;
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses a cancellation result given as a string array. An empty slot 0 means the last
        /// slot holds an XML reply whose Folios elements describe each folio; otherwise slot 0
        /// holds 'code|message'. The result uses the same 10-slot layout as the other cancellation
        /// overloads.
        /// </summary>
        private String[] AnalizarRespuesta(String[] res)
        {
            String[] resp = new String[10];

            if (String.IsNullOrEmpty(res[0]))
            {
                // Slot 4 receives this raw XML, so the caller keeps the per-folio detail.
                StringBuilder sbValue = new StringBuilder(res[res.Length - 1]);
                
                StringBuilder campos = null;

                //regresa el detalle de cada cfd en el mismo orden que la solicitud
                resp[4] = sbValue.ToString();
                XmlDocument xml = new System.Xml.XmlDocument();
                xml.XmlResolver = null;
                // With a null resolver, no external resources are fetched while loading; malformed
                // XML throws to the caller because this method has no try block.
                xml.LoadXml(sbValue.ToString());
                Boolean error = false;
                XmlNodeList folios = xml.GetElementsByTagName("Folios");
                campos = new StringBuilder("\r\n");
                foreach (XmlNode folio in folios)
                {
                    XmlNodeList l_folioContent = folio.ChildNodes;
                    foreach (XmlNode content in l_folioContent)
                    {
                        // Every child's text is written followed by '|', with one line per Folios
                        // element, and the description of an EstatusUUID value is appended right
                        // after its '|'. Example: children 'U1' and EstatusUUID '202' give
                        // 'U1|202|El CFDI ya había sido cancelado previamente.'
                        campos.AppendFormat("{0}|", content.InnerText);
                        if (content.Name.ToUpper() == "ESTATUSUUID")
                        {
                            error = this.AsignarDescripcionError(campos, content.InnerText, error);
                        }
                    }
                    campos.Append("\r\n");
                }
                
                //cuando viene algún error se muestra  su detalle
                if (error)
                {
                    resp[0] = ((int)UtilityClass.ERRORES.ERROR_CANCELACION).ToString();
                    resp[1] = string.Empty;
                    resp[2] = campos.ToString();
                }
                else
                {
                    resp[0] = "0";
                    resp[1] = string.Empty;
                    resp[2] = campos.ToString();
                }
            }
            else
            {
                // Slot 0 must contain '|', or the second index throws. Example: '301|Error' gives
                // code 301 and message Error.
                resp[0] = res[0].Split('|')[0];
                resp[1] = res[0].Split('|')[1];
                resp[2] = string.Empty;
            }

            return resp;
        }

        /// <summary>
        /// Metodo que se encarga de analizar la respuesta de la cancelacion y colocarla en el
        /// formato del proveedor
        /// </summary>
        /// <param name="respCancel">Objeto con la respuesta de la cancelacion</param>
        /// <returns>Arreglo con la respuesta estandar del comportamiento</returns>
        private String[] AnalizarRespuesta(TimbradoCFDIRef.RespuestaCancelacion respCancel)
        {
            // Writes one line per folio, 'UUID|code|message', after a leading line break. Any code
            // other than 201 marks the whole result as ERROR_CANCELACION; otherwise slot 0 is '0'.
            // An empty list gives '0' and a detail holding only the line break. A null
            // DetallesCancelacion makes ToList throw into the calling method's catch.
            String[] resp = new String[10];
            Boolean error = false;
            StringBuilder campos = new StringBuilder("\r\n");
            List<TimbradoCFDIRef.DetalleCancelacion> detallesCancelacion = respCancel.DetallesCancelacion.ToList<TimbradoCFDIRef.DetalleCancelacion>();         

            foreach (var folio in detallesCancelacion)
            {
                // Example: codes 201 and 202 mark an error, while codes 201 and 201 give '0'.
                if (folio.CodigoResultado != "201")
                    error = true;

                campos.AppendFormat("{0}|{1}|{2}", folio.UUID, folio.CodigoResultado, folio.MensajeResultado);
                
                campos.Append("\r\n");
            }

            //cuando viene algún error se muestra  su detalle
            if (error)
            {
                resp[0] = ((int)UtilityClass.ERRORES.ERROR_CANCELACION).ToString();
                resp[1] = string.Empty;
                resp[2] = campos.ToString();
            }
            else
            {
                resp[0] = "0";
                resp[1] = string.Empty;
                resp[2] = campos.ToString();
            }

            return resp;
        }

        /// <summary>
        /// Same parsing as the 3.2 overload, applied to the 3.3 reply types.
        /// </summary>
        private String[] AnalizarRespuesta(TimbradoCFDIv33Ref.RespuestaCancelacion respCancel)
        {
            String[] resp = new String[10];
            Boolean error = false;
            StringBuilder campos = new StringBuilder("\r\n");
            List<TimbradoCFDIv33Ref.DetalleCancelacion> detallesCancelacion = respCancel.DetallesCancelacion.ToList<TimbradoCFDIv33Ref.DetalleCancelacion>();

            foreach (var folio in detallesCancelacion)
            {
                if (folio.CodigoResultado != "201")
                    error = true;

                campos.AppendFormat("{0}|{1}|{2}", folio.UUID, folio.CodigoResultado, folio.MensajeResultado);

                campos.Append("\r\n");
            }

            //cuando viene algún error se muestra  su detalle
            if (error)
            {
                resp[0] = ((int)UtilityClass.ERRORES.ERROR_CANCELACION).ToString();
                resp[1] = string.Empty;
                resp[2] = campos.ToString();
            }
            else
            {
                resp[0] = "0";
                resp[1] = string.Empty;
                resp[2] = campos.ToString();
            }

            return resp;
        }

        /// <summary>
        /// Metodo que se encarga de analizar la respuesta de la consulta de los creditos y colocarla en el
        /// formato del proveedor
        /// </summary>
        /// <param name="respCred">Objeto con la respuesta de la consulta de creditos</param>
        /// <returns>Arreglo con la respuesta estandar del comportamiento</returns>
        private String[] AnalizarRespuesta(TimbradoCFDIRef.RespuestaCreditos respCred)
        {
            // An unsuccessful reply sets ERROR_TIMBRE_NO_INFO, with the service message in slot 2.
            // A null reply or package list throws inside the try and goes through SalidaException,
            // which may return null.
            String[] resp = new String[10];
            try
            {
                if (respCred.OperacionExitosa)
                {
                    StringBuilder campos = new StringBuilder("\r\n");
                    List<TimbradoCFDIRef.DetallesPaqueteCreditos> detallesPaquetes = respCred.Paquetes.ToList<TimbradoCFDIRef.DetallesPaqueteCreditos>();

                    int creditos = 0;
                    foreach (var paquete in detallesPaquetes)
                    {
                        // Remaining stamps are summed over all packages into slot 3; for example,
                        // packages with 100 and 40 remaining give '140'.
                        creditos = creditos + paquete.TimbresRestantes;
                    }

                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    resp[3] = creditos.ToString();
                }
                else
                {
                    resp[0] = ((int)UtilityClass.ERRORES.ERROR_TIMBRE_NO_INFO).ToString();
                    resp[1] = string.Empty;
                    resp[2] = respCred.MensajeError;
                }
            }
            catch (InvalidOperationException ex)
            {
                resp = SalidaException(resp, ex, "AnalizarRespuesta");
            }
            catch (Exception ex)
            {
                resp = SalidaException(resp, ex, "AnalizarRespuesta");
            }

            return resp;
        }

        /// <summary>
        /// Formats a stamping-style reply from the first non-null response field. The order is 3.2
        /// test, 3.3 test, 3.3 production, then 3.2 production, and all null gives ERROR_TIMBRADO.
        /// Success fills 12 slots: slot 3 holds the XML, 6 the UUID, 8 SelloCFD, 9
        /// NumeroCertificadoSAT and 10 SelloSAT. Slots 4, 5 and 7 hold fixed labels, and slot 11
        /// stays null. Failure fills slots 0 to 2 with code, message and detail.
        /// </summary>
        private String[] AnalizarRespuesta()
        {
            String[] resp = new String[12];

            if(_respuestaTimbradoPreProd != null)
            {
                // Success is OperacionExitosa or code 800, and `|` evaluates both sides; a success
                // reply must carry Timbre, or the lines below throw into the caller's catch.
                if (_respuestaTimbradoPreProd.OperacionExitosa | _respuestaTimbradoPreProd.CodigoRespuesta == "800" )
                {
                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    // The XML and the seals pass through the duplicate-removal helpers, which
                    // throw on a null value.
                    resp[3] = this.EliminarDuplicidadCertificadoSelloXML(_respuestaTimbradoPreProd.XMLResultado);
                    // These three slots hold fixed text, not data from the reply.
                    resp[4] = "cadena timbre";
                    resp[5] = "version cer";
                    resp[6] = _respuestaTimbradoPreProd.Timbre.UUID;
                    resp[7] = "fecha cer";
                    resp[8] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoPreProd.Timbre.SelloCFD);
                    resp[9] = _respuestaTimbradoPreProd.Timbre.NumeroCertificadoSAT;
                    resp[10] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoPreProd.Timbre.SelloSAT);
                }
                else
                {
                    resp[0] = _respuestaTimbradoPreProd.CodigoRespuesta;
                    resp[1] = _respuestaTimbradoPreProd.MensajeError;
                    resp[2] = _respuestaTimbradoPreProd.MensajeErrorDetallado;
                }

            }
            else if(_respuestaTimbradoPreProdCFDIv33 != null)
            {
                if (_respuestaTimbradoPreProdCFDIv33.OperacionExitosa | _respuestaTimbradoPreProdCFDIv33.CodigoRespuesta == "800")
                {
                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    resp[3] = this.EliminarDuplicidadCertificadoSelloXML(_respuestaTimbradoPreProdCFDIv33.XMLResultado);
                    resp[4] = "cadena timbre";
                    resp[5] = "version cer";
                    resp[6] = _respuestaTimbradoPreProdCFDIv33.Timbre.UUID;
                    resp[7] = "fecha cer";
                    resp[8] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoPreProdCFDIv33.Timbre.SelloCFD);
                    resp[9] = _respuestaTimbradoPreProdCFDIv33.Timbre.NumeroCertificadoSAT;
                    resp[10] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoPreProdCFDIv33.Timbre.SelloSAT);
                }
                else
                {
                    resp[0] = _respuestaTimbradoPreProdCFDIv33.CodigoRespuesta;
                    resp[1] = _respuestaTimbradoPreProdCFDIv33.MensajeError;
                    resp[2] = _respuestaTimbradoPreProdCFDIv33.MensajeErrorDetallado;
                    // On failure, 3.3 replies append a line 'Confirmacion=' followed by
                    // CodigoConfirmacion to the detail; 3.2 replies do not.
                    resp[2] = resp[2] + string.Format("\nConfirmacion={0}", _respuestaTimbradoPreProdCFDIv33.CodigoConfirmacion);
                }
            }
            else if (_respuestaTimbradoCFDIv33 != null)
            {
                if (_respuestaTimbradoCFDIv33.OperacionExitosa | _respuestaTimbradoCFDIv33.CodigoRespuesta == "800")
                {
                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    resp[3] = this.EliminarDuplicidadCertificadoSelloXML(_respuestaTimbradoCFDIv33.XMLResultado);
                    resp[4] = "cadena timbre";
                    resp[5] = "version cer";
                    resp[6] = _respuestaTimbradoCFDIv33.Timbre.UUID;
                    resp[7] = "fecha cer";
                    resp[8] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoCFDIv33.Timbre.SelloCFD);
                    resp[9] = _respuestaTimbradoCFDIv33.Timbre.NumeroCertificadoSAT;
                    resp[10] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbradoCFDIv33.Timbre.SelloSAT);
                }
                else
                {
                    resp[0] = _respuestaTimbradoCFDIv33.CodigoRespuesta;
                    resp[1] = _respuestaTimbradoCFDIv33.MensajeError;
                    resp[2] = _respuestaTimbradoCFDIv33.MensajeErrorDetallado;
                    resp[2] = resp[2] + string.Format("\nConfirmacion={0}", _respuestaTimbradoCFDIv33.CodigoConfirmacion);
                }
            }
            else if (_respuestaTimbrado != null)
            {
                if (_respuestaTimbrado.OperacionExitosa | _respuestaTimbrado.CodigoRespuesta == "800" )
                {
                    resp[0] = string.Empty;
                    resp[1] = string.Empty;
                    resp[2] = string.Empty;
                    resp[3] = this.EliminarDuplicidadCertificadoSelloXML(_respuestaTimbrado.XMLResultado);
                    resp[4] = "cadena timbre";
                    resp[5] = "version cer";
                    resp[6] = _respuestaTimbrado.Timbre.UUID;
                    resp[7] = "fecha cer";
                    resp[8] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbrado.Timbre.SelloCFD);
                    resp[9] = _respuestaTimbrado.Timbre.NumeroCertificadoSAT;
                    resp[10] = this.EliminarDuplicidadCertificadoSello(_respuestaTimbrado.Timbre.SelloSAT);
                }
                else
                {
                    resp[0] = _respuestaTimbrado.CodigoRespuesta;
                    resp[1] = _respuestaTimbrado.MensajeError;
                    resp[2] = _respuestaTimbrado.MensajeErrorDetallado;
                }

            }
            else
            {
                // With no stored reply, slot 0 gets the ERROR_TIMBRADO number and slot 1 its name.
                resp[0] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                resp[1] = UtilityClass.ERRORES.ERROR_TIMBRADO.ToString();
                resp[2] = string.Empty;
            }

            return resp;
        }


        /// <summary>
        /// Shortens the value of the Certificado attribute, the Sello attribute and the SelloCFD
        /// attributes that carry the same seal text, using EliminarDuplicidadCertificadoSello, and
        /// writes the shortened values back into the XML.
        /// </summary>
        private String EliminarDuplicidadCertificadoSelloXML(string contenidoXML)
        {
            string cert = "Certificado";

            // The search text is ' Certificado="'. The leading space keeps it from matching inside
            // NoCertificado, and the lower-case form is tried when the capitalized one is missing.
            cert = string.Format(" {0}=\"", cert);

            int inicioPos = contenidoXML.IndexOf(cert);

            if (inicioPos < 0)
            {
                cert = cert.ToLower();
                inicioPos = contenidoXML.IndexOf(cert);
            }


            if (inicioPos >= 0)
            {
                int finPos = contenidoXML.IndexOf("\"", inicioPos + cert.Length);
                // The value runs from after the opening quote to the next quote; a missing closing
                // quote gives finPos -1, and Substring throws.
                String aux = contenidoXML.Substring(inicioPos + cert.Length, finPos - inicioPos - cert.Length);

                // Every occurrence of the value text in the document is removed, which leaves each
                // attribute that held it empty.
                contenidoXML = contenidoXML.Replace(aux, string.Empty);

                aux = EliminarDuplicidadCertificadoSello(aux);

                // The shortened value is then inserted after every occurrence of the attribute
                // prefix, so every element with that attribute receives it.
                contenidoXML = contenidoXML.Replace(cert, cert + aux);
            }

            cert = "Sello";
            cert = string.Format(" {0}=\"", cert);

            // ' Sello="' does not match ' SelloCFD="' or ' SelloSAT="', because the quote must
            // follow Sello directly.
            inicioPos = contenidoXML.IndexOf(cert);

            if (inicioPos < 0)
            {
                cert = cert.ToLower();
                inicioPos = contenidoXML.IndexOf(cert);
            }


            if (inicioPos >= 0)
            {
                int finPos = contenidoXML.IndexOf("\"", inicioPos + cert.Length);
                String aux = contenidoXML.Substring(inicioPos + cert.Length, finPos - inicioPos - cert.Length);

                contenidoXML = contenidoXML.Replace(aux, string.Empty);


                aux = EliminarDuplicidadCertificadoSello(aux);

                contenidoXML = contenidoXML.Replace(cert, cert + aux);

                // Removing the Sello value also emptied any SelloCFD attribute with the same text,
                // so the shortened seal is inserted there too.
                cert = "SelloCFD";
                cert = string.Format(" {0}=\"", cert);

                contenidoXML = contenidoXML.Replace(cert, cert + aux);
                // A TimbreFiscalDigital 1.0 names it selloCFD
                contenidoXML = contenidoXML.Replace(" selloCFD=\"", " selloCFD=\"" + aux);
            }

            return contenidoXML;
        }

        /// <summary>
        /// Elimina la duplicidad del certificado.
        /// </summary>
        /// <param name="certificadoSello">Sello o certificado.</param>
        private String EliminarDuplicidadCertificadoSello(string certificadoSello)
        {
            // Values of 100 characters or fewer are returned unchanged, while longer ones are cut
            // where their first 100 characters appear again at index 100 or later. Example: a
            // 150-character text repeated to 300 characters has its prefix again at 150, so the
            // first 150 are kept. A null argument throws.
            if (certificadoSello.Length > 100)
            {
                string val = certificadoSello.Substring(0, 100);
                int pos = certificadoSello.IndexOf(val, 100);
                if (pos >= 0)
                    certificadoSello = certificadoSello.Substring(0, pos);
            }

            return certificadoSello;
        }

        /// <summary>
        /// Metodo que se encarga de asignar la descripcion al mensaje de error
        /// </summary>
        /// <param name="sbResCan">Objeto que retorna los mensajes armados</param>
        /// <param name="uuidErrorValue">Valor que se le asigna al mensaje en base a su codigo</param>
        /// <param name="error">Booleano que indica si fue o no error</param>
        /// <returns>Booleano indicando si hubo un error en la transaccion</returns>
        private Boolean AsignarDescripcionError(StringBuilder sbResCan, string uuidErrorValue, Boolean error)
        {
            // Starts from the flag passed in, so once a folio has set it, later folios cannot
            // clear it.
            Boolean errorAux = error;

            // Codes 200 and 201 add their text without touching the flag. Codes 202 to 205, 402
            // and 500 add text and set the flag. Any other code adds nothing and keeps the flag.
            switch (uuidErrorValue)
            {
                case ("200"):
                    sbResCan.Append("El proceso de cancelación se ha completado correctamente.");
                    break;

                case ("201"):
                    sbResCan.Append("El folio se ha cancelado con éxito.");
                    break;

                case ("202"):
                    sbResCan.Append("El CFDI ya había sido cancelado previamente.");
                    errorAux = true;
                    break;

                case ("203"):
                    sbResCan.Append("UUID no corresponde al emisor.");
                    errorAux = true;
                    break;

                case ("204"):
                    sbResCan.Append("El CFDI no aplica para cancelación.");
                    errorAux = true;
                    break;

                case ("205"):
                    sbResCan.Append("El UUID no existe o no ha sido procesado por el SAT.");
                    errorAux = true;
                    break;
                case ("402"):
                    sbResCan.Append("El Contribuyente no se encuentra el la LCO o la validez de obligaciones se reporta como negativa.");
                    errorAux = true;
                    break;

                case ("500"):
                    sbResCan.Append("Han ocurrido errores que no han permitido completar el proceso de cancelación.");
                    errorAux = true;
                    break;

                default:
                    break;
            }
            return errorAux;
        }
        #endregion

        #region Funciones para la validacion del certificado del servidor y el cliente

        /// <summary>
        /// Funcion de validacion de certificado para las conexiones ssl.
        /// Solo acepta el certificado del servidor cuando no se encontraron errores en su validacion.
        /// </summary>
        public static bool ValidateServerCertificate(
                   object sender,
                   System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                   System.Security.Cryptography.X509Certificates.X509Chain chain,
                   System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Returns true only when TLS validation reported no errors; false makes the handshake
            // fail, and the service call then throws into the calling method's catch.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion

        #region Metodo de salida de excepciones
        /// <summary>
        /// Turns a network exception into the result array. With _conSalida, the error goes to the
        /// log and the output file through UtilityClass and the method returns null, so callers can
        /// receive null. Without it, the array comes back with 'false' in slot 0, the
        /// ERROR_TIMBRADO number in slot 1 and the error text in slot 2.
        /// </summary>
        private string[] SalidaException(string[] resp, WebException ex, string nomMetodo)
        {
            string complemento = string.Empty;

            if (_conSalida)
            {
                UtilityClass utilerias = new UtilityClass(_pathApp);

                // The proxy hint is added whenever a proxy was given, whatever the actual cause of
                // the failure.
                if (_proxy != null)
                    complemento = ", es posible que su configuración proxy sea incorrecta";

                utilerias.GuardarLog(string.Format("\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, complemento, nomMetodo, ex.StackTrace), UtilityClass.ERRORES.ERROR_TIMBRADO.ToString(), -1, true, true);
                // A null array becomes three slots. An existing array, such as the 10-slot one
                // from CancelarCfdis, keeps its later slots and has slots 0 to 2 overwritten.
                if (resp == null)
                    resp = new String[] { "false", "", "" };

                resp[0] = "false";
                resp[1] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                resp[2] = UtilityClass.ERRORES.ERROR_TIMBRADO.ToString();

                // GuardarSalida writes the array before it is dropped, and the method then returns
                // null.
                utilerias.GuardarSalida(resp, new StringBuilder(), _pathApp, true);
                resp = null;
            }
            else
            {
                if (_proxy != null)
                    complemento = ", es posible que su configuración proxy sea incorrecta";

                if (resp == null)
                    resp = new String[] { "false", "", "" };

                resp[0] = "false";
                resp[1] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                // The detail text holds the error name, the message with the proxy hint, the
                // method name and the stack trace on separate lines.
                resp[2] = string.Format("\r\n {4 }\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, complemento, nomMetodo, ex.StackTrace, UtilityClass.ERRORES.ERROR_TIMBRADO.ToString());
            }

            return resp;
        }

        /// <summary>
        /// Same handling as the WebException overload, without the proxy hint; each catch block
        /// picks its overload by the static type of the exception it catches.
        /// </summary>
        private string[] SalidaException(string[] resp, Exception ex, string nomMetodo)
        {
            if (_conSalida)
            {
                UtilityClass utilerias = new UtilityClass(_pathApp);
                utilerias.GuardarLog(string.Format("\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace), UtilityClass.ERRORES.ERROR_TIMBRADO.ToString(), -1, true, true);
                if (resp == null)
                    resp = new String[] { "false", "", "" };

                resp[0] = "false";
                resp[1] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                resp[2] = UtilityClass.ERRORES.ERROR_TIMBRADO.ToString();

                utilerias.GuardarSalida(resp, new StringBuilder(), _pathApp, true);

                resp = null;
            }
            else
            {
                if (resp == null)
                    resp = new String[] { "false", "", "" };

                resp[0] = "false";
                resp[1] = ((int)UtilityClass.ERRORES.ERROR_TIMBRADO).ToString();
                resp[2] = string.Format("\r\n{3}\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace, UtilityClass.ERRORES.ERROR_TIMBRADO.ToString());
            }

            return resp;
        }
#endregion
    }
}
