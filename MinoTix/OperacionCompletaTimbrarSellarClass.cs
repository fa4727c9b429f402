/*
 * Turns an invoice XML file into a sealed electronic tax document and, when asked, sends it to a
 * PAC web service to be stamped, writing the resulting XML, a barcode and an output record. The
 * constructor maps positional command-line arguments to fields, and HacerCfdi picks either the
 * stamping path or the seal-only path. The stamping path runs in this order: validation, sealing
 * by OperacionesCfdsClass, FormarReferencia, the PAC call, GuardarXmlResultado,
 * ObtenerDatosXmlTimbrado and CodigoBarrasClass, and it stops at the first step that fails. The
 * fields _respuesta, _respuestaLocal and _referencia are shared by all methods and handed to
 * UtilityClass.GuardarSalida at each exit point, on success or error.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
//
using ConsoleUtilityLibrary;
using TelveRex;
using System.Xml;
using System.Net;
using System.Drawing;
#endregion

namespace MinoTix
{    
    /// <summary>
    /// Its paths and response arrays are changed during a run and never reset, so a second
    /// HacerCfdi call on the same instance starts from the state the first run left behind.
    /// </summary>
    public class OperacionCompletaTimbrarSellarClass
    {
        #region Constantes
        const string _strCfdi = "cfdi:";
        const string _strCfdiIni = "<";
        const string _strCfdiIFin = "/>";
        const string _strCfdiIFinAlt = ">";
        #endregion

        #region Variables
        /// <summary>
        /// Starts as the input XML path taken verbatim from args[3]; ObtenerDatosXmlTimbrado later
        /// overwrites it with a temporary path derived from _pathSalida, so code running after that
        /// step no longer sees the input path.
        /// </summary>
        private string _pathXml = string.Empty;
        /// <summary>
        /// Output XML path, made absolute by the startup folder prefix; it is also passed to every
        /// UtilityClass, ValidarXmlClass, OperacionesCfdsClass and TimbradoClass instance, and
        /// FormarReferencia takes a folder name from it.
        /// </summary>
        private string _pathSalida = string.Empty;
        /// <summary>
        /// Barcode output path, handed to CodigoBarrasClass together with _pathSalida.
        /// </summary>
        private string _pathSalidaCB = string.Empty;
        private string _pathSalidaComprobante = string.Empty;
        private string _rfc = string.Empty;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        /// <summary>
        /// Set from the stamp data by ObtenerDatosXmlTimbrado and read by the barcode step, so that
        /// method must run before FormarCB.
        /// </summary>
        private string _UUID = string.Empty;
        /// <summary>
        /// True sends HacerCfdi down the stamping path (HacerCfdiTimbrado); false sends it down the
        /// seal-only path (HacerCfd).
        /// </summary>
        private bool _isTimbrado = false;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        /// <summary>
        /// Passed to OperacionesCfdsClass and also uppercased as the first part of the reference
        /// built by FormarReferencia.
        /// </summary>
        private string _empresa = string.Empty;
        private string _isProxy = string.Empty;
        private string _proxyAddress = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        /// <summary>
        /// On the stamping path, true sends the sealed XML to the PAC; false skips the web call and
        /// only extracts data from the sealed XML.
        /// </summary>
        private bool _siTimbrar = false;
        private bool _isCancelacion = false;
        /// <summary>
        /// Must be "0" (production PAC call) or "1" (PAC test call plus a test note appended to the
        /// XML); any other value is rejected before validation. Any value other than "0" also turns
        /// on the startup parameter log.
        /// </summary>
        private string _datoPruebas = string.Empty;
        private string _appStart = string.Empty;
        /// <summary>
        /// Passed to every HacerCFDs call; an empty args[20] counts as false.
        /// </summary>
        private bool _usarLocales = false;        

        /// <summary>
        /// Output record handed to GuardarSalida; error paths put a code or "false" in slot 0 and a
        /// code or message in slot 1. A PAC call replaces it with the service's array, and
        /// ObtenerDatosXmlTimbrado replaces it with a fifteen-slot result.
        /// </summary>
        private string[] _respuesta = new string[] { "false", "", "" };
        /// <summary>
        /// Built by FormarReferencia and null until then, so records written by failures before
        /// that step pass a null reference to GuardarSalida.
        /// </summary>
        private StringBuilder _referencia = null;
        /// <summary>
        /// Collects text appended to the end of the stamped XML; only the PAC test path fills it,
        /// so in production it adds nothing.
        /// </summary>
        private StringBuilder _sbDatoPac = new StringBuilder();
        /// <summary>
        /// The ten slots are filled from ResultadosCfd after sealing. Index 4 holds the seal.
        /// </summary>
        private string[] _respuestaLocal = { "", "", "", "", "", "", "", "", "", "" };
        string[] separadorGral = { "\r\n" };
        /// <summary>
        /// Proxy supplied by the caller and forwarded unchanged to TimbradoClass.
        /// </summary>
        WebProxy _proxy = null;
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor y donde se asignan valores a las variables generales que se requieren para timbrar de manera local o directa
        /// </summary>
        /// <param name="args">Elementos de los parametros de entrada a la aplicacion</param>
        /// <param name="proxy">Elementos del proxy en caso de utilizar uno</param>        
        public OperacionCompletaTimbrarSellarClass(string[] args, WebProxy proxy)
        {
            // Application.StartupPath has no trailing separator, so one is added here before it
            // prefixes the relative output paths in args[4] to args[6].
            _appStart = Application.StartupPath.ToString() + @"\";
            // args[0] is not read; args must have at least 21 entries (indices 1 to 20), otherwise
            // indexing throws, and with no catch in the constructor the exception reaches the
            // caller.
            _cuentaPac = args[1];
            _passCuentaPac =  args[2];
            _pathXml = args[3];
            _pathSalida = _appStart + args[4];
            _pathSalidaCB = _appStart + args[5];
            _pathSalidaComprobante = _appStart + args[6];
            _rfc = args[7];
            // Convert.ToBoolean accepts "true" or "false" in any letter case; other text such as
            // "1" or an empty string throws FormatException out of the constructor.
            _isTimbrado = Convert.ToBoolean(args[8]);
            _cer = args[9];
            _key = args[10];
            _passKey = args[11];
            _empresa = args[12];
            _siTimbrar = Convert.ToBoolean(args[13]);
            _isCancelacion = Convert.ToBoolean(args[14]);
            _datoPruebas = args[15];
            _isProxy = args[16];
            _proxyAddress = args[17];
            _usuarioProxy = args[18];
            _passwordProxy = args[19];
            // Unlike args[8], args[13] and args[14], an empty args[20] is mapped to "false" before
            // conversion instead of throwing.
            _usarLocales = Convert.ToBoolean(string.IsNullOrEmpty(args[20]) ? "false" : args[20]);
            _proxy = proxy;

            // Parameters are logged only outside production mode, and the PAC, key and proxy
            // passwords are written as asterisks rather than their values.
            if (_datoPruebas != "0")
            {
                UtilityClass utility = new UtilityClass(_pathSalida);
                utility.GuardarLog(_appStart, "Startup: ", 0, false, true);
                utility.GuardarLog(_pathXml, "Path origen: ", 0, false, true);
                utility.GuardarLog(_pathSalida, "Path Salida: ", 0, false, true);
                utility.GuardarLog(_pathSalidaCB, "Path CB: ", 0, false, true);
                utility.GuardarLog(_rfc, "RFC: ", 0, false, true);
                utility.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                utility.GuardarLog("********", "Pass PAC: ", 0, false, true);
                utility.GuardarLog(_isTimbrado.ToString(), "Es timbrado: ", 0, false, true);
                utility.GuardarLog(_cer, "CER: ", 0, false, true);
                utility.GuardarLog(_key, "KEY: ", 0, false, true);
                utility.GuardarLog("********", "Pass KEY: ", 0, false, true);
                utility.GuardarLog(_siTimbrar.ToString(), "Se timbrara: ", 0, false, true);
                utility.GuardarLog(_isCancelacion.ToString(), "Es cancelacion: ", 0, false, true);
                utility.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);                
                utility.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                utility.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                utility.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                utility.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
                utility.GuardarLog(_usarLocales.ToString(), "Usar datos locales: ", 0, false, true);
            }
        }
        #endregion

        #region Métodos PUBLIC

        /// <summary>
        /// Este método timbra o sella un comprobante fiscal electrónico.
        /// </summary>
        public void HacerCfdi()
        {
            // Cancellation is not carried out here: the flag only produces an error log and an
            // output record carrying the MSG_CANCELAR_INVALIDO code.
            if (!_isCancelacion)
            {
                if (_isTimbrado)
                {
                    HacerCfdiTimbrado();
                }
                else
                {
                    HacerCfd();
                }
            }
            else
            {
                UtilityClass utility = new UtilityClass(_pathSalida);
                utility.GuardarLog("Se envio el parametro CANCELAR el cual no existe", UtilityClass.ERRORES.MSG_CANCELAR_INVALIDO.ToString(), (int)UtilityClass.ERRORES.MSG_CANCELAR_INVALIDO, true, true);
                //datos successOrNot
                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_CANCELAR_INVALIDO).ToString();
                // Slot 0 still holds its initial "false", so the record reads as failed, with the
                // code in slot 1.
                utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
            }
        }

        /// <summary>
        /// Este método timbra un comprobante fiscal electrónico.
        /// </summary>
        private void HacerCfdiTimbrado()
        {
            // The utility is created before the try so the catch can log and write the output
            // record.
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {

                // The whole file is read as UTF-8; a missing or unreadable file throws here and
                // ends in the catch below with MSG_FORMACION_CFDI.
                StringBuilder sbXmlData = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));


                // LlamarWebServiceCfdiXml catches its own exceptions and writes its own output, so
                // this handler mainly sees failures of the file read above.
                LlamarWebServiceCfdiXml(sbXmlData);
            }
            catch (Exception ex)
            {
                utility.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.MSG_FORMACION_CFDI.ToString(), (int)UtilityClass.ERRORES.MSG_FORMACION_CFDI, true,true);
                //datos successOrNot
                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_FORMACION_CFDI).ToString();
                //guardar log                    
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                utility = null;
            }
        }

        /// <summary>
        /// Este método hace un comprobante fiscal digital.
        /// </summary>
        private void HacerCfd()
        {
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {

                // HacerCFDCompleto also has its own catch, so errors reaching the handler below
                // come mostly from this read.
                StringBuilder sbXmlData = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                HacerCFDCompleto(sbXmlData);
            }
            catch (Exception ex)
            {
                utility.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.MSG_FORMACION_CFDI.ToString(), 0, true,true);
                //datos successOrNot
                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_FORMACION_CFDI).ToString();
                //guardar log                    
                utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                utility = null;
            }
        }
        #endregion        

        #region Métodos PRIVATE


        /// <summary>
        /// Llamar al Web Service y verificacion del recurso XML
        /// </summary>
        /// <param name="pXmlData"></param>
        private void LlamarWebServiceCfdiXml(StringBuilder pXmlData)
        {
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                // Modes other than "0" and "1" skip all work and go to the else branch, which
                // records MSG_FALTAN_DAT_PRUEBAS.
                if (_datoPruebas == "0" | _datoPruebas == "1")
                {
                    //verificar informacion en el xml
                    ValidarXmlClass validarXml = new ValidarXmlClass(_pathSalida);

                    //Validar Informacion
                    if (validarXml.BuscarDatosIncorrectos(_pathXml))
                    {
                        // When BuscarDatosIncorrectos returns true, the text is reread from
                        // _pathXml so later steps see the file's current content instead of what
                        // the caller read earlier.
                        pXmlData = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                    }

                    //Hacer el Cfd y sellarlo y obtener el Xml completo.
                    Console.WriteLine("Verificando datos con XSLT del SAT");
                    // If structural validation fails here, or sealing fails on the next step,
                    // nothing more runs in this method and it writes no output record of its own.
                    if (validarXml.HacerValidacionXml(pXmlData, _pathXml))
                    {
                        OperacionesCfdsClass cfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);
                        if (cfds.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                        {
                            // From here on, pXmlData is the sealed XML. _respuestaLocal takes the
                            // sealing results, and index 4 holds the seal.
                            pXmlData = cfds.DatosXmlNuevos;
                            _respuestaLocal = cfds.ResultadosCfd;
                            // The reference needs the serie and folio attributes of the sealed
                            // XML, so it is built before the PAC call, which sends it along in
                            // production mode.
                            if (FormarReferencia(pXmlData))
                            {
                                if (_siTimbrar)
                                {
                                    TimbradoClass timbrar = new TimbradoClass(_pathSalida, _cuentaPac, _passCuentaPac, _proxy);

                                    // Clearing the array lets the null check below tell whether a
                                    // PAC call assigned a response; only modes "0" and "1" reach
                                    // this point, so one of the two calls below runs.
                                    _respuesta = null;

                                    if (_datoPruebas == "0")
                                    {
                                        Console.WriteLine("Accesando al servidor web de timbrado del PAC");
                                        // Production call; the reference string travels with the
                                        // sealed XML.
                                        _respuesta = timbrar.TimbrarCFD(pXmlData, _referencia.ToString());
                                    }

                                    if (_datoPruebas == "1")
                                    {
                                        Console.WriteLine("Accesando al servidor web de timbrado PRUEBAS del PAC");
                                        // Test call without the reference; the note built next is
                                        // appended to the stamped XML so that the saved file marks
                                        // itself as a test document.
                                        _respuesta = timbrar.TimbrarCFDPrueba(pXmlData);
                                        _sbDatoPac.AppendLine("\r\n<!--");
                                        _sbDatoPac.AppendLine("CFDI de prueba sin valor fiscal");
                                        _sbDatoPac.AppendLine("Timbrado por Factura en linea");
                                        _sbDatoPac.AppendLine("-->");
                                    }

                                    if (_respuesta != null)
                                    {
                                        // The PAC reports success by leaving slots 0 to 2 empty;
                                        // slot 3 then carries the stamped XML, so the response
                                        // must have at least four entries.
                                        if (string.IsNullOrEmpty(_respuesta[0]) & string.IsNullOrEmpty(_respuesta[1]) & string.IsNullOrEmpty(_respuesta[2]))
                                        {
                                            Console.WriteLine("Guardando XML timbrado.");
                                            // Inserting at Length appends the test note (or
                                            // nothing in production) after the closing root tag,
                                            // where it sits as an XML comment that LoadXml still
                                            // accepts.
                                            _respuesta[3] = _respuesta[3].Insert(_respuesta[3].Length, _sbDatoPac.ToString());
                                            // The stamped XML is parsed and saved to _pathSalida;
                                            // a parse or write failure writes an error record
                                            // there and stops the chain.
                                            if (GuardarXmlResultado(_respuesta[3],false))
                                            {
                                                // This step fills _UUID and replaces _respuesta with
                                                // the full result set, so it must come before the
                                                // barcode and the final GuardarSalida.
                                                if (ObtenerDatosXmlTimbrado(utility, cfds))
                                                {
                                                    CodigoBarrasClass barras = new CodigoBarrasClass(_pathSalida, _pathSalidaCB);
                                                    // The barcode is built from the sealed XML still
                                                    // held in pXmlData, not from the stamped text,
                                                    // together with the UUID of the stamp.
                                                    if (barras.FormarCB(pXmlData, _UUID))
                                                    {
                                                        // This success record is written only when saving,
                                                        // data extraction and the barcode all succeed.
                                                        utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                                                        Console.WriteLine("Timbrado correcto finalizado.");
                                                    }
                                                }                                               
                                            }
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                                            {
                                                //escribir el error de las respuesta en el log
                                                if (!string.IsNullOrEmpty(_respuesta[0]))
                                                {
                                                    // When slot 0 carries a code, it is converted with
                                                    // Convert.ToInt32; a non-numeric code throws
                                                    // FormatException, which the outer catch records as
                                                    // MSG_ERROR_GRAL.
                                                    utility.GuardarLog(_respuesta[1]+ "--" + _respuesta[2], UtilityClass.ERRORES.MSG_ERROR_TIMBRADO.ToString(), Convert.ToInt32(_respuesta[0]), true,true);
                                                }
                                                else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                                {
                                                    // With slot 0 empty, slot 1 is taken as the numeric
                                                    // code; for example, a response {"", "301",
                                                    // "detalle"} logs code 301 with the text
                                                    // "301--detalle".
                                                    utility.GuardarLog(_respuesta[1]+ "--" + _respuesta[2], UtilityClass.ERRORES.MSG_ERROR_TIMBRADO.ToString(), Convert.ToInt32(_respuesta[1]), true,true);
                                                }
                                            }
                                            else
                                                utility.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.MSG_ERROR_TIMBRADO.ToString(), (int)UtilityClass.ERRORES.MSG_ERROR_TIMBRADO, true, true);
                                            // The PAC's own array is written as the output, so the
                                            // caller receives the service's code and message.
                                            utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                                                                                      
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a PAC call, _respuesta still holds its initial three
                                    // slots, so ObtenerDatosXmlTimbrado finds slot 2 empty and
                                    // starts with an empty stamp string.
                                    if (ObtenerDatosXmlTimbrado(utility, cfds))
                                    {
                                        utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                                        Console.WriteLine("Datos generados correctamente.");
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //datos de parametro pruebas incorrecto
                    utility.GuardarLog("No se asigno el valor 0/1 del parametro pruebas(15).", UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS.ToString(), (int)UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS, true,true);
                    // Here slot 0 holds the code, whereas HacerCFDCompleto puts "false" in slot 0
                    // and the code in slot 1.
                    _respuesta[0] = ((int)UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS).ToString();
                    _respuesta[1] = "No se asigno el valor 0/1 del parametro pruebas(16).";
                    utility.GuardarSalida(_respuesta, true,_respuestaLocal,_referencia);
                }
            }
            catch (Exception ex)
            {
                // The log keeps both the message and the stack trace; the output record gets the
                // code and only the message.
                utility.GuardarLog(string.Format("{0}-{1}", ex.Message,ex.StackTrace), UtilityClass.ERRORES.MSG_ERROR_GRAL.ToString(), (int)UtilityClass.ERRORES.MSG_ERROR_GRAL, true,true);
                //datos successOrNot
                _respuesta[0] = ((int)UtilityClass.ERRORES.MSG_ERROR_GRAL).ToString();
                _respuesta[1] = ex.Message;                               
                //guardar log                    
                utility.GuardarSalida(_respuesta, true,_respuestaLocal,_referencia);
            }
            finally
            {
                utility = null;
            }
        }

        /// <summary>
        /// Obtiene de un XML timbrado el nodo timbre para obtener los datos de este
        /// El XML tmp lo elimina para evitar que algun otro proceso consigue este XML
        /// con la parte del timbre.
        /// </summary>
        /// <param name="utility">esto sirve para escribir en el log y mandar mensajes por medio de la bandera en success or not </param>
        /// <param name="cfds">esto lo usamos para obtener el codigo qr y la cadena origen </param>
        /// <returns>devuelve el resultado en falso/verdadero</returns>
        private bool ObtenerDatosXmlTimbrado(UtilityClass utility, OperacionesCfdsClass cfds)
        {
            bool completo = false;
            string[] resCfd = null;
            StringBuilder timbreStr = null;

            try
            {
                // timbreStr copies _respuesta[3] only when _respuesta[2] is non-empty; in every
                // other case it starts empty.
                if (_respuesta[2].ToUpper() == "TRUE" | !string.IsNullOrEmpty(_respuesta[2]))
                    if (!string.IsNullOrEmpty(_respuesta[2]))
                        timbreStr = new StringBuilder(_respuesta[3]);
                    else
                        timbreStr = new StringBuilder();
                else
                    timbreStr = new StringBuilder();

                //aqui se ocupa la variable para almacenar datos sin timbrar.
                _pathXml = _pathSalida.Insert(_pathSalida.Length - 4, "_TMP");

                // _pathXml has just been set to _pathSalida with "_TMP" inserted four characters
                // from the end, so C:\App\Out\F1.xml becomes C:\App\Out\F1_TMP.xml; the seal from
                // _respuestaLocal[4] is passed along with it.
                DatosCfdiTimbradoClass timbre = new DatosCfdiTimbradoClass(_pathSalida, _pathXml, _respuestaLocal[4]);

                // completo becomes true only when this call and HacerCFDs both succeed. A step that
                // fails has written its own error output, and _respuesta keeps its contents.
                if (timbre.ObtenerDatosXmlTimbre())
                {
                    //Obtener datos del XML timbrado.
                    string[] respuestaTimbre = timbre.RespuestaTimbre;

                    //Genear CFD
                    if (cfds.HacerCFDs(timbre.SbTimbre, _pathXml, _usarLocales))
                    {
                        // This second HacerCFDs run works on the stamp text and the temporary
                        // path; slot 2 of its results becomes the original string in the output.
                        resCfd = cfds.ResultadosCfd;
                        //Eliminar XML tmp
                        timbre.EliminarXmlTmpDatosTimbre();

                        // The temporary XML is deleted only on this success branch; when
                        // extraction or the second sealing fails, it is not deleted here.
                        Console.WriteLine("Generandó datos sin timbrar.");
                        // A fresh fifteen-slot array replaces whatever the PAC returned; slots 0
                        // to 2 and 11 are empty, and slots 12 to 14 stay null.
                        _respuesta = new string[15];
                        _respuesta[0] = string.Empty;//Datos del WS
                        _respuesta[1] = string.Empty;//
                        _respuesta[2] = string.Empty;//
                        _respuesta[3] = timbreStr.ToString();// Retorna XML completo siempre y cuando el proceso sea timbrar. Envian los datos timbrados.
                        _respuesta[4] = resCfd[2];//Retorna la cadena Orginal  
                        _respuesta[5] = respuestaTimbre[0];//Versión del timbre
                        _respuesta[6] = respuestaTimbre[1];//Retorna UUID a.k.a Timbre Fiscal
                        // _UUID keeps the same UUID for the barcode step that
                        // LlamarWebServiceCfdiXml runs after this method returns.
                        _UUID = respuestaTimbre[1];
                        _respuesta[7] = respuestaTimbre[2];// Fecha de timbrado
                        _respuesta[8] = _respuestaLocal[4]; // Sello del CFD
                        _respuesta[9] = respuestaTimbre[4]; // No. de serie del certificado del SAT
                        _respuesta[10] = respuestaTimbre[5];// Retorna el sello del SAT
                        _respuesta[11] = string.Empty;// Retorna el sello del CFD dentro del Timbre fiscal
                        completo = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // _respuesta may be the fifteen-slot array or the earlier response at this point;
                // only slots 0 and 1 are overwritten, and the other slots keep their previous
                // values.
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA.ToString(), (int)UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA).ToString();
                _respuesta[1] = ex.Message;
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            return completo;
        }

        /// <summary>
        /// Método que hace el CFD de acuerdo a los datos timbrados existentes
        /// </summary>
        /// <param name="pXmlData">Objeto del tipo StringBuilder donde se tiene el XML a tratar</param>
        private void HacerCFDCompleto(StringBuilder pXmlData)
        {
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                // Modes other than "0" and "1" skip straight to the else branch, which records
                // MSG_FALTAN_DAT_PRUEBAS.
                if (_datoPruebas == "0" | _datoPruebas == "1")
                {
                    //verificar informacion en el xml
                    ValidarXmlClass validarXml = new ValidarXmlClass(_pathSalida);

                    //Validar Informacion
                    Console.WriteLine("Verificando Datos.");
                    if (validarXml.BuscarDatosIncorrectos(_pathXml))
                    {
                        // The text is reread after BuscarDatosIncorrectos returns true, so
                        // validation and sealing use the file's current content.
                        pXmlData = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                    }

                    //Hacer el Cfd y sellarlo y obtener el Xml completo.
                    Console.WriteLine("Verificando datos con XSLT del SAT");
                    if (validarXml.HacerValidacionXml(pXmlData, _pathXml))
                    {
                        OperacionesCfdsClass cfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);
                        if (cfds.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                        {
                            // After sealing, pXmlData holds the sealed XML, and that text is what
                            // gets saved.
                            pXmlData = cfds.DatosXmlNuevos;
                            string[] resCfd = cfds.ResultadosCfd;

                            //Guardar Xml
                            if (GuardarXmlResultado(pXmlData.ToString(), false))
                            {
                                // The success output is the sealing results array itself, not
                                // _respuesta.
                                utility.GuardarSalida(resCfd, _isTimbrado, _respuestaLocal, _referencia);                                
                                Console.WriteLine("CFD terminado correctamente.");
                            }
                        }
                        else
                        {                           
                            // A negative Error from OperacionesCfdsClass is passed through as the
                            // logged and output code; zero or positive values fall back to
                            // MSG_ERROR_FORMAR_CFD.
                            if (cfds.Error < 0)
                            {                                
                                utility.GuardarLog("Error al hacer CFD", UtilityClass.ERRORES.MSG_ERROR_FORMAR_CFD.ToString(), cfds.Error, true,true);                                
                                _respuesta[0] = "false";
                                _respuesta[1] = cfds.Error.ToString();
                            }
                            else
                            {
                                utility.GuardarLog("Error al hacer CFD", UtilityClass.ERRORES.MSG_ERROR_FORMAR_CFD.ToString(), -4, true,true);                                
                                _respuesta[0] = "false";
                                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_ERROR_FORMAR_CFD).ToString();
                            }

                            utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                        }
                    }
                    else
                    {
                        // A structural validation failure ends the seal-only path with
                        // MSG_FALLO_EST_XML in slot 1.
                        utility.GuardarLog("Error al validar la estructura del CFD", UtilityClass.ERRORES.MSG_FALLO_EST_XML.ToString(), (int)UtilityClass.ERRORES.MSG_FALLO_EST_XML, true, true);                        
                        _respuesta[0] = "false";
                        _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_FALLO_EST_XML).ToString();
                        utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                    }
                }
                else
                {
                    //datos de parametro pruebas incorrecto
                    utility.GuardarLog("No se asigno el valor 0/1 del parametro pruebas(11).", UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS.ToString(), (int)UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS, true,true);
                    _respuesta[0] = "false";
                    _respuesta[1] =((int)UtilityClass.ERRORES.MSG_FALTAN_DAT_PRUEBAS).ToString();
                    utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                }
            }
            catch (Exception ex)
            {
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message,ex.StackTrace), UtilityClass.ERRORES.MSG_ERROR_GRAL.ToString(), (int)UtilityClass.ERRORES.MSG_ERROR_GRAL, true,true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_ERROR_GRAL).ToString();
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                utility = null;
            }
        }                

        /// <summary>
        /// Inserta el comprobante dentro del XML.
        /// </summary>
        /// <param name="pDatosXml">Datos XML completos, ya sea que haya sido o no timbrado.</param>
        /// <param name="isComprobante">True = Guardar en PathSalidaComprobante / False = Guardar en PathSalida.</param>
        private bool GuardarXmlResultado(string pDatosXml, bool isComprobante)
        {
            bool guardado = false;
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // LoadXml parses the text first, so malformed XML never reaches disk; Save then
                // writes it back through XmlDocument, so whitespace may differ from the text
                // received.
                xmlDocument.LoadXml(pDatosXml);

                if (isComprobante)
                    xmlDocument.Save(_pathSalidaComprobante);
                else
                    xmlDocument.Save(_pathSalida);

                guardado = true;

            }
            catch (XmlException xmlException)
            {
                // Both catches do the same work: log the code, put it in slot 0, and put the
                // exception text in slot 1 on the stamping path, or the code again on the
                // seal-only path.
                utility.GuardarLog(string.Format("{0}--{1}", xmlException.Message, xmlException.StackTrace), UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO.ToString(), (int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO).ToString();
                if (_isTimbrado)
                    _respuesta[1] = xmlException.Message;
                else
                    _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO).ToString();
                utility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            catch (Exception ex)
            {
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO.ToString(), (int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO, true, true);

                _respuesta[0] = ((int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO).ToString();
                if(_isTimbrado)
                    _respuesta[1] = ex.Message;
                else
                    _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_ERROR_AL_DATOS_RETORNO).ToString();
                utility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            finally
            {
                utility = null;
            }
            // False means the error record has already been written, so callers simply stop their
            // chain.
            return guardado;
        }

        /// <summary>
        /// Forma la referencia del CFD.
        /// </summary>
        /// <param name="pXmlData">Objeto Xml donde se hace la busqueda donde se tienen los datos indicados por el comprobante.</param>
        /// <returns></returns>
        private bool FormarReferencia(StringBuilder pXmlData)
        {
            bool formado = false;
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                // The folder two levels above the output file becomes the middle part; for
                // example, C:\App\Ventas\Xml\F1.xml splits into five parts, and index 2 gives
                // "VENTAS". Fewer than three parts make the index negative, and the catch records
                // MSG_NO_ATRI_REF.
                string[] splitPath = _pathSalida.Split('\\');
                string xmlCadena = pXmlData.ToString();

                _referencia = new StringBuilder();
                _referencia.Append(_empresa.ToUpper());                
                _referencia.Append("_");
                _referencia.Append(splitPath[splitPath.Length - 3].ToUpper() + "_");

                // The first occurrence anywhere in the text is used, lowercase spelling first; 7
                // is the length of serie=" including the quote. For example, serie="A" at index 40
                // gives a value start of 47 and a closing quote at 48, so one character, "A", is
                // copied.
                int indiceSerie = xmlCadena.IndexOf("serie=\"");
                // CFDI 3.3 capitalises Serie and Folio
                if (indiceSerie < 0)
                    indiceSerie = xmlCadena.IndexOf("Serie=\"");
                // The serie is optional: when neither spelling is found, the folio follows the
                // folder part directly, giving EMP_VENTAS_123 instead of EMP_VENTAS_A123.
                if (indiceSerie > 0)
                {
                    int indiceFinalSerie = xmlCadena.IndexOf("\"", indiceSerie + 7);
                    _referencia.Append(xmlCadena.Substring(indiceSerie + 7, (indiceFinalSerie - (indiceSerie + 7))).ToUpper());
                }

                int indiceFolio = xmlCadena.IndexOf("folio=\"");
                if (indiceFolio < 0)
                    indiceFolio = xmlCadena.IndexOf("Folio=\"");
                // Without a folio there is no reference; the catch below reports it.
                if (indiceFolio < 0)
                    throw new ArgumentException("El comprobante no tiene el atributo folio.");
                // folio=" is also 7 characters long; a value with no closing quote makes the
                // length negative, Substring throws, and the catch reports MSG_NO_ATRI_REF.
                int indiceFinalFolio = xmlCadena.IndexOf("\"", indiceFolio + 7);
                _referencia.Append(xmlCadena.Substring(indiceFolio + 7, (indiceFinalFolio - (indiceFolio + 7))).ToUpper());
                formado = true;
            }
            catch (Exception ex)
            {
                // On failure, _referencia keeps whatever parts were already appended, and that
                // partial value goes into the output record.
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message,ex.StackTrace), UtilityClass.ERRORES.MSG_NO_ATRI_REF.ToString(), (int)UtilityClass.ERRORES.MSG_NO_ATRI_REF, true,true);
                //datos successOrNot
                _respuesta[0] = ((int)UtilityClass.ERRORES.MSG_NO_ATRI_REF).ToString();
                _respuesta[1] = ex.Message; 
                //guardar log       
                utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
            }
            finally
            {
                utility = null;
            }
            return formado;
        }
        
        /// <summary>
        /// Convierte el objeto a imagen donde se sabe que se tiene cadena Base64.
        /// </summary>
        /// <param name="ImagenBase64">Cadena en Base64.</param>
        /// <param name="mensajeError">Asigna a la variable el valor del error en caso de existir.</param>
        /// <returns></returns>
        private Image Base64ToImage(string ImagenBase64, string mensajeError)
        {
            try
            {
                // Any decoding or image-format error is caught below, and the method then returns
                // null.
                byte[] bytes = Base64ToBytes(ImagenBase64);
                Image img = BytesToImage(bytes);
                mensajeError = "";
                return img;
            }
            catch (Exception ex)
            {
                mensajeError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Convierte una cadena Base64 a arreglo de bytes.
        /// </summary>
        /// <param name="ImagenBase64">Cadena en base 64.</param>
        /// <returns></returns>
        private byte[] Base64ToBytes(string ImagenBase64)
        {
            // Convert.FromBase64String throws FormatException for text that is not valid Base64.
            return Convert.FromBase64String(ImagenBase64);
        }

        /// <summary>
        /// Convierte un arreglo de Bytes en un objeto de tipo Image.
        /// </summary>
        /// <param name="ImagenBytes">Arreglo de bytes que representan una imagen.</param>
        /// <returns></returns>
        private Image BytesToImage(byte[] ImagenBytes)
        {
            MemoryStream ms = new MemoryStream(ImagenBytes);
            // GDI+ needs the source stream to stay open for the image's lifetime, so the
            // MemoryStream is left undisposed here.
            return Image.FromStream(ms);
        }
        
        /// <summary>
        /// Envía un archivo PFX, hacerca de su clave privada y su contraseña
        /// para cancelarlo 
        /// </summary>
        private void Cancelar()
        {
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                List<string> uuids = new List<string>();
                uuids.Add("FAD21AC2-73D5-432F-9C52-D6DC76D80EB1");
                OperacionesCfdsClass operCfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);
                byte[] cadenaPfx = operCfds.ObtenerCadenaPfx2();
                string pfxBase64 = Convert.ToBase64String(cadenaPfx);

                if (!string.IsNullOrEmpty(pfxBase64.ToString()))
                {
                    Console.WriteLine("Preparando conexión web al PAC.");
                    TimbradoClass timbrar = new TimbradoClass(_pathSalida, _cuentaPac, _passCuentaPac, _proxy);

                    _respuesta = null;

                    if (_datoPruebas == "0")
                    {
                        StringBuilder certificadoAlterno = new StringBuilder("CERTIFICADO_CSD_BASE64");
                        Console.WriteLine("Accesando al servidor web de Cancelacion del PAC");
                        _respuesta = timbrar.CancelarCfdis("AAA010101AAA", uuids, pfxBase64.ToString(), _passKey);
                        _respuesta = timbrar.CancelarCfdis("BBB020202BBB", uuids, certificadoAlterno.ToString(), _passKey);
                    }

                    if (_respuesta != null)
                    {
                        foreach (string s in _respuesta)
                        {
                            Console.WriteLine(s);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                utility.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.MSG_ERROR_CANCELAR.ToString(), 0, true,true);
                //datos successOrNot
                _respuesta[1] = ((int)UtilityClass.ERRORES.MSG_ERROR_CANCELAR).ToString();
                //guardar log                    
                utility.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                utility = null;
            }
        }
        #endregion        
              
    }
}
