/*
 * Wraps the DERIP retention stamping SOAP client. Both constructors store the credentials and call
 * GenerarBinding, which builds the HTTPS binding and the single WSRetencionClient that every later
 * call reuses. TimbrarRetencion and CancelarRetenciones call the service and flatten the reply
 * into a string array whose layout shows success or failure. Any exception goes to
 * SalidaException, which either writes a log and an output file and returns null, or puts the
 * error text into the array, depending on which constructor was used.
 */
using System;
using System.Linq;
using System.ServiceModel;
using ConsoleUtilityLibrary;
using EvdaTra.TimbradoDERIPRef;
using System.Text;

namespace EvdaTra
{
    #region TimbradoDERIP2015Class
    public class TimbradoDERIP2015Class
    {
        #region Campos
        private String _usuario = String.Empty;
        private String _password = String.Empty;
        private String _pathApp = String.Empty;
        /// <summary>
        /// Read only by SalidaException: true sends errors to files under _pathApp, false returns
        /// them inside the array; only the two-argument constructor clears it.
        /// </summary>
        private Boolean _conSalida = true;
        /// <summary>
        /// Set by GenerarBinding in both constructors and reused for every call made by this
        /// instance.
        /// </summary>
        private WSRetencionClient _timbradoService = null;
        #endregion Campos

        #region Constructores
        /// <summary>
        /// Crea el cliente de timbrado con salida a archivo en la ruta indicada
        /// </summary>
        /// <param name="pathApp">Ruta de la aplicación</param>
        /// <param name="usuario">Usuario del servicio de timbrado</param>
        /// <param name="password">Password del servicio de timbrado</param>
        public TimbradoDERIP2015Class(string pathApp, string usuario, string password)
        {
            _pathApp = pathApp;
            _usuario = usuario;
            _password = password;
            GenerarBinding();
        }

        /// <summary>
        /// Crea el cliente de timbrado sin salida a archivo
        /// </summary>
        /// <param name="usuario">Usuario del servicio de timbrado</param>
        /// <param name="password">Password del servicio de timbrado</param>
        public TimbradoDERIP2015Class(string usuario, string password)
        {
            _usuario = usuario;
            _password = password;
            // With no path there is nowhere to write, so errors come back to the caller inside the
            // array.
            _conSalida = false;
            GenerarBinding();
        }
        #endregion Constructores

        #region Métodos
        /// <summary>
        /// Timbra XML DERIP en el PAC
        /// </summary>
        /// <param name="pXmlData">XML de Retenciones e Información de Pagos(Dividendos)</param>
        /// <param name="pReferencia">Referencia del timbrado</param>
        /// <returns>Array de Cadenas con la respuesta analizada del PAC.</returns>
        public string[] TimbrarRetencion(StringBuilder pXmlData, string pReferencia)
        {
            // Stays null until the reply is parsed, so an exception raised before that hands
            // SalidaException a null array and it creates a three-element one.
            String[] _salida = null;
            try
            {
                RespuestaRetencion _resTimbrado = null;
                _resTimbrado = _timbradoService.TimbrarRetencion(
                                _usuario, _password, pXmlData.ToString(), pReferencia);
                // A null reply, or a successful one without Timbre, throws inside
                // AnalizarRespuesta and ends in the catch blocks below.
                _salida = AnalizarRespuesta(_resTimbrado);
            }
            catch (System.Net.WebException wbEx)
            {
                _salida = SalidaException(_salida, wbEx, "TimbrarRetencion");
            }
            catch (Exception ex)
            {
                _salida = SalidaException(_salida, ex, "TimbrarRetencion");
            }
            // Is null when this instance writes to files and an exception occurred, so callers
            // must check for null before indexing.
            return _salida;
        }

