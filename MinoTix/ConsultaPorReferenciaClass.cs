/*
 * Looks up a stamp by issuer RFC and reference through either Timbrado2015Class or TimbradoClass,
 * chosen by the parameter at index 21, and reports the result through UtilityClass. The
 * constructor fixes the mode. When parameter 6 is "1", the retrieved XML is saved under the
 * application path and a barcode is formed from it. For the classic service,
 * OperacionCompletaTimbrarSellarClass then runs with an argument array prepared in the
 * constructor. Otherwise the stamp fields go out as key=value lines. The reply's slot layout
 * differs between the two services, so each branch reads its own indexes. GuardarXmlResultado
 * writes its own error output on failure.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ConsoleUtilityLibrary;
using TelveRex;
namespace MinoTix
{
    /// <summary>
    /// Clase para la consulta de facturas emitidas.
    /// </summary>
    public class ConsultaPorReferenciaClass
    {
        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        private string _rfcEmisor = string.Empty;
        private string _referencia = string.Empty;
        private string _nomArchivo = string.Empty;
        private string _pathSalida = string.Empty;
        private string _pathCB = string.Empty;
        /// <summary>
        /// Null until a service answers; its slot layout depends on which service was called.
        /// </summary>
        private string[] _respuesta = null;
        /// <summary>
        /// Set when parameter 6 is "1"; it selects the file-saving path and is passed to every log
        /// and output call.
        /// </summary>
        private bool _guardarArchivo = false;
        UtilityClass _utility = null;
        /// <summary>
        /// Filled only in saving mode, as the argument array for
        /// OperacionCompletaTimbrarSellarClass.
        /// </summary>
        string[] _args = new string[22];
        string[] _argsAcuse = new string[22];
        System.Net.WebProxy _proxy = null;
        private bool _isAlmelia2015 = false;

        /// <summary>
        /// Constructor de la clase ConsultaPorReferenciaClass.
        /// </summary>
        /// <param name="pathApp">Ruta de la ejecución del programa.</param>
        /// <param name="parametros">Arreglo que contiene los parámetros 
        /// recibidos en la ejecución: Usuario, Password, Rfc del Emisor, Referencia
        /// y Archivo de salida</param>
        /// <param name="proxy">En caso de estar configurado en el balanceador se envía el objeto configurado para el proxy.</param>
        public ConsultaPorReferenciaClass(string pathApp, string[] parametros, System.Net.WebProxy proxy)
        {
            // parametros[21] is read in every case, so the array needs at least 22 entries.
            _proxy = proxy;
            _pathApp = pathApp;
            _usuario = parametros[1];
            _password = parametros[2];
            _rfcEmisor = parametros[3];
            _referencia = parametros[4];
            _nomArchivo = parametros[5];
            if (parametros[6] == "1")
            {
                // Flags 8, 13 and 14 become "false" only for exactly "0"; any other value,
                // including empty, becomes "true".
                if (parametros[8] == "0") _args[8] = "false"; else _args[8] = "true";
                if (parametros[13] == "0") _args[13] = "false"; else _args[13] = "true";
                if (parametros[14] == "0") _args[14] = "false"; else _args[14] = "true";

                _guardarArchivo = true;
                // _args[3] gets this full path, while _args[4] keeps the output name as given.
                _pathSalida = pathApp + "\\" + _nomArchivo;
                // The barcode image takes the output name with its extension changed to .png, for
                // example f.xml or f.XML becomes f.png and f becomes f.png, so it never overwrites the XML.
                _pathCB = pathApp + "\\" + System.IO.Path.ChangeExtension(_nomArchivo, ".png");
                _args[0] = string.Empty; _args[1] = _usuario; _args[2] = _password; _args[3] = _pathSalida;
                _args[4] = parametros[5]; _args[5] = string.Empty; _args[6] = string.Empty; _args[7] = string.Empty;
                // Slots 0, 5, 6 and 7 stay empty; the other slots from 9 to 21, apart from 13 and
                // 14, copy the parameter at the same index.
                _args[9] = parametros[9]; _args[10] = parametros[10]; _args[11] = parametros[11]; _args[12] = parametros[12];_args[15] = parametros[15]; _args[16] = parametros[16];
                _args[17] = parametros[17]; _args[18] = parametros[18]; _args[19] = parametros[19]; _args[20] = parametros[20];
                _args[21] = parametros[21];
            }
            // Only the array reference is copied, so the renaming below also changes the caller's
            // parametros[5], and a later write to _argsAcuse[4] changes parametros[4]; _nomArchivo
            // and _args[4] already hold the original name.
            _argsAcuse = parametros;
            // Example: "out\f.txt" gives sArchivo "f.txt" and becomes "out\ACUSE_ENVIO_f.txt".
            // Replace changes every occurrence, so "f\f" becomes "ACUSE_ENVIO_f\ACUSE_ENVIO_f". A
            // backslash at index 0 keeps the whole string as the name, and an empty name makes
            // Replace throw.
            int iPosRef = _argsAcuse[5].LastIndexOf("\\");
            string sArchivo;
            if (iPosRef > 0)
                sArchivo = _argsAcuse[5].Substring(iPosRef + 1);
            else
                sArchivo = _argsAcuse[5].Substring(0);
            _argsAcuse[5] = _argsAcuse[5].Replace(sArchivo, string.Format("ACUSE_ENVIO_{0}", sArchivo));
            _isAlmelia2015 = parametros[21] == "1" ? true : false;
        }

        /// <summary>
        /// Método para obtener el resultado obtenido del WS y guardar los resultados en un txt.
        /// </summary>
        public void ConsultarTimbrePorReferencia()
        {
            // The default cursor comes back only at the end of the method, after the finally.
            Cursor.Current = Cursors.WaitCursor;
            StringBuilder sb = new StringBuilder();
            UtilityClass utility = null;
            try
            {
                // In saving mode the utility is bound to the output path.
                if (_guardarArchivo)
                    utility = new UtilityClass(_pathSalida);
                else
                    utility = new UtilityClass();
                if (_isAlmelia2015) 
                {
                    EvdaTra.Timbrado2015Class timbrado = new EvdaTra.Timbrado2015Class(_pathApp, _usuario, _password, _proxy, false);
                    _respuesta = timbrado.ConsultarTimbrePorReferencia(_rfcEmisor, _referencia);
                }
                else
                {
                    TimbradoClass timbrado = new TimbradoClass(_pathApp, _usuario, _password, _proxy);
                    _respuesta = timbrado.ConsultarTimbrePorReferencia(_rfcEmisor, _referencia);
                }
                if (_respuesta != null)
                {
                    // Success needs slot 0 to be empty or "true" in any letter case, with slots 1
                    // and 2 empty; || keeps ToUpper off a null slot 0. In the error branch, a slot
                    // 0 whose first character is a digit is used as the log code, but a value like
                    // "1x" passes that test and then makes Convert.ToInt32 throw, so the catch
                    // reports ERROR_GENERAL.
                    if ((string.IsNullOrEmpty(_respuesta[0]) || _respuesta[0].ToUpper() == "TRUE") &
                        (string.IsNullOrEmpty(_respuesta[1]) & string.IsNullOrEmpty(_respuesta[2])))
                    {//Si no hubo error en los datos recibidos.
                        
                        if (_isAlmelia2015) 
                        {
                           // Cleared so that a "true" in slot 0 is not carried into the output.
                           _respuesta[0]=string.Empty;
                            // Version and stamp date come from the document's TimbreFiscalDigital (the reply has placeholders there)
                            XmlDocument documento = new XmlDocument();
                            documento.LoadXml(_respuesta[3]);
                            // The tag search matches the prefixed name; if the reply has no such
                            // element the list yields null and the next line throws, which ends in
                            // the ERROR_GENERAL catch.
                            XmlElement timbre = (XmlElement)documento.GetElementsByTagName("tfd:TimbreFiscalDigital")[0];
                            _respuesta[5] = timbre.HasAttribute("Version") ? timbre.GetAttribute("Version") : timbre.GetAttribute("version");
                            _respuesta[7] = timbre.GetAttribute("FechaTimbrado");
                            sb.AppendFormat("versionCertificacion={0}\r\n", _respuesta[5]);
                            sb.AppendFormat("UUID={0}\r\n", _respuesta[6]);
                            sb.AppendFormat("fechaTimbrado={0}\r\n", _respuesta[7]);
                            // For the 2015 reply, sello is the document's seal (slot 8) and selloSat is in slot 10.
                            sb.AppendFormat("sello={0}\r\n", _respuesta[8]);
                            sb.AppendFormat("noCertificado={0}\r\n", _respuesta[9]);
                            sb.AppendFormat("selloSat={0}\r\n", _respuesta[10]);
                            if (_guardarArchivo)
                            {//Se debe guardar la respuesta en el archivo de salida
                                // In the 2015 layout, slot 3 is the XML and slot 6 the UUID. In
                                // saving mode success makes no output call here, and a failed save
                                // has already written its own error output.
                                if (GuardarXmlResultado(_respuesta[3], false))
                                {
                                    CodigoBarrasClass cb = new CodigoBarrasClass(_pathSalida, _pathCB);
                                    if (cb.FormarCB(new StringBuilder(_respuesta[3]), _respuesta[6]))
                                    {
                                        Console.WriteLine("Recuperado de archivo correcto finalizado.");
                                        _argsAcuse[4] = _respuesta[4];
                                    }
                                }
                            }
                            else
                            {
                                utility.GuardarSalida(_respuesta, sb, _nomArchivo, _guardarArchivo);
                             }
                        }
                        else 
                        {
                            _respuesta[0] = string.Empty;
                            // Classic layout: slots 3 to 8 are version, UUID, stamp date, seal,
                            // certificate number and SAT seal, and slot 9 is the XML.
                            sb.AppendFormat("versionCertificacion={0}\r\n", _respuesta[3]);
                            sb.AppendFormat("UUID={0}\r\n", _respuesta[4]);
                            sb.AppendFormat("fechaTimbrado={0}\r\n", _respuesta[5]);
                            sb.AppendFormat("sello={0}\r\n", _respuesta[6]);
                            sb.AppendFormat("noCertificado={0}\r\n", _respuesta[7]);
                            sb.AppendFormat("selloSat={0}\r\n", _respuesta[8]);
                            if (_guardarArchivo)
                            {//Se debe guardar la respuesta en el archivo de salida
                                if (GuardarXmlResultado(_respuesta[9], false))
                                {
                                    CodigoBarrasClass cb = new CodigoBarrasClass(_pathSalida, _pathCB);
                                    if (cb.FormarCB(new StringBuilder(_respuesta[9]), _respuesta[4]))
                                    {
                                        Console.WriteLine("Recuperado de archivo correcto finalizado.");
                                        _argsAcuse[4] = _respuesta[4];
                                        // Runs only for the classic service and only after both
                                        // the XML and the barcode were written, using the _args
                                        // built in the constructor.
                                        OperacionCompletaTimbrarSellarClass operacion = new OperacionCompletaTimbrarSellarClass(_args, _proxy);
                                        operacion.HacerCfdi();
                                    }
                                }
                            }
                            else
                            {
                                utility.GuardarSalida(_respuesta, sb, _nomArchivo, _guardarArchivo);
                              }
                    
                        }
                    }
                    else
                    {
                        // An empty slot 0 with a message in slot 1 or 2 is logged with the
                        // service's text, like "false".
                        if (!string.IsNullOrEmpty(_respuesta[0]) && char.IsNumber(_respuesta[0], 0))
                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[0]), true, _guardarArchivo);
                        else if (_respuesta[0] == string.Empty || _respuesta[0].ToUpper() == "FALSE")
                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(),(int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, _guardarArchivo);
                        else
                            utility.GuardarLog("El WS no responde un error concreto."
                                , UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), (int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, _guardarArchivo);
                        // Runs for every error reply after the log line, carrying the reply's own
                        // slots to the output.
                        utility.GuardarSalida(_respuesta, sb, _nomArchivo, _guardarArchivo);
                    }
                }
                else
                {
                    utility.GuardarLog("El WS no respondio a la petición."
                        , UtilityClass.ERRORES.ERROR_GENERAL.ToString(), (int)UtilityClass.ERRORES.ERROR_GENERAL, true, _guardarArchivo);
                    // A new ten-slot array carries the failure, with "false" in slot 0 and the
                    // ERROR_GENERAL code in slot 1.
                    _respuesta = new string[10];
                    _respuesta[0] = "false";
                    _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_GENERAL).ToString();
                    utility.GuardarSalida(_respuesta, sb, _nomArchivo, _guardarArchivo);
                }
            }
            catch (Exception ex)
            {
                utility.GuardarLog(ex.Message, UtilityClass.ERRORES.ERROR_GENERAL.ToString(), (int)UtilityClass.ERRORES.ERROR_GENERAL, true, _guardarArchivo);
                // Still null when the service call threw, unless an earlier call on this instance
                // left a reply in the field.
                if (_respuesta == null) _respuesta = new string[] { "false", string.Empty, string.Empty };
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_GENERAL).ToString();
                utility.GuardarSalida(_respuesta, sb, _nomArchivo, _guardarArchivo);
            }
            finally
            {
                utility = null;
            }
            Cursor.Current = Cursors.Default;
        }

        #region Métodos privados
        /// <summary>
        /// Método para guardar el XML recibido del WS.
        /// </summary>
        /// <param name="pDatosXml">XML recibido del WS</param>
        private bool GuardarXmlResultado(string pDatosXml, bool isComprobante)
        {
            bool isOk = false;
            StringBuilder sbErrores = new StringBuilder();
            // The field is created on each call and cleared in finally, so no utility carries over
            // between calls.
            if (_guardarArchivo)
                _utility = new UtilityClass(_pathSalida);
            else
                _utility = new UtilityClass();
            try
            {
                System.Xml.XmlDocument xmlTimbrado = new System.Xml.XmlDocument();
                xmlTimbrado.LoadXml(pDatosXml);
                // Both branches save to _pathSalida, so isComprobante does not change where the
                // file goes.
                if (isComprobante)
                    xmlTimbrado.Save(_pathSalida);
                else
                    xmlTimbrado.Save(_pathSalida);
                isOk = true;
            }
            catch (System.Xml.XmlException ex)
            {
                // On failure this method writes the error output itself with an empty builder and
                // returns false, so the caller skips the barcode step.
                _utility.GuardarLog(ex.Message, UtilityClass.ERRORES.ERROR_TRANSFORMACION.ToString(), (int)UtilityClass.ERRORES.ERROR_TRANSFORMACION, true, _guardarArchivo);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_TRANSFORMACION).ToString();
                _utility.GuardarSalida(_respuesta, sbErrores, _nomArchivo, _guardarArchivo);
            }
            catch (Exception ex)
            {
                _utility.GuardarLog(ex.Message, UtilityClass.ERRORES.ERROR_TRANSFORMACION.ToString(), (int)UtilityClass.ERRORES.ERROR_TRANSFORMACION, true, _guardarArchivo);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_TRANSFORMACION).ToString();
                _utility.GuardarSalida(_respuesta, sbErrores, _nomArchivo, _guardarArchivo);
            }
            finally
            {
                _utility = null;
            }

            return isOk;
        }
        #endregion
    }
}
