/*
 * Calls ObtenerAcuseEnvio for _uuid and _rfcEmisor on one of two service clients and reports the
 * outcome. The constructor takes credentials, identifiers and flags from fixed positions of an
 * argument array. ObtenerAcuseEnvio picks the client, checks the returned string array, then hands
 * it to UtilityClass.GuardarSalida, with errors also going to GuardarLog. When saving is on, the
 * XML text in element 3 of a successful reply goes through GuardarXmlResultado, which writes it to
 * pathApp\nomArchivo. On a parse or write failure, that method replaces the status with an error
 * code and writes the output itself. Both methods read and rewrite the reply held in _respuesta.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Xml;
using TelveRex;
using ConsoleUtilityLibrary;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Net;

namespace MinoTix
{
    /// <summary>
    /// Clase para obtener el acuse de envio al SAT
    /// </summary>
    public class ObtenerAcuseClass
    {
        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        private string _rfcEmisor = string.Empty;
        private string _uuid = string.Empty;
        private string _nomArchivo = string.Empty;
        private string _pathSalida = string.Empty;
        /// <summary>
        /// Service reply read by position: [0] status, [1] error code, [2] message, [3] XML text.
        /// It is replaced by a new 4-element array when the service returns null or an exception
        /// occurs before any reply.
        /// </summary>
        private string[] _respuesta = null;
        /// <summary>
        /// True only when argument 6 is exactly "1"; it decides whether the XML is written to
        /// _pathSalida and is passed to every GuardarLog and GuardarSalida call in this class.
        /// </summary>
        private bool _guardarArchivo = false;
        private UtilityClass _utility = null;
        private WebProxy _proxy = null;
        private string _isProxy = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        /// <summary>
        /// Set from argument 11; when true the EvdaTra.Timbrado2015Class client is used instead of
        /// TimbradoClass.
        /// </summary>
        private bool _isAlmelia2015 = false;
        /// <summary>
        /// Reads elements 1 to 6 and 11 of parametros, so the array needs at least 12 entries or an
        /// IndexOutOfRangeException is thrown; element 0 is not read here. The proxy is stored and
        /// later passed to whichever client is built.
        /// </summary>
        public ObtenerAcuseClass(string pathApp, string[] parametros, WebProxy proxy)
        {
            _proxy = proxy;
            _pathApp = pathApp;
            _usuario = parametros[1];
            _password = parametros[2];
            _rfcEmisor = parametros[3];
            _uuid = parametros[4];
            _nomArchivo = parametros[5];
            if (parametros[6] == "1")
            {
                _guardarArchivo = true;
                // Joined with a backslash, e.g. pathApp "C:\App" and name "a.xml" give
                // "C:\App\a.xml"; when saving is off _pathSalida stays empty.
                _pathSalida = string.Format("{0}\\{1}", pathApp, _nomArchivo);
            }
            _isAlmelia2015 = (parametros[11] == "1") ? true : false;
            UtilityClass c = new UtilityClass();
        }
        /// <summary>
        /// Runs one request and passes the reply array, real or synthetic, to GuardarSalida. On a
        /// failed XML save, that output is written inside GuardarXmlResultado instead of here.
        /// </summary>
        public void ObtenerAcuseEnvio()
        {
            StringBuilder sbSal = new StringBuilder();
            UtilityClass utility = null;
            try
            {
                // The UtilityClass built with the output path is used only when saving is on; the
                // flag is still passed on every call.
                if (_guardarArchivo)
                    utility = new UtilityClass(_pathSalida);
                else
                    utility = new UtilityClass();

                if (_isAlmelia2015)
                {
                    EvdaTra.Timbrado2015Class timbrado = new EvdaTra.Timbrado2015Class(_pathApp, _usuario, _password, _proxy, false);
                    _respuesta = timbrado.ObtenerAcuseEnvio(_uuid, _rfcEmisor);
                }
                else
                {
                    TimbradoClass timbrado = new TimbradoClass(_pathApp, _usuario, _password, _proxy);
                    _respuesta = timbrado.ObtenerAcuseEnvio(_uuid, _rfcEmisor);
                }
                
                if (_respuesta != null)
                {
                    // Success means status empty or "TRUE" (any case) with no code and no message;
                    // a null [0] counts as empty.
                    if ((string.IsNullOrEmpty(_respuesta[0]) || _respuesta[0].ToUpper() == "TRUE") & string.IsNullOrEmpty(_respuesta[1]) & string.IsNullOrEmpty(_respuesta[2]))
                    {
                        // The status is blanked before output, so a "TRUE" reply is passed on with
                        // an empty element 0.
                        _respuesta[0] = string.Empty;
                        if (_guardarArchivo)
                        {
                            // Element 3 must hold the XML text; if GuardarXmlResultado returns
                            // false, nothing more is written here, because that method has already
                            // produced the error output.
                            if (GuardarXmlResultado(_respuesta[3]))
                            {
                                Console.WriteLine("Acuse guardado.");
                                utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
                            }
                        }
                        else
                        {
                            utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
                        }
                    }
                    else
                    {
                        // An empty status with a code or message is logged with the service's
                        // text, like "FALSE".
                        if (!string.IsNullOrEmpty(_respuesta[0]) && char.IsNumber(_respuesta[0], 0))
                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.Error_ObtenerAcuse.ToString(), Convert.ToInt32(_respuesta[0]), true, _guardarArchivo);
                        else if (_respuesta[0] == string.Empty || _respuesta[0].ToUpper() == "FALSE")
                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.Error_ObtenerAcuse.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ObtenerAcuse), true, _guardarArchivo);
                        else
                            utility.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.Error_ObtenerAcuse.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ObtenerAcuse), true, _guardarArchivo);

                        // In all three error cases the output follows the log and carries the
                        // reply array exactly as the service returned it.
                        utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
                    }
                }
                else
                {
                    utility.GuardarLog("El WS no respondio a la petición.", UtilityClass.ERRORES.Error_InesperadoWS.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_InesperadoWS), true, _guardarArchivo);
                    // A null reply becomes a synthetic failure: element 0 "false" and element 1
                    // the numeric Error_InesperadoWS code, with elements 2 and 3 left null.
                    _respuesta = new string[4];
                    _respuesta[0] = "false";
                    _respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.Error_InesperadoWS).ToString();
                    utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
                }
            }
            catch (Exception ex)
            {
                // If the constructor of UtilityClass itself threw, utility is still null here and this
                // line throws out of the method.
                utility.GuardarLog(ex.Message, UtilityClass.ERRORES.Error_InesperadoWS.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_InesperadoWS), true, _guardarArchivo);
                // When the reply had already arrived, its elements 2 and 3 are kept and only the
                // status and code are overwritten.
                if (_respuesta == null)
                    _respuesta = new string[4];
                _respuesta[0] = "false";
                _respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.Error_InesperadoWS).ToString();
                utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
            }
            finally
            {
                utility = null;
            }
        }
        /// <summary>
        /// Parses the XML text and saves it to _pathSalida, returning true only when both succeed.
        /// It builds its own UtilityClass in _utility and clears it on exit. On failure it rewrites
        /// _respuesta[0] and [1] with the Error_ConvertirXML code and writes the output itself, so
        /// the caller only reports the success case.
        /// </summary>
        private bool GuardarXmlResultado(string pDatosXml)
        {
            bool correcto = false;
            StringBuilder sbSal = new StringBuilder();
            if (_guardarArchivo)
                _utility = new UtilityClass(_pathSalida);
            else
                _utility = new UtilityClass();

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching any external DTD or entity that the
                // reply text refers to.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(pDatosXml);
                // The caller reaches this only with saving on, so _pathSalida holds
                // pathApp\nomArchivo; a file already there is replaced.
                xDoc.Save(_pathSalida);
                correcto = true;
            }

            catch (XmlException xEx)
            {
                // Malformed or empty XML text lands here.
                _utility.GuardarLog(xEx.Message, UtilityClass.ERRORES.Error_ConvertirXML.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ConvertirXML), true, _guardarArchivo);
                _respuesta[0] = "false";
                _respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.Error_ConvertirXML).ToString();
                _utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
            }

            catch (Exception ex)
            {
                // I/O and other failures report the same Error_ConvertirXML code as a parse error,
                // so the output does not tell the two apart.
                _utility.GuardarLog(ex.Message, UtilityClass.ERRORES.Error_ConvertirXML.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ConvertirXML), true, _guardarArchivo);
                _respuesta[0] = "false";
                _respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.Error_ConvertirXML).ToString();
                _utility.GuardarSalida(_respuesta, sbSal, _nomArchivo, _guardarArchivo);
            }
            finally
            {
                _utility = null;
            }

            return correcto;
        }
       }
}