        /// <summary>
        /// Cancela timbres
        /// </summary>
        /// <param name="pRfcEmisor">El RFC del emisor</param>
        /// <param name="pLstDerips">Lista de UUID's (Atributos FolioFiscalOrig)
        /// a cancelar</param>
        /// <param name="pCertifPkcs12x64">Certificado PKCS12 en Base64</param>
        /// <param name="pPassPkcs12">Password del certificado</param>
        /// <returns>Array de Cadenas. Elemento 0:CodigoError (-25, 0:ok)
        /// 1:Mensaje; 2:Resultado por UUID;</returns>
        public string[] CancelarRetenciones(string pRfcEmisor, 
            System.Collections.Generic.List<string> pLstDerips, string pCertifPkcs12x64, string pPassPkcs12)
        {
            String[] _salida = null;
            try
            {
                Boolean _bErrorCancel = false;
                StringBuilder _sbInfCancel = new StringBuilder();

                RespuestaCancelacion _objRespCancel = null;
                // A single UUID goes through CancelarUnaRetencion as a plain string; any other
                // count, zero included, sends the list as an array. A null list throws on Count
                // and ends in SalidaException.
                if (pLstDerips.Count == 1)
                {
                    _objRespCancel = _timbradoService.CancelarUnaRetencion(_usuario, 
                    _password, pRfcEmisor, pLstDerips[0], pCertifPkcs12x64, pPassPkcs12);
                }
                else
                {
                    _objRespCancel = _timbradoService.CancelarRetenciones(_usuario, 
                    _password, pRfcEmisor, pLstDerips.ToArray(), pCertifPkcs12x64, pPassPkcs12);
                }

                _salida = new String[3];

                var _lstResCan = (_objRespCancel != null && _objRespCancel.DetallesCancelacion != null)
                    ? _objRespCancel.DetallesCancelacion.ToList() : null;
                if (_lstResCan != null)
                {
                    // The text starts with a line break, so two results give an empty line
                    // followed by two "UUID|code|message" lines in _salida[2].
                    _sbInfCancel.AppendLine(String.Empty);
                    foreach (var _fcRes in _lstResCan)
                    {
                        // One code other than "1201" marks the whole batch as failed, yet every
                        // result is still written, so the caller can see which UUIDs failed.
                        if (_fcRes.CodigoResultado != "1201") { _bErrorCancel = true; }

                        _sbInfCancel.AppendLine(String.Format("{0}|{1}|{2}", _fcRes.UUID, _fcRes.CodigoResultado,
                            _fcRes.MensajeResultado));                        
                    }
                    // An empty detail array never sets the flag, so it reports "0" with only the
                    // leading blank line.
                    if (_bErrorCancel)
                    {
                        _salida[0] = ((Int32)ConsoleUtilityLibrary.UtilityClass.ERRORES.C2LDERIPRefallida_0x19).ToString();
                        _salida[1] = String.Empty;
                        _salida[2] = _sbInfCancel.ToString();
                    }
                    else
                    {
                        _salida[0] = "0";
                        _salida[1] = String.Empty;
                        _salida[2] = _sbInfCancel.ToString();
                    }

                }
                else
                {
                    // A missing reply or missing detail list uses the same code as a partial
                    // failure, but carries a message and no per-UUID text.
                    _salida[0] = ((Int32)ConsoleUtilityLibrary.UtilityClass.ERRORES.C2LDERIPRefallida_0x19).ToString();
                    _salida[1] = "El WS no respondio a la petición.";
                    _salida[2] = String.Empty;
                }
            }
            catch (System.Net.WebException wbEx)
            {
                _salida = SalidaException(_salida, wbEx, "CancelarRetenciones");
            }
            catch (Exception ex)
            {
                _salida = SalidaException(_salida, ex, "CancelarRetenciones");
            }
            return _salida;
        }

        #endregion Métodos

