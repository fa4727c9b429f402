/*
 * Takes one invoice XML file through validation, sealing and, if asked, stamping by a web service.
 * Its settings come from a positional argument array, and each outcome is reported through
 * UtilityClass log and output files. HacerCfdi is the entry point: it rejects cancellation, then
 * branches to the stamped path (HacerCfdiTimbrado then LlamarWebServiceCfdiXml) or to the
 * seal-only path (HacerCfd then HacerCFDCompleto). Both paths read the input file, check it with
 * ValidarXmlClass, seal it with OperacionesCfdsClass and save through GuardarXmlResultado. The
 * stamped path also builds a reference with FormarReferencia, calls Timbrado2015Class, extracts
 * stamp data with ObtenerDatosXmlTimbrado and forms a barcode from the UUID that step stores.
 * _respuesta, _respuestaLocal, _referencia and _pathXml are mutable fields rewritten by several
 * methods along the way, so the order of calls matters.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Xsl;
using ConsoleUtilityLibrary;
using EvdaTra;
using System.Net;


namespace MinoTix
{
    /// <summary>
    /// Holds the run's settings, taken in the constructor, and the response arrays that each step
    /// fills in. The methods pass results to each other mostly through these fields rather than
    /// through return values.
    /// </summary>
    public class OperacionCompletaTimbrarSellarAlmelia2015Class
    {
        #region "Variables"
        const string _strCfdi = "cfdi:";
        const string _strCfdiIni = "<";
        const string _strCfdiIFin = "/>";
        const string _strCfdiIFinAlt = ">";

        string _pathXml = string.Empty;
        string _pathSalida = string.Empty;
        string _pathSalidaCB = string.Empty;
        string _pathSalidaComprobante = string.Empty;
        string _rfc = string.Empty;
        string _cuentaPac = string.Empty;
        string _passCuentaPac = string.Empty;
        string _UUID = string.Empty;
        bool _isTimbrado = false;
        string _cer = string.Empty;
        string _key = string.Empty;
        string _passKey = string.Empty;
        string _empresa = string.Empty;
        string _isProxy = string.Empty;
        string _proxyAddress = string.Empty;
        string _usuarioProxy = string.Empty;
        string _passwordProxy = string.Empty;
        bool _siTimbrar = false;
        bool _isCancelacion = false;
        string _datoPruebas = string.Empty;
        string _appStart = string.Empty;
        bool _usarLocales = false;
        int _timeOut = 0;

        /// <summary>
        /// The array handed to GuardarSalida. It starts with three entries, index 0 set to "false".
        /// Error paths overwrite index 0 and/or 1 with a code and a message. TimbrarCFD and
        /// ObtenerDatosXmlTimbrado replace it with longer arrays, so any write to index 3 or higher
        /// depends on that replacement having happened first.
        /// </summary>
        string[] _respuesta = new string[3] { "false", "", "" };
        /// <summary>
        /// Stays null until FormarReferencia runs, so outputs written by earlier failures pass null
        /// here.
        /// </summary>
        System.Text.StringBuilder _referencia = null;
        /// <summary>
        /// Text appended after the stamped XML before it is saved; it stays empty unless the test
        /// value is "1".
        /// </summary>
        System.Text.StringBuilder _sbDatoPac = new System.Text.StringBuilder();

        /// <summary>
        /// Receives OperacionesCfdsClass.ResultadosCfd after each sealing. Index 4 is read
        /// elsewhere as the seal text, which is stripped before a re-seal and passed to
        /// DatosCfdiTimbradoClass.
        /// </summary>
        string[] _respuestaLocal = new string[10] { "", "", "", "", "", "", "", "", "", "" };
        
        string[] separadorGral = new string[] { "\r\n" };

        /// <summary>
        /// Passed unchanged to Timbrado2015Class; the proxy strings read from args are only written
        /// to the log here.
        /// </summary>
        WebProxy _proxy = null;

        #endregion "Variables"

        #region "Constructores"

        /// <summary>
        /// Index 22 is the highest one read, so args needs at least 23 entries or an
        /// IndexOutOfRangeException escapes. Convert.ToBoolean accepts "true" or "false" in any
        /// case and throws FormatException on other text; Convert.ToInt32 throws on a time-out that
        /// is not numeric.
        /// </summary>
        public OperacionCompletaTimbrarSellarAlmelia2015Class(string[] args, WebProxy proxy)
        {
            // The three output paths are the startup folder plus a backslash plus the argument, so
            // args[4] to args[6] are relative to the executable's folder, while args[3] (the input
            // XML) is used exactly as given. Example: startup App and args[4] Salida\F1.xml give
            // App\Salida\F1.xml.
            _appStart = System.Windows.Forms.Application.StartupPath.ToString() + "\\";
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathXml = args[3];
            _pathSalida = _appStart + args[4];
            _pathSalidaCB = _appStart + args[5];
            _pathSalidaComprobante = _appStart + args[6];
            _rfc = args[7];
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
            // An empty args[20] becomes false instead of reaching Convert.ToBoolean, which would
            // throw on an empty string.
            _usarLocales = Convert.ToBoolean(string.IsNullOrEmpty(args[20]) ? "false" : args[20]);
            _timeOut = Convert.ToInt32(args[22]);

            _proxy = proxy;

            // Any test value other than "0" logs the whole configuration. The PAC password, the
            // key password and the proxy password are written as **** rather than as their values.
            if (_datoPruebas != "0")
            {
                UtilityClass utilityLocal = new UtilityClass(_pathSalida);
                utilityLocal.GuardarLog(string.Empty, "En almelia 2015 ", 0, false, true);
                utilityLocal.GuardarLog(_appStart, "Startup: ", 0, false, true);
                utilityLocal.GuardarLog(_pathXml, "Path origen: ", 0, false, true);
                utilityLocal.GuardarLog(_pathSalida, "Path Salida: ", 0, false, true);
                utilityLocal.GuardarLog(_pathSalidaCB, "Path CB: ", 0, false, true);
                utilityLocal.GuardarLog(_rfc, "RFC: ", 0, false, true);
                utilityLocal.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                utilityLocal.GuardarLog("****", "Pass PAC: ", 0, false, true);
                utilityLocal.GuardarLog(_isTimbrado.ToString(), "Es timbrado: ", 0, false, true);
                utilityLocal.GuardarLog(_cer, "CER: ", 0, false, true);
                utilityLocal.GuardarLog(_key, "KEY: ", 0, false, true);
                utilityLocal.GuardarLog("****", "Pass KEY: ", 0, false, true);
                utilityLocal.GuardarLog(_siTimbrar.ToString(), "Se timbrara: ", 0, false, true);
                utilityLocal.GuardarLog(_isCancelacion.ToString(), "Es cancelacion: ", 0, false, true);
                utilityLocal.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);
                utilityLocal.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                utilityLocal.GuardarLog("****", "Password del usuario proxy: ", 0, false, true);
                utilityLocal.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                utilityLocal.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
                utilityLocal.GuardarLog(_usarLocales.ToString(), "Usar datos locales: ", 0, false, true);
                utilityLocal.GuardarLog(_timeOut.ToString(), "TimeOut: ", 0, false, true);
            }
        }

        #endregion "Constructoress"

        #region "Metodos"


        #region "Dar Opciones"

        /// <summary>
        /// Funcion para saber si la opcion es cancelar, si es timbrar o si es sellar solamente
        /// </summary>
        public void HacerCfdi()
        {
            // Cancellation is not handled: the method logs Error_Cancelacion, stores that code in
            // index 1 and writes the output file without touching the XML.
            if (!_isCancelacion)
            {
                // _isTimbrado chooses between sealing plus stamping and sealing alone.
                if (_isTimbrado)
                    HacerCfdiTimbrado();
                else
                    HacerCfd();
            }
            else
            {
                UtilityClass Utilidad = new UtilityClass(_pathSalida);
                Utilidad.GuardarLog("Se envio el parametro CANCELAR el cual no existe", UtilityClass.ERRORES.Error_Cancelacion.ToString(), (int)UtilityClass.ERRORES.Error_Cancelacion, true, true);
                _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Cancelacion).ToString();
                Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
            }
        }

        #endregion "Dar Opciones"

        #region "Timbrar"

        /// <summary>
        /// Metodo para sellar y timbrar el XML de entrada
        /// </summary>
        private void HacerCfdiTimbrado()
        {
            UtilityClass Utilidad = new UtilityClass(_pathSalida);

            StreamReader sr;
            StringBuilder sbXmlData;
            try
            {
                // The whole file is read as UTF-8. A missing or unreadable file lands in the catch
                // below and is reported as Error_Sellado_XML.
                sr = new StreamReader(_pathXml, Encoding.UTF8);
                sbXmlData = new StringBuilder(sr.ReadToEnd());
                sr.Close();
                LlamarWebServiceCfdiXml(sbXmlData);
            }
            catch (Exception ex)
            {
                Utilidad.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.Error_Sellado_XML.ToString(), (int)UtilityClass.ERRORES.Error_Sellado_XML, true, true);

                _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Sellado_XML).ToString();
                Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                Utilidad = null;
            }
        }

        /// <summary>
        /// Metodo para sellar el XML de entrada sin timbrarlo
        /// </summary>
        private void HacerCfd()
        {
            UtilityClass Utilidad = new UtilityClass(_pathSalida);

            StreamReader sr;
            StringBuilder sbXmlData;
            try
            {
                sr = new StreamReader(_pathXml, Encoding.UTF8);
                sbXmlData = new StringBuilder(sr.ReadToEnd());
                sr.Close();
                HacerCFDCompleto(sbXmlData);
            }
            catch (Exception ex)
            {
                // Unlike the stamped path, the log entry here gets 0 as its numeric code, though
                // index 1 of the response still carries Error_Sellado_XML.
                Utilidad.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.Error_Sellado_XML.ToString(), 0, true, true);

                _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Sellado_XML).ToString();
                Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                Utilidad = null;
            }
        }

        /// <summary>
        /// Metodo para llamar al Web Service para timbrar llamado Metodo 1
        /// </summary>
        /// <param name="pXmlData">Datos del XML que se timbraran</param>
        private void LlamarWebServiceCfdiXml(StringBuilder pXmlData)
        {
            UtilityClass Utilidad = new UtilityClass(_pathSalida);
            try
            {
                // Only "0" and "1" go on; "1" also puts Timbrado2015Class in its test mode and
                // adds the test notice. Any other value is reported as Error_Generico with its
                // message in index 1.
                if (_datoPruebas == "0" | _datoPruebas == "1")
                {
                    ValidarXmlClass validarDatosXml = new ValidarXmlClass(_pathSalida);
                    // When BuscarDatosIncorrectos returns true, the XML is read again from
                    // _pathXml, so the later steps work on the file's current text and not on the
                    // copy passed in.
                    if (validarDatosXml.BuscarDatosIncorrectos(_pathXml))
                    {
                        StreamReader sr;
                        sr = new StreamReader(_pathXml, Encoding.UTF8);
                        pXmlData = new StringBuilder(sr.ReadToEnd());
                        sr.Close();
                    }

                    Console.WriteLine("Verificando datos con XSLT del SAT");

                    // Each nested check below must return true for the next step to run; on false
                    // this method writes nothing more itself.
                    if (validarDatosXml.HacerValidacionXml(pXmlData, _pathXml))
                    {
                        OperacionesCfdsClass operacionCfd = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa, _appStart);


                        // The sealed text replaces pXmlData and is written back over the input
                        // file, so from here on that file holds the sealed version.
                        if (operacionCfd.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                        {

                            pXmlData = operacionCfd.DatosXmlNuevos;
                            System.IO.File.WriteAllText(_pathXml, pXmlData.ToString(), Encoding.UTF8);
                            _respuestaLocal = operacionCfd.ResultadosCfd;

                            // The reference is built before stamping because TimbrarCFD receives
                            // it as its second argument.
                            if (FormarReferencia(pXmlData))
                            {
                                if (_siTimbrar)
                                {

                                    // The last argument is true only for the test value "1".
                                    Timbrado2015Class timbrado = new Timbrado2015Class(_pathSalida, _cuentaPac, _passCuentaPac, _proxy, _timeOut, _datoPruebas == "1");

                                    // TimbrarCFD supplies a new array. On success the first three
                                    // entries are empty and index 3 holds the stamped XML. A failed
                                    // call gives null once it has written the error to the output file.
                                    _respuesta = null;
                                    Console.WriteLine("Accesando al servidor web de timbrado del PAC");
                                    _respuesta = timbrado.TimbrarCFD(pXmlData, _referencia.ToString());

                                    // A first entry of "832" triggers one retry with a changed
                                    // emission time: the old seal is removed, the time is shifted
                                    // by one second, and the XML is sealed again and resubmitted.
                                    // No further retry follows if the second response also fails.
                                    if (_respuesta != null && _respuesta[0].Equals("832"))
                                    {
                                        // Replace removes every occurrence of the seal text, not
                                        // just the attribute value.
                                        string sello = _respuestaLocal[4];
                                        pXmlData = new StringBuilder(pXmlData.ToString().Replace(sello, string.Empty));

                                        // ToLower keeps the string's length, so the index found is
                                        // valid in the original text. Skipping 7 characters passes
                                        // fecha= and its opening quote, and the next 19 characters
                                        // are the yyyy-MM-ddTHH:mm:ss value. With no fecha=
                                        // attribute, IndexOf gives -1 and Substring starts at
                                        // offset 6 instead of at a date.
                                        int indexFecha = pXmlData.ToString().ToLower().IndexOf("fecha=");
                                        string fechaAltera = pXmlData.ToString().Substring(indexFecha + 7, 19);
                                        DateTime fechaReal = DateTime.Parse(fechaAltera);

                                        // The time moves back one second except at exactly
                                        // 00:00:00, where it moves forward, so the calendar day
                                        // never changes: 12:00:00 becomes 11:59:59 and 00:00:00
                                        // becomes 00:00:01.
                                        if (fechaReal.Hour == 0 && fechaReal.Minute == 0 && fechaReal.Second == 0)
                                            fechaReal = fechaReal.AddSeconds(1);
                                        else
                                            fechaReal = fechaReal.AddSeconds(-1);


                                        // Every occurrence of the old date text is swapped, and
                                        // the result is saved over the input file before it is
                                        // sealed again.
                                        pXmlData = new StringBuilder(pXmlData.ToString().Replace(fechaAltera, fechaReal.ToString("yyyy-MM-ddTHH:mm:ss")));

                                        System.IO.File.WriteAllText(_pathXml, pXmlData.ToString(), Encoding.UTF8);

                                        // If this second sealing fails, _respuesta keeps the first
                                        // response and reaches the error branch below.
                                        if (operacionCfd.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                                        {

                                            pXmlData = operacionCfd.DatosXmlNuevos;
                                            System.IO.File.WriteAllText(_pathXml, pXmlData.ToString(), Encoding.UTF8);
                                            _respuestaLocal = operacionCfd.ResultadosCfd;
                                            _respuesta = timbrado.TimbrarCFD(pXmlData, _referencia.ToString());

                                        }
                                    }

                                    if (_datoPruebas == "1")
                                    {
                                        _sbDatoPac.AppendLine("\r\n<!--");
                                        _sbDatoPac.AppendLine("CFDI de prueba sin valor fiscal");
                                        _sbDatoPac.AppendLine("Timbrado por Facturar en linea");
                                        _sbDatoPac.AppendLine("-->");
                                    }

                                    if (_respuesta != null)
                                    {
                                        if (string.IsNullOrEmpty(_respuesta[0]) && string.IsNullOrEmpty(_respuesta[1]) && string.IsNullOrEmpty(_respuesta[2]))
                                        {
                                            Console.WriteLine("Guardando XML timbrado.");
                                            // Inserting at Length appends the notice after the
                                            // closing tag of the root element. It is an XML
                                            // comment, which the LoadXml call in
                                            // GuardarXmlResultado accepts as trailing content.
                                            _respuesta[3] = _respuesta[3].Insert(_respuesta[3].Length, _sbDatoPac.ToString());
                                            // Success output needs three steps in this order.
                                            // First the stamped XML is saved to _pathSalida. Then
                                            // ObtenerDatosXmlTimbrado sets _UUID and rebuilds
                                            // _respuesta. Then FormarCB uses that UUID. Any step
                                            // that returns false stops the chain.
                                            if (GuardarXmlResultado(_respuesta[3], false))
                                            {
                                                if (ObtenerDatosXmlTimbrado(Utilidad, operacionCfd))
                                                {
                                                    // The barcode gets pXmlData, the sealed text sent
                                                    // for stamping, together with the UUID taken from
                                                    // the stamp.
                                                    CodigoBarrasClass cb = new CodigoBarrasClass(_pathSalida, _pathSalidaCB);

                                                    if (cb.FormarCB(pXmlData, _UUID))
                                                    {
                                                        // The array written here is the 15-entry one built
                                                        // by ObtenerDatosXmlTimbrado.
                                                        Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                                                        Console.WriteLine("Timbrado correcto finalizado.");
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The logged code is index 0 when it is set, otherwise
                                            // index 1. Indexes 1 and 2 are joined with -- as the
                                            // log message, and the output file is written
                                            // afterwards in either case.
                                            if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                                            {
                                                if (!string.IsNullOrEmpty(_respuesta[0]))
                                                {
                                                    Utilidad.GuardarLog((_respuesta[1]) + "--" + (_respuesta[2]), UtilityClass.ERRORES.Error_Timbrar_XML.ToString(), _respuesta[0].ToString(), true, true);
                                                }
                                                else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                                {
                                                    Utilidad.GuardarLog((_respuesta[1]) + "--" + (_respuesta[2]), UtilityClass.ERRORES.Error_Timbrar_XML.ToString(), (_respuesta[1]).ToString(), true, true);
                                                }
                                            }
                                            else
                                                Utilidad.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.Error_Timbrar_XML.ToString(), (int)UtilityClass.ERRORES.Error_Timbrar_XML, true, true);

                                            Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                                        }
                                    }
                                }
                                else
                                {
                                    // Without stamping, no web service is called, but the data is
                                    // still taken through ObtenerDatosXmlTimbrado before the
                                    // output is written.
                                    if (ObtenerDatosXmlTimbrado(Utilidad, operacionCfd))
                                    {
                                        Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                                        Console.WriteLine("Datos generados correctamente.");
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Utilidad.GuardarLog("No se asigno el valor 0/1 del parametro pruebas(15).", UtilityClass.ERRORES.Error_Generico.ToString(), (int)UtilityClass.ERRORES.Error_Generico, true, true);
                    _respuesta[0] = ((int)UtilityClass.ERRORES.Error_Generico).ToString();
                    _respuesta[1] = "No se asigno el valor 0/1 del parametro pruebas(16).";
                    Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                }
            }
            catch (Exception ex)
            {

                // Any exception in the steps above ends here with the message and stack trace
                // logged, Error_General in index 0 and the message in index 1.
                Utilidad.GuardarLog(string.Format("{0}-{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_General.ToString(), (int)UtilityClass.ERRORES.Error_General, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.Error_General).ToString();
                _respuesta[1] = ex.Message;
                Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                Utilidad = null;
            }
        }

        /// <summary>
        /// Obtiene los datos del XML timbrado, como UUID,seloSat, noCertSat y los escribe en el XML del CFD
        /// en la posicion correspondiente. Ademas quita la cadena original.
        /// Regresa un true si se guardo bien el respectivo XML.
        /// </summary>
        /// <param name="utility">Objeto de utilidad</param>        
        /// <param name="cfds">Objeto de CFD</param>
        /// <returns>Regresa un true si fué bien todo, false no.</returns>
        private bool ObtenerDatosXmlTimbrado(UtilityClass utility, OperacionesCfdsClass cfds)
        {
            bool isBien = false;
            string[] respCfd = null;
            StringBuilder sbXml = null;
            try
            {
                // sbXml copies _respuesta[3] only when _respuesta[2] is not empty. In every other
                // case it stays empty, and that text becomes index 3 of the rebuilt response.
                if (_respuesta[2].ToUpper() == "TRUE" | !string.IsNullOrEmpty(_respuesta[2]))
                    if (!string.IsNullOrEmpty(_respuesta[2]))
                        sbXml = new StringBuilder(_respuesta[3]);
                    else
                        sbXml = new StringBuilder();
                else
                    sbXml = new StringBuilder();

                // This points _pathXml, for the rest of the object's life, at a temporary file
                // beside the output. _TMP is inserted before the last four characters, so
                // Salida\F1.xml becomes Salida\F1_TMP.xml.
                _pathXml = _pathSalida.Insert(_pathSalida.Length - 4, "_TMP");
                // The seal from _respuestaLocal[4] goes in together with the output path and the
                // temporary path.
                DatosCfdiTimbradoClass datosCfdiTimbre = new DatosCfdiTimbradoClass(_pathSalida, _pathXml, _respuestaLocal[4]);

                if (datosCfdiTimbre.ObtenerDatosXmlTimbre())
                {
                    string[] respuestaTimbrado = datosCfdiTimbre.RespuestaTimbre;
                    // The stamp data is sealed by the same OperacionesCfdsClass instance, writing
                    // to the temporary path. Its results feed the response, then the temporary
                    // file is deleted. If ObtenerDatosXmlTimbre or HacerCFDs returns false,
                    // nothing is deleted here and false is returned.
                    if (cfds.HacerCFDs(datosCfdiTimbre.SbTimbre, _pathXml, _usarLocales))
                    {
                        respCfd = cfds.ResultadosCfd;
                        datosCfdiTimbre.EliminarXmlTmpDatosTimbre();

                        Console.WriteLine("Generandó datos sin timbrar.");
                        // The response grows to 15 entries. Indexes 0 to 2 are empty, 3 holds
                        // sbXml, 4 holds respCfd[2], 5 to 7 hold stamp entries 0 to 2, 8 holds the
                        // seal, and 9 and 10 hold stamp entries 4 and 5. Index 11 is empty and
                        // indexes 12 to 14 stay null. _UUID, taken from stamp entry 1, is what
                        // FormarCB later receives.
                        _respuesta = new string[15];
                        _respuesta[0] = string.Empty;
                        _respuesta[1] = string.Empty;
                        _respuesta[2] = string.Empty;
                        _respuesta[3] = sbXml.ToString();
                        _respuesta[4] = respCfd[2];
                        _respuesta[5] = respuestaTimbrado[0];
                        _respuesta[6] = respuestaTimbrado[1];
                        _UUID = respuestaTimbrado[1];
                        _respuesta[7] = respuestaTimbrado[2];
                        _respuesta[8] = _respuestaLocal[4];
                        _respuesta[9] = respuestaTimbrado[4];
                        _respuesta[10] = respuestaTimbrado[5];
                        _respuesta[11] = string.Empty;
                        // True only when both steps succeeded; a step that fails has written its
                        // own error output.
                        isBien = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while reading the stamped data is logged with its stack trace, and the
                // output is written with this error's code and the exception message.
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA.ToString(), (int)UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA).ToString();
                _respuesta[1] = ex.Message;
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }

            return isBien;
        }

        #endregion "Timbrar"


        #region "Locales"

        /// <summary>
        /// Metodo para hacer el sellado y certificado del XML. Con addenda
        /// </summary>
        /// <param name="pXmlData">Datos del XML</param>
        private void HacerCFDCompleto(StringBuilder pXmlData)
        {
            UtilityClass Utilidad = new UtilityClass(_pathSalida);
            try
            {
                // Same rule as the stamped path: only "0" and "1" continue.
                if (_datoPruebas == "0" | _datoPruebas == "1")
                {
                    ValidarXmlClass validarDatosXml = new ValidarXmlClass(_pathSalida);

                    Console.WriteLine("Verificando Datos.");

                    // A true result means the file is read again, so the sealing below uses its
                    // current text.
                    if (validarDatosXml.BuscarDatosIncorrectos(_pathXml))
                    {
                        StreamReader sr;
                        sr = new StreamReader(_pathXml, Encoding.UTF8);
                        pXmlData = new StringBuilder(sr.ReadToEnd());
                        sr.Close();
                    }

                    Console.WriteLine("Verificando datos con XSLT del SAT");

                    if (validarDatosXml.HacerValidacionXml(pXmlData, _pathXml))
                    {
                        // This instance is built without the startup folder, unlike the one on the
                        // stamped path.
                        OperacionesCfdsClass operacionCfd = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);                       

                        // The sealed XML goes to _pathSalida; the input file is not overwritten on
                        // this path.
                        if (operacionCfd.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                        {                            
                            pXmlData = operacionCfd.DatosXmlNuevos;
                            string[] respCfd = operacionCfd.ResultadosCfd;

                            if (GuardarXmlResultado(pXmlData.ToString(), false))
                            {
                                // The sealing results, not _respuesta, go to the output file.
                                // _respuestaLocal is never filled on this path, so it is still its
                                // initial array of empty strings.
                                Utilidad.GuardarSalida(respCfd, _isTimbrado, _respuestaLocal, _referencia);
                                Console.WriteLine("CFD terminado correctamente.");
                            }
                        }
                        else
                        {
                            // A negative Error from OperacionesCfdsClass is passed through as the
                            // code; zero or positive values fall back to Error_CFD.
                            if (operacionCfd.Error < 0)
                            {
                                Utilidad.GuardarLog("Error al hacer CFD", UtilityClass.ERRORES.Error_CFD.ToString(), operacionCfd.Error, true, true);                                
                                _respuesta[0] = "false";
                                _respuesta[1] = operacionCfd.Error.ToString();
                            }
                            else
                            {
                                Utilidad.GuardarLog("Error al hacer CFD", UtilityClass.ERRORES.Error_CFD.ToString(), (int)UtilityClass.ERRORES.Error_CFD, true, true);
                                _respuesta[0] = "false";
                                _respuesta[1] = ((int)UtilityClass.ERRORES.Error_CFD).ToString();
                            }
                            Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                        }
                    }
                    else
                    {
                        // A failed structure check writes "false" and
                        // Error_Validacion_Estructura_XML without attempting to seal.
                        Utilidad.GuardarLog("Error al validar la estructura del CFD", UtilityClass.ERRORES.Error_Validacion_Estructura_XML.ToString(), (int)UtilityClass.ERRORES.Error_Validacion_Estructura_XML, true, true);
                        _respuesta[0] = "false";
                        _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Validacion_Estructura_XML).ToString();
                        Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
                    }
                }
                else
                {
                    Utilidad.GuardarLog("No se asigno el valor 0/1 del parametro pruebas(11).", UtilityClass.ERRORES.Error_Generico.ToString(), (int)UtilityClass.ERRORES.Error_Generico, true, true);
                    _respuesta[0] = "false";
                    _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Generico).ToString();
                    Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                }
            }
            catch (Exception ex)
            {

                Utilidad.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_General.ToString(), (int)UtilityClass.ERRORES.Error_General, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.Error_General).ToString();
                Utilidad.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                Utilidad = null;
            }
        }
        #endregion "Locales"

        #region "Metodos auxiliares"

        /// <summary>
        /// Guarda los datos del XML en el archivo de salida dado
        /// </summary>
        /// <param name="pDatosXml">Datos del XML en string</param>
        /// <returns>Si se guardo true, si no false</returns>
        private bool GuardarXmlResultado(string pDatosXml, bool isComprobante)
        {
            bool isBien = false;
            UtilityClass Utilidad = new UtilityClass(_pathSalida);
            try
            {
                // Parsing first means text that is not well-formed XML throws XmlException before
                // any file is written. Save writes the parsed document rather than the string, so
                // its layout can differ from pDatosXml.
                XmlDocument xmlResultado = new XmlDocument();
                xmlResultado.LoadXml(pDatosXml);

                // isComprobante chooses _pathSalidaComprobante; both callers in this class pass
                // false, so the output goes to _pathSalida.
                if (isComprobante)
                    xmlResultado.Save(_pathSalidaComprobante);
                else
                    xmlResultado.Save(_pathSalida);

                isBien = true;
            }
            catch (XmlException ex)
            {
                // Both catch blocks act the same way. Index 0 gets Error_Guardar_Archivo. Index 1
                // gets the exception message when stamping, and the code again otherwise. The
                // output is written with the stamping flag set to false.
                Utilidad.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_Guardar_Archivo.ToString(), (int)UtilityClass.ERRORES.Error_Guardar_Archivo, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.Error_Guardar_Archivo).ToString();
                if (_isTimbrado)
                    _respuesta[1] = ex.Message;
                else
                    _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Guardar_Archivo).ToString();

                Utilidad.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            catch (Exception ex)
            {
                Utilidad.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_Guardar_Archivo.ToString(), (int)UtilityClass.ERRORES.Error_Guardar_Archivo, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.Error_Guardar_Archivo).ToString();
                if (_isTimbrado)
                    _respuesta[1] = ex.Message;
                else
                    _respuesta[1] = ((int)UtilityClass.ERRORES.Error_Guardar_Archivo).ToString();

                Utilidad.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            finally
            {
                Utilidad = null;
            }
            return isBien;
        }

        /// <summary>
        /// Metodo para formar la referencia del CFD con el rfc, la carpeta de salida, la serie y el folio
        /// del XML
        /// </summary>
        /// <param name="pXmlData">Datos del XML</param>
        /// <returns>true si se formó la referencia, false si no</returns>
        private bool FormarReferencia(StringBuilder pXmlData)
        {
            bool isFormado = false;
            UtilityClass Utilidad = new UtilityClass(_pathSalida);
            try
            {
                // The third-from-last path segment is the folder two levels above the output file:
                // App\EMPRESA\Salida\F1.xml yields EMPRESA. A path with fewer than three segments
                // throws, and the catch reports it.
                string[] path = _pathSalida.Split('\\');
                string xml = pXmlData.ToString();
                _referencia = new StringBuilder();
                // Example: RFC abc, folder EMPRESA, serie="A" and folio="15" give ABC_EMPRESA_A15.
                // With no serie there is no separator, giving ABC_EMPRESA_15.
                _referencia.Append(_rfc.ToUpper());
                _referencia.Append("_");
                _referencia.Append(path[path.Length - 3].ToUpper() + "_");

                // The lowercase attribute is tried before the capitalized one. The search is plain
                // text, so the first match anywhere in the document wins, and 7 is the length of
                // serie=" so the value runs from just after the quote to the next quote.
                int iniSerie = xml.IndexOf("serie=\"");
                if (iniSerie < 0)
                    iniSerie = xml.IndexOf("Serie=\"");

                // Both -1 and 0 are skipped, so a match is used only when it starts after the
                // first character.
                if (iniSerie > 0)
                {
                    int finSerie = xml.IndexOf("\"", iniSerie + 7);
                    _referencia.Append(xml.Substring(iniSerie + 7, finSerie - (iniSerie + 7)).ToUpper());
                }

                // A missing folio leaves no reference; the catch below reports it as
                // Error_obtenerFolio_XML.
                int iniFolio = xml.IndexOf("folio=\"");
                if (iniFolio < 0)
                    iniFolio = xml.IndexOf("Folio=\"");
                if (iniFolio < 0)
                    throw new ArgumentException("El comprobante no tiene el atributo folio.");

                // A folio with no closing quote gives -1 here, Substring then throws on its
                // negative length, and the catch reports it.
                int finFolio = xml.IndexOf("\"", iniFolio + 7);
                _referencia.Append(xml.Substring(iniFolio + 7, finFolio - (iniFolio + 7)).ToUpper());

                isFormado = true;
            }
            catch (Exception ex)
            {
                Utilidad.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_obtenerFolio_XML.ToString(), (int)UtilityClass.ERRORES.Error_obtenerFolio_XML, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.Error_obtenerFolio_XML).ToString();
                _respuesta[1] = ex.Message;
                Utilidad.GuardarSalida(_respuesta, _isTimbrado, _respuestaLocal, _referencia);
            }
            finally
            {
                Utilidad = null;
            }
            return isFormado;
        }

        /// <summary>
        /// Metodo para cambiar una imagen en base 64 a un objeto imagen
        /// </summary>
        /// <param name="ImagenBase64">String de imagen en Base64</param>
        /// <returns>Imagen convertida, null si hubo error</returns>
        private Image Base64ToImage(string ImagenBase64, string mensajeError)
        {
            try
            {
                // Invalid Base64 (FormatException) and bytes that are not a valid image
                // (ArgumentException from Image.FromStream) both end in the catch, which returns
                // null.
                byte[] imagenBytes = Base64ToBytes(ImagenBase64);
                Image imagen = BytesToImage(imagenBytes);
                mensajeError = "";
                return imagen;
            }
            catch (Exception ex)
            {
                mensajeError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Metodo para pasar de una cadena Base64 a un arreglo de bytes
        /// </summary>
        /// <param name="ImagenBase64">Cadena Base64 de una imagen</param>
        /// <returns>Arreglo de bytes convertido</returns>
        private byte[] Base64ToBytes(string ImagenBase64)
        {
            // Convert.FromBase64String throws ArgumentNullException for null and FormatException
            // for text that is not valid Base64.
            return Convert.FromBase64String(ImagenBase64);
        }

        /// <summary>
        /// Metodo para pasar de un arreglo de bytes a un formato de imagen
        /// </summary>
        /// <param name="ImagenBytes">Array de bytes de la imagen</param>
        /// <returns>Objeto imagen contruido desde el array de bytes</returns>
        private Image BytesToImage(byte[] ImagenBytes)
        {
            // The MemoryStream is not disposed here, because GDI+ needs the source stream to stay
            // open for as long as the returned Image is in use.
            MemoryStream ms = new MemoryStream(ImagenBytes);
            return Image.FromStream(ms);
        }

        #endregion "Metodos auxiliares"

        #endregion "Metodos"


    }
}
