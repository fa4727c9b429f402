/*
 * Runs one command-line CFDI job from start to finish. The constructor reads paths, PAC
 * credentials, certificate data, a test flag, proxy data and optional complement names from args.
 * HacerCfdi then loads the source XML, validates and seals it locally, sends the sealed file to a
 * test or production stamping client, repairs the stamped XML, saves it and builds its barcode.
 * Each step reports failure by filling _respuesta and calling GuardarSalida itself rather than
 * throwing. _respuesta, _respuestaLocal and _xmlData are shared between steps, so their contents
 * depend on the fixed call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MinoTix
{
    public class OperacionCompletaTimbrarSellarMinovioClass
    {
        private string _pathXml = string.Empty;
        private string _pathSalida = string.Empty;
        /// <summary>
        /// Path of the locally sealed CFD that is sent for stamping: the source file's folder
        /// combined with the output file's name, built in the constructor.
        /// </summary>
        private string _pathSalidaCfd = string.Empty;
        private string _pathSalidaCB = string.Empty;
        private string _rfc = string.Empty;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        /// <summary>
        /// Set from the stamp data in ObtenerDatosXmlTimbrado; the barcode step reads it
        /// afterwards.
        /// </summary>
        private string _UUID = string.Empty;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        private string _empresa = string.Empty;
        private string _isProxy = string.Empty;
        private string _proxyAddress = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private string _datoPruebas = string.Empty;
        private string _appStart = string.Empty;
        private bool _usarLocales = false;
        /// <summary>
        /// Opening-tag prefixes and matching closing tags of the complements to check after
        /// stamping. Both lists are filled together, so index i of one pairs with index i of the
        /// other, and both stay null when args[16] is "_".
        /// </summary>
        List<string> _lstComplementos = null;
        List<string> _lstComplementosCierre = null;

        /// <summary>
        /// Result slots handed to GuardarSalida. The array starts with three slots, is replaced by
        /// whatever array the stamping client returns, and is then widened to 15, so indexes above
        /// 2 are only usable after that resize.
        /// </summary>
        private string[] _respuesta = new string[] { "false", "", "" };
        private StringBuilder _referencia = new StringBuilder();
        /// <summary>
        /// Text appended to the stamped XML before it is saved; only the test path fills it, with
        /// an XML comment block.
        /// </summary>
        private StringBuilder _sbDatoPac = new StringBuilder();
        /// <summary>
        /// Ten empty slots until HacerCFDCompleto replaces the array with the sealing results; its
        /// slot 4 later goes to DatosCfdiTimbradoClass and into _respuesta[8].
        /// </summary>
        private string[] _respuestaLocal = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        private ConsoleUtilityLibrary.UtilityClass _utility = null;
        /// <summary>
        /// Holds the text of the last XML saved by GuardarXmlResultado. During the complement and
        /// header checks it still holds the locally sealed CFD from before stamping.
        /// </summary>
        private StringBuilder _xmlData = null;
        private System.Net.WebProxy _proxy = null;

        /// <summary>
        /// Reads args[1] to args[17] by fixed position, so args needs at least 18 elements or an
        /// IndexOutOfRangeException leaves the constructor. args[4] and args[5] are resolved
        /// against the application's startup folder.
        /// </summary>
        public OperacionCompletaTimbrarSellarMinovioClass(string[] args, System.Net.WebProxy proxy)
        {
            _appStart = System.Windows.Forms.Application.StartupPath.ToString() + "\\";
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathXml = args[3];
            _pathSalida = _appStart + args[4];
            _pathSalidaCB = _appStart + args[5];
            _rfc = args[6];
            _cer = args[7];
            _key = args[8];
            _passKey = args[9];
            _empresa = args[10];
            _datoPruebas = args[11];
            _isProxy = args[12];
            _proxyAddress = args[13];
            _usuarioProxy = args[14];
            _passwordProxy = args[15];
            _proxy = proxy;
            // Keeps args[3] up to and including its last backslash and appends args[4] after its
            // last backslash. For example, "in\fac.xml" with "out\A1.xml" gives "in\A1.xml".
            // Without a backslash, LastIndexOf returns -1, so all of args[3] is dropped and all of
            // args[4] is kept.
            _pathSalidaCfd = string.Format("{0}{1}", args[3].Remove(args[3].LastIndexOf('\\') + 1), args[4].Remove(0, args[4].LastIndexOf('\\') + 1));

            //Grupo de parametros opcionales
            //Verifica si los parametros opcionales variables en una matriz
            if (args[16] != "_")
            {
                // Tokens are split on '-' and compared in upper case, so "nomina-Locales" adds
                // both complements. Unknown tokens are ignored, which can leave both lists empty
                // but not null.
                List<string> lstComplentos = args[16].Split('-').ToList();
                _lstComplementos = new List<string>();
                _lstComplementosCierre = new List<string>();
                foreach (string lNode in lstComplentos)
                {
                    switch (lNode.ToUpper())
                    {
                        case "NOMINA":
                            _lstComplementos.Add("<nomina:Nomina");
                            _lstComplementosCierre.Add("</nomina:Nomina>");
                            break;
                        case "LOCALES":
                            _lstComplementos.Add("<implocal:ImpuestosLocales");
                            _lstComplementosCierre.Add("</implocal:ImpuestosLocales>");
                            break;
                        default:
                            break;
                    }
                }
            }
            
            // An empty args[17] counts as false. Any other text must read "true" or "false" in any
            // casing, or Convert.ToBoolean throws out of the constructor.
            _usarLocales = Convert.ToBoolean(string.IsNullOrEmpty(args[17]) ? "false" : args[17]);

            _utility = new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            // Any test flag other than "0" logs the parameters; a fixed mask is logged in place of
            // each password value.
            if (_datoPruebas != "0")
            {
                ConsoleUtilityLibrary.UtilityClass lUtilityClass = new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
                lUtilityClass.GuardarLog(_appStart, "Startup: ", 0, false, true);
                lUtilityClass.GuardarLog(_pathXml, "Path origen: ", 0, false, true);
                lUtilityClass.GuardarLog(_pathSalida, "Path Salida: ", 0, false, true);
                lUtilityClass.GuardarLog(_pathSalidaCB, "Path CB: ", 0, false, true);
                lUtilityClass.GuardarLog(_rfc, "RFC: ", 0, false, true);
                lUtilityClass.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                lUtilityClass.GuardarLog("********", "Pass PAC: ", 0, false, true);
                lUtilityClass.GuardarLog(_cer, "CER: ", 0, false, true);
                lUtilityClass.GuardarLog(_key, "KEY: ", 0, false, true);
                lUtilityClass.GuardarLog("********", "Pass KEY: ", 0, false, true);
                lUtilityClass.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);
                lUtilityClass.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                lUtilityClass.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                lUtilityClass.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                lUtilityClass.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
                lUtilityClass.GuardarLog(_usarLocales.ToString(), "Usar datos locales: ", 0, false, true);
            }
        }

        /// <summary>
        /// Single public entry point; results are reported through GuardarSalida, not through a
        /// return value.
        /// </summary>
        public void HacerCfdi()
        {
            HacerCfdiTimbrado();
        }

        /// <summary>
        /// Only a failure while reading the source file is handled here: it is logged as Err00005
        /// and stored in _respuesta[1], with slot 0 left at "false". Exceptions in the later steps
        /// are caught inside LlamarWebServiceCfdiXmlMinovio.
        /// </summary>
        private void HacerCfdiTimbrado()
        {
            ConsoleUtilityLibrary.UtilityClass lUtilityClass = new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            try
            {
                //Carga el archivo Xml del CFD
                StringBuilder sbXmlData = new StringBuilder();
                using (StreamReader lReader = new StreamReader(_pathXml))
                {
                    sbXmlData.Append(lReader.ReadToEnd());
                    lReader.Close();
                    lReader.Dispose();
                }
                LlamarWebServiceCfdiXmlMinovio(sbXmlData);
            }
            catch (Exception ex)
            {
                lUtilityClass.GuardarLog(ex.Message.ToString(), ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00005.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.LEYENDO, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00005).ToString();

                lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal,_referencia);
                lUtilityClass = null;
            }
        }

     

        /// <summary>
        /// Runs only after the stamped XML has been saved to _pathSalida. It reads the stamp data
        /// from that file through DatosCfdiTimbradoClass, reseals with it through cfds into a
        /// temporary file, then rewrites _respuesta slots 0 to 11 from both results. It returns
        /// true only when both steps succeed. An exception records LEYENDO_XML_TIMBRADO and the
        /// message and emits the output itself, while a plain false return emits nothing.
        /// </summary>
        private bool ObtenerDatosXmlTimbrado(ConsoleUtilityLibrary.UtilityClass utility, OperacionesCfdsClass cfds)
        {
            bool lisCompleto = false;
            string[] lResultadosCfd = null;
            StringBuilder lXmlTimbrado = null;
            try
            {
                if (_respuesta[2].ToUpper() == "TRUE" | !string.IsNullOrEmpty(_respuesta[2]))
                    lXmlTimbrado = new StringBuilder(_respuesta[3]);
                else
                    lXmlTimbrado = new StringBuilder();
                // Inserts "_TMP" before the last four characters, which fits a four-character
                // extension: "A1.xml" becomes "A1_TMP.xml". This overwrites _pathXml, so the
                // source path is gone after this point.
                _pathXml = _pathSalida.Insert(_pathSalida.Length - 4, "_TMP");
                DatosCfdiTimbradoClass dCfdiTimbrado = new DatosCfdiTimbradoClass(_pathSalida, _pathXml, _respuestaLocal[4]);
                if (dCfdiTimbrado.ObtenerDatosXmlTimbre())
                {
                    string[] lResultadosTimbrado = dCfdiTimbrado.RespuestaTimbre;
                    // The reseal takes the stamp data as input XML and writes to the temporary
                    // path; that file is deleted only when the reseal succeeds.
                    if (cfds.HacerCFDs(dCfdiTimbrado.SbTimbre, _pathXml, _usarLocales))
                    {
                        lResultadosCfd = cfds.ResultadosCfd;
                        dCfdiTimbrado.EliminarXmlTmpDatosTimbre();
                        Console.WriteLine("Generandó datos sin timbrar.");
                        // The caller already gave _respuesta its 15 slots; slot 12 keeps the complement check's result
                        _respuesta[0] = string.Empty;
                        _respuesta[1] = string.Empty;
                        _respuesta[2] = string.Empty;
                        _respuesta[3] = lXmlTimbrado.ToString();
                        // Slot 4 takes the reseal's third result, slots 5 to 7 the first three
                        // stamp values, slot 8 the local sealing result's slot 4, and slots 9 and
                        // 10 the stamp values at 4 and 5.
                        _respuesta[4] = lResultadosCfd[2];
                        _respuesta[5] = lResultadosTimbrado[0];
                        _respuesta[6] = lResultadosTimbrado[1];
                        // Must be assigned here, before the barcode step in the caller reads it.
                        _UUID = lResultadosTimbrado[1];
                        _respuesta[7] = lResultadosTimbrado[2];
                        _respuesta[8] = _respuestaLocal[4];
                        _respuesta[9] = lResultadosTimbrado[4];
                        _respuesta[10] = lResultadosTimbrado[5];
                        _respuesta[11] = string.Empty;
                        lisCompleto = true;
                    }
                }
            }
            catch (Exception ex)
            {
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), "ERROR OBTENIENDO DATOS XML TIMBRADO", (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.LEYENDO_XML_TIMBRADO, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.LEYENDO_XML_TIMBRADO).ToString();
                _respuesta[1] = ex.Message;
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            return lisCompleto;
        }

        /// <summary>
        /// The order of steps matters. Sealing writes _pathSalidaCfd and sets _xmlData, and that
        /// file is read back as bytes for the stamping client. The complement and header checks
        /// then compare the PAC's XML in _respuesta[4] with _xmlData. Only after that is the
        /// stamped XML saved, which replaces _xmlData.
        /// </summary>
        private void LlamarWebServiceCfdiXmlMinovio(StringBuilder pXmlData)
        {
            ConsoleUtilityLibrary.UtilityClass utilityInternal = new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            
            try
            {
                //Hace la validación del CFD
                if (HacerCFDCompleto(pXmlData))
                {
                    // This instance is used only later, by ObtenerDatosXmlTimbrado, for the reseal
                    // with the stamp data.
                    OperacionesCfdsClass cfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);

                    //Se cargan los valores para los datos finales.
                    _respuesta = null;

                    Console.WriteLine("Preparando conexión web al PAC.");
                    Console.WriteLine("Accesando al servidor web de timbrado del PAC");
                    // The bytes come from the sealed file on disk, so whatever HacerCFDCompleto
                    // saved is what gets stamped. A null result here, or a null answer from the
                    // client, skips everything below without writing any output.
                    byte[] lDataConvert = utilityInternal.CreateFileToArray(new StringBuilder(), _pathSalidaCfd);
                    if (lDataConvert != null)
                    {
                        // Only "1" selects the test client and "0" selects production;
                        // HacerCFDCompleto has already rejected any other value. The test branch
                        // also queues an XML comment marking the saved file as a test document
                        // with no fiscal value.
                        if (this._datoPruebas == "1")
                        {
                            WelveZo.TimbradoMinovioTestClass minovio = new WelveZo.TimbradoMinovioTestClass(_pathSalida, _cuentaPac, _passCuentaPac, _proxy);
                            _respuesta = minovio.Timbrar(lDataConvert, false);
                            _sbDatoPac.AppendLine("\r\n<!--");
                            _sbDatoPac.AppendLine("CFDI de prueba sin valor fiscal");
                            _sbDatoPac.AppendLine("Timbrado por Minovio Consulting");
                            _sbDatoPac.AppendLine("-->");
                        }
                        else
                        {
                            WelveZo.TimbradoMinovioClass minovio = new WelveZo.TimbradoMinovioClass(_pathSalida, _cuentaPac, _passCuentaPac, _proxy);
                            _respuesta = minovio.Timbrar(lDataConvert, false);
                        }
                        if (_respuesta != null)
                        {
                            // Success means slots 0, 1 and 2 are all empty; any non-empty slot
                            // sends the answer to the error branch.
                            if (string.IsNullOrEmpty(_respuesta[0]) & string.IsNullOrEmpty(_respuesta[1]) & string.IsNullOrEmpty(_respuesta[2]))
                            {
                                Console.WriteLine("Verificando complementos.");
                                // The service answers 10 slots; the complement result goes in slot 12
                                Array.Resize(ref _respuesta, 15);
                                // With no complements requested the check is skipped, and slot 12
                                // stays null after the resize.
                                if (_lstComplementos != null)
                                {
                                    // A result of 1 means a complement was copied in from the
                                    // local CFD, so the PAC's Comprobante opening tag is also
                                    // swapped for the local one. A result of -1 means a complement
                                    // could not be restored. Either failure marks slot 12 with
                                    // "-1000", but saving and output still go ahead.
                                    switch (VerificarComplementos())
                                    {
                                        case 1:
                                            if (!CambiarCabecera())
                                                _respuesta[12] = "-1000";
                                            break;
                                        case -1:
                                            _respuesta[12] = "-1000";
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                Console.WriteLine("Guardando XML timbrado.");
                                // Appends the queued test comment after the end of the stamped
                                // XML; in production _sbDatoPac is empty and slot 4 is unchanged.
                                _respuesta[4] = _respuesta[4].Insert(_respuesta[4].Length, _sbDatoPac.ToString());
                                // Passing false saves to _pathSalida, and _xmlData becomes the
                                // stamped text.
                                if (GuardarXmlResultado(_respuesta[4], false))
                                {
                                    if (ObtenerDatosXmlTimbrado(utilityInternal, cfds))
                                    {
                                        CodigoBarrasClass lCodigoBarras = new CodigoBarrasClass(_pathSalida, _pathSalidaCB);
                                        //Hacer código de barras del timbrado
                                        if (lCodigoBarras.FormarCB(pXmlData, _UUID))
                                        {
                                            utilityInternal.GuardarSalida(_respuesta, true, _respuestaLocal,_referencia);
                                            Console.WriteLine("Timbrado correcto finalizado.");
                                        }
                                        else
                                        {
                                            if(lCodigoBarras.FormarCB(pXmlData.ToString(), _UUID))
                                            {
                                                utilityInternal.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                                                Console.WriteLine("Timbrado correcto finalizado.");
                                            }
                                            else
                                                utilityInternal.GuardarLog("Ojo con el QR no se volvio a hacer", "xx", (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.FORMANDO_CBB, true, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The error code comes from slot 0 when set, otherwise from slot
                                // 1, through Convert.ToInt32. Non-numeric text there throws and
                                // ends in the outer catch as Err00001. A message only in slot 2
                                // logs nothing here but still reaches GuardarSalida.
                                if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                                {
                                    if (!string.IsNullOrEmpty(_respuesta[0]))
                                    {
                                        utilityInternal.GuardarLog(
                                            _respuesta[1] + "--" + _respuesta[2],
                                            ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00003.ToString(),
                                            Convert.ToInt32(_respuesta[0]), true, true);
                                    }
                                    else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                    {
                                        utilityInternal.GuardarLog(
                                            _respuesta[1] + "--" + _respuesta[2],
                                            ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00003.ToString(),
                                            Convert.ToInt32(_respuesta[1]), true, true);
                                    }
                                }
                                else
                                    utilityInternal.GuardarLog("El WS no responde un error concreto.",
                                        ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00003.ToString(),
                                        (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.RESPUESTA_WS, true, true);

                                //Hace registro en la base de datos de salida.
                                utilityInternal.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                utilityInternal.GuardarLog(string.Format("{0}-{1}", ex.Message, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00001.ToString(), -1, true, true);
                // Rebuilds a three-slot array when the failure happened while _respuesta was null.
                // Otherwise the existing array, possibly 15 slots, is reused with slots 0 and 1
                // overwritten.
                if (_respuesta == null) _respuesta = new string[] { "false", "", "" };
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00001).ToString();
                _respuesta[1] = ex.Message;
                utilityInternal.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                utilityInternal = null;
            }
        }

        /// <summary>
        /// Returns true only when the test flag is "0" or "1", the XML passes structural
        /// validation, sealing succeeds and the sealed XML is saved to _pathSalidaCfd. Each failure
        /// writes "false" to _respuesta[0] and an error code to slot 1, or leaves that to
        /// GuardarXmlResultado, and emits the output, so the caller just stops on false.
        /// </summary>
        private bool HacerCFDCompleto(StringBuilder pXmlData)
        {
            bool isCompleto = false;

            ConsoleUtilityLibrary.UtilityClass lUtilityClass = new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            try
            {
                //Pruebas 0 o 1 entra al if
                if ((_datoPruebas == "0" | _datoPruebas == "1"))
                {
                    //Hace la validación de los datos Xml
                    ValidarXmlClass lValida = new ValidarXmlClass(_pathSalida);
                    Console.WriteLine("Verificando Datos.");
                    // When the data check returns true, the file is reread as UTF-8 so the
                    // following validation sees its current content.
                    if (lValida.BuscarDatosIncorrectos(_pathXml))
                    {
                        using (StreamReader lReader = new StreamReader(_pathXml, System.Text.Encoding.UTF8))
                        {
                            // Replacing pXmlData changes only this method's reference; the
                            // caller's builder keeps the text it passed in.
                            pXmlData = null;
                            pXmlData = new StringBuilder(lReader.ReadToEnd());
                            lReader.Close();
                            lReader.Dispose();
                        }
                    }

                    Console.WriteLine("Verificando datos con XSLT del SAT");
                    //Hace las pruebas de todo el proceso para el Xml estructura.
                    if (lValida.HacerValidacionXml(pXmlData, _pathXml))
                    {
                        //Hace la creación del CFD del XML preparado y limpio
                        OperacionesCfdsClass cfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa);
                        if (cfds.HacerCFDs(pXmlData, _pathXml, _usarLocales))
                        {
                            //Guarda los datos para preparar para timbrar
                            pXmlData = cfds.DatosXmlNuevos;
                            // From here every GuardarSalida call carries these sealing results,
                            // and their slot 4 feeds the stamp-data step.
                            _respuestaLocal = cfds.ResultadosCfd;
                            if (GuardarXmlResultado(pXmlData.ToString(), true))
                            {
                                isCompleto = true;
                                Console.WriteLine("CFD terminado correctamente.");
                            }
                        }
                        else
                        {
                            //Hace registro en la base de datos de salida.
                            if (cfds.Error < 0)
                            {
                                lUtilityClass.GuardarLog("Error al hacer CFD", ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00004.ToString(), cfds.Error, true, true);
                                _respuesta[0] = "false";
                                _respuesta[1] = cfds.Error.ToString();
                            }
                            else
                            {
                                lUtilityClass.GuardarLog("Error al hacer CFD", ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00004.ToString(), -4, true, true);
                                _respuesta[0] = "false";
                                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00004).ToString();
                            }
                            lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                        }
                    }
                    else
                    {
                        //Hace registro en la base de datos de salida.
                        lUtilityClass.GuardarLog("Error al validar la estructura del CFD", ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00015.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.CAMPOS_XML, true, true);
                        _respuesta[0] = "false";
                        _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00015).ToString();
                        lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                    }
                }
                else
                {
                    lUtilityClass.GuardarLog("No se asigno el valor 0/1 del parametro pruebas(11).", ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00002.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.PARAMETROS, true, true);
                    _respuesta[0] = "false";
                    _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00002).ToString();
                    lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
                }

            }
            catch (Exception ex)
            {
                //Hace registro en la base de datos de salida.
                lUtilityClass.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace),
                    ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00001.ToString(), -1, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00001).ToString();
                lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                lUtilityClass = null;
            }
            return isCompleto;
        }

        /// <summary>
        /// LoadXml parses the text first, so malformed XML is rejected before any file is written.
        /// isCfdTmp true writes the sealed pre-stamp CFD to _pathSalidaCfd, and false writes the
        /// stamped XML to _pathSalida. _xmlData is replaced only after a successful save. Both
        /// catch blocks put Err00007 in slot 0 and the message in slot 1.
        /// </summary>
        private bool GuardarXmlResultado(string pDatosXml, bool isCfdTmp)
        {
            bool isGuardado = false;

            ConsoleUtilityLibrary.UtilityClass lUtilityClass =
                new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            try
            {
                System.Xml.XmlDocument xmlResultado = new System.Xml.XmlDocument();
                xmlResultado.LoadXml(pDatosXml);
                if (isCfdTmp)
                    xmlResultado.Save(_pathSalidaCfd);
                else
                    xmlResultado.Save(_pathSalida);
                _xmlData = new StringBuilder(pDatosXml);
                isGuardado = true;
            }
            catch (System.Xml.XmlException xme)
            {
                lUtilityClass.GuardarLog(string.Format("{0}--{1}", xme.Message, xme.StackTrace),
                    ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00007.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.GENERANDO_ARCHIVO_XML, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00007).ToString();
                _respuesta[1] = xme.Message;
                lUtilityClass.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            catch (Exception ex)
            {
                //Hace registro en la base de datos de salida.
                lUtilityClass.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace),
                    ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00007.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.GENERANDO_ARCHIVO_XML, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00007).ToString();
                _respuesta[1] = ex.Message;
                lUtilityClass.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            finally
            {
                lUtilityClass = null;
            }
            return isGuardado;
        }

        private bool FormarReferencia(StringBuilder pXmlData)
        {
            bool isFormado = false;

            ConsoleUtilityLibrary.UtilityClass lUtilityClass =
                new ConsoleUtilityLibrary.UtilityClass(_pathSalida);
            try
            {
                string[] lPath = _pathSalida.Split('\\');
                string lDatosXml = pXmlData.ToString();
                _referencia = new StringBuilder();
                _referencia.Append(_rfc.ToUpper());
                _referencia.Append("_");
                _referencia.Append(lPath[lPath.Length - 3].ToUpper() + "_");
                int lIndexSerie = lDatosXml.IndexOf("serie=\"");
                int lIndexFinSerie;
                if (lIndexSerie > 0)
                {
                    lIndexFinSerie = lDatosXml.IndexOf("\"", lIndexSerie + 7);
                    _referencia.Append(lDatosXml.Substring(lIndexSerie + 7, lIndexFinSerie - (lIndexSerie + 7)).ToUpper());
                }
                int lIndexFolio = lDatosXml.IndexOf("folio=\"");
                int lIndexFinFolio = lDatosXml.IndexOf("\"", lIndexFolio + 7);
                _referencia.Append(lDatosXml.Substring(lIndexFolio + 7, lIndexFinFolio - (lIndexFolio + 7)).ToUpper());

                isFormado = true;
            }
            catch (Exception ex)
            {
                //Hace registro en la base de datos de salida.
                lUtilityClass.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace),
                    ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00017.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.FORMANDO_REFERENCIA, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00017).ToString();
                _respuesta[1] = ex.Message;
                lUtilityClass.GuardarSalida(_respuesta, true, _respuestaLocal, _referencia);
            }
            finally
            {
                lUtilityClass = null;
            }
            return isFormado;

        }

        private System.Drawing.Image Base64ToImage(string ImagenBase64, string mensajeError)
        {
            try
            {
                byte[] ImagenBytes = Base64ToBytes(ImagenBase64);
                System.Drawing.Image ImagenImage = BytesToImage(ImagenBytes);
                mensajeError = "";
                return ImagenImage;
            }
            catch (Exception ex)
            {
                mensajeError = ex.Message;
                return null;
            }
        }

        private byte[] Base64ToBytes(string ImagenBase64)
        {
            return System.Convert.FromBase64String(ImagenBase64);
        }

        private System.Drawing.Image BytesToImage(byte[] ImagenBytes)
        {
            MemoryStream ImageMemoryStream = new MemoryStream(ImagenBytes);
            return System.Drawing.Image.FromStream(ImageMemoryStream);
        }

        /// <summary>
        /// A requested complement missing from the PAC's XML is copied out of _xmlData, from its
        /// opening prefix through its closing tag, and inserted into _respuesta[4]. The result
        /// becomes 0 when a complement is present and 1 when one is restored, and a present
        /// complement never lowers an earlier 1. If one cannot be located the loop stops at once,
        /// keeping the earlier value. For example, with Nomina present and ImpuestosLocales missing
        /// everywhere, the result is 0, then the loop breaks and 0 is returned.
        /// </summary>
        private int VerificarComplementos()
        {
            int lResultado = -1;
            int lIndexValidaInicial = 0;
            int lIndexIni = 0;
            int lIndexFin = 0;
            StringBuilder lNuevos = null;
            StringBuilder lOriginal = new StringBuilder(_respuesta[4]);
            try
            {
                //Busca si el XML timbrado tiene el complemento sino se vuelve a abrir el xml original
                //y buscar el complemento arriba o abajo.
                lIndexValidaInicial = _respuesta[4].IndexOf("<cfdi:Complemento>") + 18;
                for (int lValidaXml = 0; lValidaXml < _lstComplementos.Count; lValidaXml++)
                {
                    //Busca si contiene el complemento que estabamos buscando
                    if (!_respuesta[4].Contains(_lstComplementos[lValidaXml]))
                    {
                        _utility.GuardarLog(string.Format("No tiene el complemento {0}", _lstComplementos[lValidaXml]), string.Empty, 0, false, true);
                        lIndexIni = _xmlData.ToString().IndexOf(_lstComplementos[lValidaXml]);
                        lIndexFin = _xmlData.ToString().IndexOf(_lstComplementosCierre[lValidaXml]);
                        lIndexFin += _lstComplementosCierre[lValidaXml].Length;
                        // The opening prefix must lie past position 0, and the closing tag must
                        // end after it. A missing prefix (-1) or a closing tag found earlier in
                        // the text both count as unrestorable.
                        if (lIndexIni > 0 & lIndexFin > lIndexIni)
                        {
                            // The copied block is preceded by a line break, giving
                            // "\r\n<nomina:Nomina ...>...</nomina:Nomina>".
                            lNuevos = new StringBuilder(string.Format("\r\n{0}", _xmlData.ToString().Substring(lIndexIni, lIndexFin - lIndexIni)));
                            _respuesta[4].Insert(lIndexValidaInicial, lNuevos.ToString());
                            _respuesta[4] = _respuesta[4].Insert(lIndexValidaInicial, lNuevos.ToString());
                            _utility.GuardarLog(string.Format("Se inserto el complemento {0}: {1}", _lstComplementos[lValidaXml], lNuevos.ToString()), string.Empty, 0, false, true);
                            lResultado = 1;
                        }
                        else
                        {
                            const string MSG1 = "Atención urgente. Index inicial del INI debe ser mayor a 0 y mayor al final.";
                            string MSG2 = string.Format("El proceso timbro pero es necesario verificar los archivos.\r\n" +
                                "Index Inicial complemento={0},index fin complemento {1} en {2}\r\nXml original: {3}\r\nXml Modificado: {4}",
                                lIndexIni.ToString(), lIndexFin.ToString(), _lstComplementos[lValidaXml], lOriginal.ToString(), _respuesta[4]);
                            _utility.GuardarLog(string.Format("{0}--{1}", MSG1, MSG2), ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00065.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.INDEX_COMPLEMENTO, true, true);
                            break;
                        }
                    }
                    else
                    {
                        if (lResultado < 0 && lValidaXml < _lstComplementos.Count)
                            lResultado = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                string MSG2 = string.Format("\r\nEl proceso timbro pero es necesario verificar los archivos.\r\nXml original: {0}\r\nXml Modificado: {1}",
                                lOriginal.ToString(), _respuesta[4]);
                _utility.GuardarLog(string.Format("{0}--{1}{2}", ex.Message, ex.StackTrace, MSG2), ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00064.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.INSERTANDO_COMPLEMENTOS, true, true);
            }
            return lResultado;
        }

        /// <summary>
        /// Copies the whole opening &lt;cfdi:Comprobante ...&gt; tag, up to its first '&gt;', from
        /// _xmlData and puts it in place of the same tag in _respuesta[4], so the stamped XML
        /// carries the local attributes. If either text lacks the tag, IndexOf returns -1 and the
        /// next IndexOf with start -1 throws. The catch then logs both texts and returns false,
        /// which the caller turns into "-1000" in slot 12.
        /// </summary>
        private bool CambiarCabecera()
        {
            bool lResultado = false;
            int lIndexIni = 0;
            int lIndexFin = 0;
            int lIndexInicialCampos = 0;
            int lIndexFinalCampos = 0;

            StringBuilder lOriginal = new StringBuilder(_respuesta[4]);
            try
            {
                //Encuentra la apertura del cfdi:Comprobante para cambiarlo
                lIndexIni = _xmlData.ToString().IndexOf("<cfdi:Comprobante");
                //Encuentra el cierre del tag para que detecte bien la longitud a corta del original
                lIndexFin = _xmlData.ToString().IndexOf('>', lIndexIni) + 1;

                //Encuentra la apertura del cfdi:Comprobante para cambiarlo de la respuesta del PAC
                lIndexInicialCampos = _respuesta[4].ToString().IndexOf("<cfdi:Comprobante");
                //Encuentra el cierre del tag para que detecte bien la longitud a corta del original
                lIndexFinalCampos = _respuesta[4].ToString().IndexOf('>', lIndexInicialCampos) + 1;
                string lCabeceraPac = _respuesta[4].Substring(lIndexInicialCampos, lIndexFinalCampos - lIndexInicialCampos);
                string lCabeceraLocal = _xmlData.ToString().Substring(lIndexIni, lIndexFin - lIndexIni);
                // Replace swaps every occurrence of the PAC's tag text, not only the first.
                _respuesta[4] = _respuesta[4].Replace(lCabeceraPac, lCabeceraLocal);
                lResultado = true;
            }
            catch (Exception ex)
            {
                string MSG2 = string.Format("\r\nEl proceso timbro pero es necesario verificar los archivos.\r\nXml original: {0}\r\nXml Modificado: {1}",
                                lOriginal.ToString(), _respuesta[4]);
                _utility.GuardarLog(string.Format("{0}--{1}.{2}", ex.Message, ex.StackTrace, MSG2), ConsoleUtilityLibrary.UtilityClass.ERRORES.Err00066.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.REEMPLAZANDO_CABECERA_XML, true, true);
            }
            return lResultado;
        }

    }
}
