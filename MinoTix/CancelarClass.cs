using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace MinoTix
{
    /// <summary>
    /// Cancels the invoice IDs listed in the file at args[3] through the Minovio service, in test mode
    /// when args[9] is "1" and in production otherwise, then logs the answer, writes the output and
    /// saves the acknowledgement XML.
    /// </summary>
    public class CancelarMinovioClass
    {
        /// <summary>
        /// All of these are filled from args in the constructor; _UUID, _isProxy, _proxyAddress,
        /// _usuarioProxy and _passwordProxy are only logged, and the proxy itself comes in as a
        /// separate argument.
        /// </summary>
        private string _pathUuids = string.Empty, _rfc = string.Empty, _cuentaPac = string.Empty, _passCuentaPac = string.Empty, _UUID = string.Empty,
                        _cer = string.Empty, _key = string.Empty, _passKey = string.Empty, _empresa = string.Empty, _isProxy = string.Empty,
                        _proxyAddress = string.Empty, _usuarioProxy = string.Empty, _passwordProxy = string.Empty, _datoPruebas = string.Empty;

        private string _appStart = string.Empty;

        /// <summary>
        /// Default three-slot answer, replaced or set to null by CancelarCfdi before it is read.
        /// </summary>
        private string[] _respuesta = { "false", string.Empty, string.Empty };
        private StringBuilder _referencia = new StringBuilder();
        /// <summary>
        /// Ten-slot buffer passed to GuardarSalida only when the XML save fails.
        /// </summary>
        private string[] _respuestaLocal = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

        /// <summary>
        /// Bound to the ID file path, so its log and output calls are tied to that file.
        /// </summary>
        private ConsoleUtilityLibrary.UtilityClass _utility = null;
        private System.Net.WebProxy _proxy = null;

        // constructor
        public CancelarMinovioClass(string[] args, System.Net.WebProxy proxy)
        {
            // application path
            _appStart = Application.StartupPath.ToString() + "\\";

            // args[0] is never read, and args[1] through args[13] must all be present or the
            // indexer throws IndexOutOfRangeException before any logging happens.
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathUuids = args[3];
            _rfc = args[4];
            _cer = args[5];
            _key = args[6];
            _passKey = args[7];
            _empresa = args[8];
            _datoPruebas = args[9];
            _isProxy = args[10];
            _proxyAddress = args[11];
            _usuarioProxy = args[12];
            _passwordProxy = args[13];
            _proxy = proxy;

            // objeto utilerias
            _utility = new ConsoleUtilityLibrary.UtilityClass(_pathUuids);
            
            // sólo si el dato de pruebas es diferente de 0, es decir está en pruebas, guardaremos los argumentos de configuración
            if (_datoPruebas != "0")
            {
                // guardamos la ruta donde se ejecutó el ejecutable
                _utility.GuardarLog(_appStart, "Startup: ", 0, false, true);
                // guardamos la ruta del archivo que contiene los id cfdis a cancelar
                _utility.GuardarLog(_pathUuids, "Path uiids: ", 0, false, true);
                // guardamos el rfc del emisor
                _utility.GuardarLog(_rfc, "RFC: ", 0, false, true);
                // guardamos el usuario del PAC
                _utility.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                // guardamos el password del PAC, enmascarado
                _utility.GuardarLog("********", "Pass PAC: ", 0, false, true);
                // guardamos el certificado
                _utility.GuardarLog(_cer, "CER: ", 0, false, true);
                //guardamos la llave
                _utility.GuardarLog(_key, "KEY: ", 0, false, true);
                //guardamos el password de la llave, enmascarado
                _utility.GuardarLog("********", "Pass KEY: ", 0, false, true);
                //guardamos si es proxy
                _utility.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);
                //guardamos el usuario del proxy
                _utility.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                //guardamos el proxy password, enmascarado
                _utility.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                //guardamos si se hará en ambiente de pruebas
                _utility.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                //guardamos la ruta del proxy
                _utility.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
            }
        }
        /// <summary>
        /// Does nothing when the ID file has no lines or when the PFX bytes come back null; the
        /// service is contacted only after both checks pass.
        /// </summary>
        public void CancelarCfdi()
        {
            // cargar el archivo UUIDS en una lista genérica
            List<string> vListaUuids = new List<string>();

            // cargamos archivo que a cancelar a una lista generica
            vListaUuids = _utility.ReadDataFileToList(_pathUuids, false);

            // si el archivo contiene registros
            if (vListaUuids.Count > 0)
            {
                // desechamos el arreglo de respuesta anterior
                _respuesta = null;
                

                // instanciamos operaciones flat file para acceder a certificados, key, etc, totalmente transparentes del rparaop
                OperacionesCfdsClass vOperacionesFlatFile = new OperacionesCfdsClass(_pathUuids, _cer, _key, _passKey, _empresa);

                // obtenemos la informacion del certificado utilizando el metodo de implementacion original. de rparaop
                byte[] bytesKey = vOperacionesFlatFile.ObtenerCadenaPfx2();

                // verificamos que la obtencion de la key no estuviera vacia
                if (bytesKey != null)
                {
                    // cancelar cfdi usando el WS-PAC
                    System.Console.WriteLine("Accesando al servidor web de Cancelacion del PAC");
                    
                    // si esta en ambiente de pruebas lo enviamos a pruebas
                    if (_datoPruebas == "1")
                    {
                        // objeto que se conectara al servidor de pruebas de Minovio
                        WelveZo.TimbradoMinovioTestClass vTimbradoMinovioTest = new WelveZo.TimbradoMinovioTestClass( _pathUuids,
                                                                                                                          _cuentaPac,
								                                                                                          _passCuentaPac,
                                                        _proxy);
                        // The test and production clients take the same arguments; only the class
                        // decides which server is contacted.
                        _respuesta = vTimbradoMinovioTest.CancelarMassCfdis(vListaUuids, _rfc, bytesKey, _passKey);
                    }
                    else
                    {
                        // Production path, taken for any args[9] value other than "1", including
                        // "0" and empty.
                        WelveZo.TimbradoMinovioClass vTimbradoMinovio = new WelveZo.TimbradoMinovioClass(_pathUuids, _cuentaPac, _passCuentaPac, _proxy);
                        _respuesta = vTimbradoMinovio.CancelarMassCfdis(vListaUuids, _rfc, bytesKey, _passKey);
                    }

                    // A null answer skips logging, output and the XML save entirely, so the run
                    // leaves no output for that batch.
                    if (_respuesta != null)
                    {
                        // Plain | evaluates all three checks with no short-circuit. The branches
                        // below read _respuesta[3] and _respuesta[4], so the service answer must
                        // have at least five elements or an IndexOutOfRangeException is thrown.
                        if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                        {
                            // Convert.ToInt32 throws FormatException if the code in index 0 is not
                            // numeric, and that exception is not caught here.
                            if (!string.IsNullOrEmpty(_respuesta[0]))
                                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(),  System.Convert.ToInt32(_respuesta[0]), true, true);
                            else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(),  (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR, true, true);
                        }
                        else
                        {
                            // The generic message is logged only when indexes 0 to 2 are all empty
                            // and index 3 is empty too. A non-empty index 3 with nothing in 0 to 2
                            // logs nothing here.
                            if (string.IsNullOrEmpty(_respuesta[3]))
                                _utility.GuardarLog("El WS no responde un error concreto.", ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR, true, true);
                        }

                        // The output is written before the XML is saved. Any code and message
                        // GuardarXmlResultado stores into _respuesta on failure therefore reach
                        // only its own GuardarSalida call, not this one.
                        _utility.GuardarSalida(_respuesta, new StringBuilder(), _pathUuids, true);

                        // guardamos el xml resultante
                        GuardarXmlResultado(_respuesta[4]);
                    }
                }
            }
        }
        /// <summary>
        /// metodo para guardar xml resultante del proceso de cancelacion
        /// </summary>
        /// <param name="pDatosXml"></param>
        private bool GuardarXmlResultado(string pDatosXml)
        {
            // Stays false unless Save completes; callers here ignore the returned value.
            bool vExito = false;

            // The ":2" format spec has no effect on string arguments, so month and day are not
            // zero-padded. For example, year 2024, month 3, day 15 gives "2024315". Time parts are
            // unpadded as well, so 1:05:09 gives "159". Two saves within the same second produce
            // the same file name.
            string[] _datosTimbre = { string.Format("{0}{1:2}{2:2}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString(), DateTime.Now.Day.ToString()),
                                            string.Format("{0}{1}{2}", DateTime.Now.Hour.ToString(), DateTime.Now.Minute.ToString(), DateTime.Now.Second.ToString())
                                        };

            //Guardamos el .xml, de igual manera verificando que no viniera vacio
            string _pathFileCancelados = string.Format("{0}{1}\\DOCUMENTOS_ELECTRONICOS\\CANCELADOS\\", _appStart, _empresa);

            // CreateDirectory also builds any missing parent folders, such as the company folder
            // under the startup path.
            if (!Directory.Exists(_pathFileCancelados))
                Directory.CreateDirectory(_pathFileCancelados);

            ConsoleUtilityLibrary.UtilityClass vUtility = new ConsoleUtilityLibrary.UtilityClass(_pathUuids);

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // LoadXml throws XmlException on an empty or malformed string. In the Minovio path no
                // emptiness check precedes this call, so an empty acknowledgement ends up in the
                // first catch.
                xDoc.LoadXml(pDatosXml);
                xDoc.Save(string.Format("{0}CANCELACIONES_UUIDS_{1}_{2}.xml", _pathFileCancelados,
                    _datosTimbre[0].Replace('/', ' ').Trim(), _datosTimbre[1]));
                vExito = true;
            }
            catch (XmlException Ex)
            {
                vUtility.GuardarLog(string.Format("{0}--{1}", Ex.Message, Ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD, true, true);
                // Writes into the shared _respuesta array so the failure code replaces whatever
                // the service returned in index 0.
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD).ToString();
                _respuesta[1] = Ex.Message;
                vUtility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            catch (Exception Ex)
            {
                // Same handling as the XmlException case. It covers file-system errors from Save,
                // such as a locked or inaccessible path.
                vUtility.GuardarLog(string.Format("{0}--{1}", Ex.Message, Ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD).ToString();
                _respuesta[1] = Ex.Message;
                vUtility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            finally {
                // Only clears the local reference; the object is not disposed here.
                vUtility = null;
            }

            return vExito;
        }
    }

    /// <summary>
    /// Same flow as CancelarMinovioClass but through the Almelia service; args[14] picks the 2015 client or
    /// the older one, and the XML is only saved when the answer carries one.
    /// </summary>
    public class CancelarAlmeliaClass
    {
        /// <summary>
        /// Same field layout as CancelarMinovioClass, filled from the same argument positions.
        /// </summary>
        private string _pathUuids = string.Empty, _rfc = string.Empty, _cuentaPac = string.Empty, _passCuentaPac = string.Empty, _UUID = string.Empty,
                        _cer = string.Empty, _key = string.Empty, _passKey = string.Empty, _empresa = string.Empty, _isProxy = string.Empty,
                        _proxyAddress = string.Empty, _usuarioProxy = string.Empty, _passwordProxy = string.Empty, _datoPruebas = string.Empty;

        // Variable que nos dice si es 2015 o 2011
        private bool _isAlmelia2015 = false;

        private string _appStart = string.Empty;

        /// <summary>
        /// Default three-slot answer, replaced or set to null by CancelarCfdi before it is read.
        /// </summary>
        private string[] _respuesta = { "false", string.Empty, string.Empty };
        private StringBuilder _referencia = new StringBuilder();
        /// <summary>
        /// Ten-slot buffer passed to GuardarSalida only when the XML save fails.
        /// </summary>
        private string[] _respuestaLocal = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

        /// <summary>
        /// Bound to the ID file path, so its log and output calls are tied to that file.
        /// </summary>
        private ConsoleUtilityLibrary.UtilityClass _utility = null;
        private System.Net.WebProxy _proxy = null;

        // constructor
        public CancelarAlmeliaClass(string[] args, System.Net.WebProxy proxy)
        {
            // application path
            _appStart = Application.StartupPath.ToString() + "\\";

            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathUuids = args[3];
            _rfc = args[4];
            _cer = args[5];
            _key = args[6];
            _passKey = args[7];
            _empresa = args[8];
            _datoPruebas = args[9];
            _isProxy = args[10];
            _proxyAddress = args[11];
            _usuarioProxy = args[12];
            _passwordProxy = args[13];
            _proxy = proxy;
            // Only the exact string "1" turns on the 2015 client; anything else, including "true",
            // selects the older client. This also means args must hold at least 15 elements.
            _isAlmelia2015 = args[14] == "1" ? true : false; 

            // objeto utilerias
            _utility = new ConsoleUtilityLibrary.UtilityClass(_pathUuids);

            // sólo si el dato de pruebas es diferente de 0, es decir está en pruebas, guardaremos los argumentos de configuración
            if (_datoPruebas != "0")
            {
                // guardamos la ruta donde se ejecutó el ejecutable
                _utility.GuardarLog(_appStart, "Startup: ", 0, false, true);
                // guardamos la ruta del archivo que contiene los id cfdis a cancelar
                _utility.GuardarLog(_pathUuids, "Path uiids: ", 0, false, true);
                // guardamos el rfc del emisor
                _utility.GuardarLog(_rfc, "RFC: ", 0, false, true);
                // guardamos el usuario del PAC
                _utility.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                // guardamos el password del PAC, enmascarado
                _utility.GuardarLog("********", "Pass PAC: ", 0, false, true);
                // guardamos el certificado
                _utility.GuardarLog(_cer, "CER: ", 0, false, true);
                //guardamos la llave
                _utility.GuardarLog(_key, "KEY: ", 0, false, true);
                //guardamos el password de la llave, enmascarado
                _utility.GuardarLog("********", "Pass KEY: ", 0, false, true);
                //guardamos si es proxy
                _utility.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);
                //guardamos el usuario del proxy
                _utility.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                //guardamos el proxy password, enmascarado
                _utility.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                //guardamos si se hará en ambiente de pruebas
                _utility.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                //guardamos la ruta del proxy
                _utility.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
                //guardamos si se hará en almelia2015
                _utility.GuardarLog(_isAlmelia2015.ToString(), "Es almelia 2015: ", 0, false, true);
            }
        }

        // Constructor por si lo llaman de Service
        public CancelarAlmeliaClass(string[] args, System.Net.WebProxy proxy, string appStart)
        {
            // application path
            _appStart = appStart + "\\";

            // This overload differs only in taking the base path from the caller instead of
            // Application.StartupPath, so log paths and the CANCELADOS folder follow the given
            // appStart.
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathUuids = args[3];
            _rfc = args[4];
            _cer = args[5];
            _key = args[6];
            _passKey = args[7];
            _empresa = args[8];
            _datoPruebas = args[9];
            _isProxy = args[10];
            _proxyAddress = args[11];
            _usuarioProxy = args[12];
            _passwordProxy = args[13];
            _proxy = proxy;
            _isAlmelia2015 = args[14] == "1" ? true : false; 

            // objeto utilerias
            _utility = new ConsoleUtilityLibrary.UtilityClass(_pathUuids);

            // sólo si el dato de pruebas es diferente de 0, es decir está en pruebas, guardaremos los argumentos de configuración
            if (_datoPruebas != "0")
            {
                // guardamos la ruta donde se ejecutó el ejecutable
                _utility.GuardarLog(_appStart, "Startup: ", 0, false, true);
                // guardamos la ruta del archivo que contiene los id cfdis a cancelar
                _utility.GuardarLog(_pathUuids, "Path uiids: ", 0, false, true);
                // guardamos el rfc del emisor
                _utility.GuardarLog(_rfc, "RFC: ", 0, false, true);
                // guardamos el usuario del PAC
                _utility.GuardarLog(_cuentaPac, "Cta PAC: ", 0, false, true);
                // guardamos el password del PAC, enmascarado
                _utility.GuardarLog("********", "Pass PAC: ", 0, false, true);
                // guardamos el certificado
                _utility.GuardarLog(_cer, "CER: ", 0, false, true);
                //guardamos la llave
                _utility.GuardarLog(_key, "KEY: ", 0, false, true);
                //guardamos el password de la llave, enmascarado
                _utility.GuardarLog("********", "Pass KEY: ", 0, false, true);
                //guardamos si es proxy
                _utility.GuardarLog(_isProxy.ToString(), "Es proxy: ", 0, false, true);
                //guardamos el usuario del proxy
                _utility.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ", 0, false, true);
                //guardamos el proxy password, enmascarado
                _utility.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                //guardamos si se hará en ambiente de pruebas
                _utility.GuardarLog(_datoPruebas, "Pruebas: ", 0, false, true);
                //guardamos la ruta del proxy
                _utility.GuardarLog(_proxyAddress, "Dirección proxy: ", 0, false, true);
                //guardamos si se hará en almelia2015
                _utility.GuardarLog(_isAlmelia2015.ToString(), "Es almelia 2015: ", 0, false, true);

            }
        }
        /// <summary>
        /// Same guards as the Minovio version: an empty ID list or null key bytes end the run without
        /// contacting the service or writing output.
        /// </summary>
        public void CancelarCfdi()
        {
            // cargar el archivo UUIDS en una lista genérica
            List<string> vListaUuids = new List<string>();

            // cargamos archivo que a cancelar a una lista generica
            vListaUuids = _utility.ReadDataFileToList(_pathUuids, false);

            // si el archivo contiene registros
            if (vListaUuids.Count > 0)
            {
                // desechamos el arreglo de respuesta anterior
                _respuesta = null;
                
                // obtenemos los certificados

                // instanciamos operaciones flat file para acceder a certificados, key, etc, totalmente transparentes del rparaop
                OperacionesCfdsClass vOperacionesFlatFile = new OperacionesCfdsClass(_pathUuids, _cer, _key, _passKey, _empresa, _appStart);

                // obtenemos la informacion del certificado utilizando el metodo de implementacion original. de rparaop
                byte[] bytesKey = vOperacionesFlatFile.ObtenerCadenaPfx2();

                // verificamos que la obtencion de la key no estuviera vacia
                if (bytesKey != null)
                {
                    // cancelar cfdi usando el WS-PAC
                    System.Console.WriteLine("Accesando al servidor web de Cancelacion del PAC");
                    // instanciamos objeto que se conectará al PAC para cancelar
                    // Verificamos si es la cancelación 2015
                    if (_isAlmelia2015)
                    {
                        // The 2015 client is built from _appStart rather than _pathUuids, unlike
                        // the older client, and receives false as its last argument.
                        EvdaTra.Timbrado2015Class vTimbradoAlmelia = new EvdaTra.Timbrado2015Class(_appStart, 
                                                                                                                        _cuentaPac, 
								                                                                                        _passCuentaPac, 
                                                                                                                        _proxy,
                                                                                                                        false);
                        // Mandamos a cancelar
                        _respuesta = vTimbradoAlmelia.CancelarCfdis(_rfc, vListaUuids, Convert.ToBase64String(bytesKey), _passKey);
                    }
                    else
                    {
                        TelveRex.TimbradoClass vTimbradoAlmelia = new TelveRex.TimbradoClass(_pathUuids, 
                                                                                                        _cuentaPac, 
								                                                                        _passCuentaPac, 
                                                                                                        _proxy);
                        // The PFX bytes are sent as a Base64 string here, while the Minovio clients
                        // receive the raw byte array.
                        _respuesta = vTimbradoAlmelia.CancelarCfdis(_rfc, vListaUuids, Convert.ToBase64String(bytesKey), _passKey);
                    }

                    if (_respuesta != null)
                    {
                        if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                        {
                            if (!string.IsNullOrEmpty(_respuesta[0]))
                                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(),  System.Convert.ToInt32(_respuesta[0]), true, true);
                            else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(),  (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR, true, true);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(_respuesta[3]))
                                _utility.GuardarLog("El WS no responde un error concreto.", ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_CANCELAR, true, true);
                        }

                        // Validamos que llegue el XML
                        if(!string.IsNullOrEmpty(_respuesta[4]))
                            GuardarXmlResultado(_respuesta[4]);

                        // Unlike the Minovio class, this runs after the XML save. If that save fails,
                        // the E_GUARDAR_CFD code and message it put into _respuesta[0] and [1] are
                        // included in this output.
                        _utility.GuardarSalida(_respuesta, new StringBuilder(), _pathUuids, true);
                    }
                }
            }
        }
        /// <summary>
        /// metodo para guardar xml resultante del proceso de cancelacion
        /// </summary>
        /// <param name="pDatosXml"></param>
        private bool GuardarXmlResultado(string pDatosXml)
        {
            bool vExito = false;

            string[] _datosTimbre = { string.Format("{0}{1:2}{2:2}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString(), DateTime.Now.Day.ToString()),
                                            string.Format("{0}{1}{2}", DateTime.Now.Hour.ToString(), DateTime.Now.Minute.ToString(), DateTime.Now.Second.ToString())
                                        };

            //Guardamos el .xml, de igual manera verificando que no viniera vacio
            string _pathFileCancelados = string.Format("{0}{1}\\DOCUMENTOS_ELECTRONICOS\\CANCELADOS\\", _appStart, _empresa);

            if (!Directory.Exists(_pathFileCancelados))
                Directory.CreateDirectory(_pathFileCancelados);

            ConsoleUtilityLibrary.UtilityClass vUtility = new ConsoleUtilityLibrary.UtilityClass(_pathUuids);

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(pDatosXml);
                xDoc.Save(string.Format("{0}CANCELACIONES_UUIDS_{1}_{2}.xml", _pathFileCancelados,
                    _datosTimbre[0].Replace('/', ' ').Trim(), _datosTimbre[1]));
                vExito = true;
            }
            catch (XmlException Ex)
            {
                vUtility.GuardarLog(string.Format("{0}--{1}", Ex.Message, Ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD).ToString();
                _respuesta[1] = Ex.Message;
                vUtility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            catch (Exception Ex)
            {
                vUtility.GuardarLog(string.Format("{0}--{1}", Ex.Message, Ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD.ToString(), (int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD, true, true);
                _respuesta[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.E_GUARDAR_CFD).ToString();
                _respuesta[1] = Ex.Message;
                vUtility.GuardarSalida(_respuesta, false, _respuestaLocal, _referencia);
            }
            finally {
                vUtility = null;
            }

            return vExito;
        }
    }
}