        #region Utils
        /// <summary>
        /// Configura el binding y el cliente del servicio de timbrado
        /// </summary>
        private void GenerarBinding()
        {
            // Loads the named binding "soapHttpEndpoint" from the application configuration, and
            // the settings below override it; if that name is absent, construction fails.
            BasicHttpBinding _binding = new BasicHttpBinding("soapHttpEndpoint");
            // Buffered transfer mode requires MaxBufferSize to equal MaxReceivedMessageSize, so
            // both are set to Int32.MaxValue; raising only one would fail when the channel is
            // built.
            _binding.MaxBufferSize = Int32.MaxValue;
            _binding.MaxBufferPoolSize = Int64.MaxValue;
            _binding.MaxReceivedMessageSize = Int32.MaxValue;
            _binding.MessageEncoding = WSMessageEncoding.Text;
            _binding.TextEncoding = Encoding.UTF8;
            _binding.TransferMode = TransferMode.Buffered;
            _binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
            _binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            _binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            _binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            _binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
            // Transport security means the configured address must use https; an http address
            // makes creating the channel fail.
            _binding.Security.Mode = BasicHttpSecurityMode.Transport;
            // Reads the address from the appSettings key urlWSRetencion and uses the built-in
            // default address only when that key is missing.
            _timbradoService = new WSRetencionClient(_binding,
                new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlWSRetencion"] ?? "https://ws.pac.example/WSRetencion.svc"));
        }

        /// <summary>
        /// Ejecuta error por excepción
        /// </summary>
        /// <param name="resp">Array a utilizar para la salida</param>
        /// <param name="ex">Excepción</param>
        /// <param name="nomMetodo">Método donde se genera la excepción</param>
        private String[] SalidaException(String[] resp, Exception ex, String nomMetodo)
        {
            // Index 0 always ends up "false", overwriting any code already there, so callers spot
            // an exception by that value.
            if (resp == null)
            {
                resp = new String[] { "false", "", "" };
            }

            resp[0] = "false";

            // In file mode the message, method name and stack trace are logged, the array gets the
            // numeric code and name of D2LGenericErrorEnMetodo_0x1 and is written by
            // GuardarSalida, and null is returned.
            if (_conSalida)
            {
                UtilityClass _utility = new UtilityClass(_pathApp);
                _utility.GuardarLog(String.Format("\r\n{0} -- En {1}\r\n{2}", ex.Message, 
                        nomMetodo, ex.StackTrace), UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1.ToString(), 
                        (Int32)UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1, true, true);
                resp[1] = ((Int32)UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1).ToString();
                resp[2] = UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1.ToString();
                _utility.GuardarSalida(resp, new StringBuilder(), _pathApp, true);
                resp = null;
            }
            else
            {
                // Without files the same code goes in index 1, and index 2 holds the code name,
                // message, method and stack trace, so the caller gets every detail.
                resp[1] = ((Int32)UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1).ToString();
                resp[2] = String.Format("\r\n{3}\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace,
                        UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1.ToString());
            }
            return resp;
        }

        /// <summary>
        /// Recupera y filtra la respuesta de ConsultarCreditosRetencion
        /// </summary>
        String[] AnalizarRespuesta(RespuestaCreditos respCred)
        {
            String[] _respuesta = new String[10];
            try
            {
                if (respCred.OperacionExitosa)
                {
                    // A successful reply with null Paquetes makes ToList throw
                    // ArgumentNullException, which the general catch below handles.
                    var _lstPaquetes = respCred.Paquetes.ToList();
                    Int32 _iTimbresRestantes = 0;
                    foreach (DetallesPaqueteCreditos _paq in _lstPaquetes)
                    {
                        // Remaining stamps are summed over all packages; for example, packages
                        // with 120 and 30 left give "150" in index 3.
                        _iTimbresRestantes += _paq.TimbresRestantes;
                    }
                    _respuesta[0] = String.Empty;
                    _respuesta[1] = String.Empty;
                    _respuesta[2] = String.Empty;
                    _respuesta[3] = _iTimbresRestantes.ToString();
                }
                else
                {
                    _respuesta[0] = ((Int32)UtilityClass.ERRORES.C2LSinTimbres_0x48).ToString();
                    _respuesta[1] = String.Empty;
                    _respuesta[2] = respCred.MensajeError;
                }
            }
            catch (InvalidOperationException iopEx)
            {
                _respuesta = SalidaException(_respuesta, iopEx, "AnalizarRespuesta");
            }
            catch (Exception ex)
            {
                _respuesta = SalidaException(_respuesta, ex, "AnalizarRespuesta");
            }
            return _respuesta;
        }

        /// <summary>
        /// Analizar la respuesta del servidor a los datos recibidos.
        /// </summary>
        /// <param name="respuestaTimbrado">Respuesta del PAC</param>
        /// <returns>Si la operación es exitosa, un Array de 11 cadenas:
        /// 3:XMLTimbrado; 6:UUID; 8:SelloCFD; 9:NumeroCertificadoSAT; 10:SelloSAT.
        /// Si no, un Array de 3 cadenas: 0:CodigoError; 1:MensajeDeError; 2:MensajeDetallado;</returns>
        String[] AnalizarRespuesta(RespuestaRetencion respuestaTimbrado)
        {
            String[] _respuesta = null;

            //El código 800 se trata como operación exitosa.
            if (respuestaTimbrado.CodigoRespuesta != null && !respuestaTimbrado.OperacionExitosa)
            {
                if (respuestaTimbrado.CodigoRespuesta.Equals("800"))
                {
                    // Changes the flag on the reply object itself, so the caller's
                    // RespuestaRetencion also reads as successful afterwards.
                    respuestaTimbrado.OperacionExitosa = true ;
                }
            }

            if (respuestaTimbrado.OperacionExitosa)
            {
                // Success gives 11 slots with empty strings in 0 to 2 and failure gives 3, so
                // callers can tell the two shapes apart by Length.
                _respuesta = new String[11];
                _respuesta[0] = String.Empty;
                _respuesta[1] = String.Empty;
                _respuesta[2] = String.Empty;
                _respuesta[3] = respuestaTimbrado.XMLResultado;
                _respuesta[4] = "cadena timbre";
                _respuesta[5] = "version cer";
                // On success Timbre must be present; if it is null this line throws and
                // TimbrarRetencion's catch turns that into an error result.
                _respuesta[6] = respuestaTimbrado.Timbre.UUID;
                _respuesta[7] = "fecha cer";
                _respuesta[8] = respuestaTimbrado.Timbre.SelloCFD;
                _respuesta[9] = respuestaTimbrado.Timbre.NumeroCertificadoSAT;
                _respuesta[10] = respuestaTimbrado.Timbre.SelloSAT;
            }
            else
            {
                _respuesta = new String[3];
                _respuesta[0] = respuestaTimbrado.CodigoRespuesta;
                _respuesta[1] = respuestaTimbrado.MensajeError;
                _respuesta[2] = respuestaTimbrado.MensajeErrorDetallado;
            }
            return _respuesta;
        }        
        #endregion Utils

    }
    #endregion TimbradoDERIP2015Class
}
