/*
 * Runs one DERIP retention stamping job from command-line arguments. The constructor maps fixed
 * argument positions to paths, credentials and flags. HacerDERIP then reads the source XML, checks
 * it, seals it through OperacionesDeripClass and builds a reference, and then either calls
 * TimbrarRetencion or reuses the text HacerDerip already returned. The steps share state through
 * fields: _respuesta holds error codes at indexes 0 to 2 and stamp data at 3 to 10, _referencia
 * holds the reference, and _respuestaLocal holds the local sealing results. The process-wide
 * WebRequest.DefaultWebProxy is swapped for the run and set back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using ConsoleUtilityLibrary;
using System.Net;
using System.ServiceModel;

namespace MinoTix
{
    /// <summary>
    /// Esta clase implementará la operación completa realizada por
    /// esta aplicación.
    /// </summary>
    public class OperacionCompletaTimbrarSellarRetencionAlmelia2015Class
    {
        // Objetos de gran importancia para el control del flujo
        // de la operación completa de timbrado.
        private string _pathXml = string.Empty;
        /// <summary>
        /// Same layout as the Lanlerel variant, but with one more path at index 6, so every later
        /// argument index is shifted by one.
        /// </summary>
        private string _pathSalida = string.Empty;
        /// <summary>
        /// Built in the constructor like _pathSalida, as _path, a backslash and an argument, and
        /// passed only to CodigoBarrasClass as its second path.
        /// </summary>
        private string _pathSalidaCB = string.Empty;
        private string _pathSalidaComprobante = string.Empty;
        private string _rfc = string.Empty;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        /// <summary>
        /// Filled from _respuesta[6] right after ObtenerInformacionTimbre runs, and used only as
        /// the UUID given to FormarCBDERIP.
        /// </summary>
        private string _UUID = string.Empty;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        private string _empresa = string.Empty;
        /// <summary>
        /// Raw flag text read at two points. The constructor writes the settings log only when it
        /// equals "1", but HacerDERIP treats any value other than "0" as test mode. So "2" gets the
        /// watermark without the startup log.
        /// </summary>
        private string _datoPruebas = string.Empty;
        private string _isProxy = string.Empty;
        private string _proxyAddress = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private string _path = string.Empty;
        private string _usarLocales = string.Empty;
        private string _operacionCompleta = string.Empty;
        private bool usarLocales = false;
        /// <summary>
        /// In HacerDERIP, chooses between calling the stamping web service and taking the stamp
        /// from the text HacerDerip already produced.
        /// </summary>
        private bool operacionCompleta = false;
        /// <summary>
        /// Starts with three slots, enough for the error paths that write indexes 0 and 1.
        /// ObtenerInformacionTimbre writes up to index 10, so before it runs the field is replaced,
        /// either by the array TimbrarRetencion returns or by the 11-slot array made in HacerDERIP.
        /// </summary>
        private string[] _respuesta = new string[] { "false", string.Empty, string.Empty };
        /// <summary>
        /// Stays null until FormarReferencia runs, so an error path reached before that passes null
        /// to GuardarSalida.
        /// </summary>
        private StringBuilder _referencia = null;
        /// <summary>
        /// Holds the watermark comment appended to the stamped XML in test mode; outside test mode
        /// it stays empty, and appending it changes nothing.
        /// </summary>
        private StringBuilder _sbDatoPac = new StringBuilder();
        /// <summary>
        /// Ten empty defaults, replaced by OperacionesDeripClass.ResultadosDerip only after
        /// HacerDerip succeeds, so earlier error paths write these empty values.
        /// </summary>
        private string[] _respuestaLocal = new string[] { string.Empty, string.Empty, string.Empty, 
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        /// <summary>
        /// When null, HacerDERIP leaves WebRequest.DefaultWebProxy untouched.
        /// </summary>
        private WebProxy _proxy = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Parámetros del consumo de la aplicación</param>
        public OperacionCompletaTimbrarSellarRetencionAlmelia2015Class(string[] args, string path, WebProxy proxy)
        {
            // Argument 0 is never read here; indexes 1 to 18 are all read, so an array shorter
            // than 19 throws IndexOutOfRangeException from this constructor.
            this._path = path;
            this._cuentaPac = args[1];
            this._passCuentaPac = args[2];
            this._pathXml = args[3];
            // Output paths are joined to _path with a backslash: _path "C:\app" and args[4]
            // "res.xml" give "C:\app\res.xml". The source path in args[3] is used as given.
            this._pathSalida = string.Format("{0}\\{1}", this._path, args[4]);
            this._pathSalidaCB = string.Format("{0}\\{1}", this._path, args[5]);
            // The comprobante path is used only when GuardarXmlResultado is called with true, and
            // this class always passes false.
            this._pathSalidaComprobante = string.Format("{0}\\{1}", this._path, args[6]);
            this._rfc = args[7];
            this._cer = args[8];
            this._key = args[9];
            this._passKey = args[10];
            this._empresa = args[11];
            this._datoPruebas = args[12];
            this._isProxy = args[13];
            this._proxyAddress = args[14];
            this._usuarioProxy = args[15];
            this._passwordProxy = args[16];
            this._usarLocales = args[17];
            this._operacionCompleta = args[18];
            this._proxy = proxy;
            // Only the exact text "0" turns either flag off; an empty string or any other value
            // turns it on.
            this.usarLocales = this._usarLocales == "0" ? false : true;
            this.operacionCompleta = this._operacionCompleta == "0" ? false : true;
            // The settings go to the log only for the exact value "1". Each password is logged as
            // asterisks, never as its value.
            if (this._datoPruebas == "1")
            {
                UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);
                objUtilityClass.GuardarLog(this._path, "Startup: ", 0, false, true);
                objUtilityClass.GuardarLog(this._pathXml, "Path origen: ", 0, false, true);
                objUtilityClass.GuardarLog(this._pathSalida, "Path Salida: ", 0, false, true);
                objUtilityClass.GuardarLog(this._pathSalidaCB, "Path CB: ", 0, false, true);
                objUtilityClass.GuardarLog(this._rfc, "RFC: ", 0, false, true);
                objUtilityClass.GuardarLog(this._cuentaPac, "Cta PAC: ", 0, false, true);
                objUtilityClass.GuardarLog("********", "Pass PAC: ", 0, false, true);
                objUtilityClass.GuardarLog(this._cer, "CER: ", 0, false, true);
                objUtilityClass.GuardarLog(this._key, "KEY: ", 0, false, true);
                objUtilityClass.GuardarLog("********", "Pass KEY: ", 0, false, true);
                objUtilityClass.GuardarLog(this._isProxy, "Es proxy: ", 0, false, true);
                objUtilityClass.GuardarLog(this._usuarioProxy, "Usuario del proxy: ", 0, false, true);
                objUtilityClass.GuardarLog("********", "Password del usuario proxy: ", 0, false, true);
                objUtilityClass.GuardarLog(this._datoPruebas, "Pruebas: ", 0, false, true);
                objUtilityClass.GuardarLog(this._proxyAddress, "Dirección proxy: ", 0, false, true);
                objUtilityClass.GuardarLog(this._usarLocales, "Usar datos locales: ", 0, false, true);
                objUtilityClass.GuardarLog(this._operacionCompleta, "Operacion completa: ", 0, false, true);
            }
        }

        /// <summary>
        /// Hace el timbrado y sellado del documento retención
        /// </summary>
        public void HacerDERIP()
        {
            // DefaultWebProxy affects every WebRequest in the process, so the previous value is
            // kept here and assigned back after the try and catch finish.
            IWebProxy proxyAnterior = WebRequest.DefaultWebProxy;
            if (this._proxy != null)
                WebRequest.DefaultWebProxy = this._proxy;

            //Creamos el log
            UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);

            // Each step gates the next. A schema failure ends the method with no output file
            // written here. A failed HacerDerip writes Error into _respuesta[1]. A failed
            // FormarReferencia has already written its own output. Any exception, including a
            // non-numeric error code given to Convert.ToInt32, is logged and written by the catch.
            try
            {
                //Obtenemos el XML de la aplicación Alrizo
                StringBuilder sbData = new StringBuilder(File.ReadAllText(this._pathXml, Encoding.UTF8));

                // Creamos el objeto de la clase de los métodos para operar con el DERIP
                OperacionesDeripClass objOperacionesDeripClass = new OperacionesDeripClass(
                    this._path + "\\", this._pathSalida, this._cer, this._key, this._passKey, this._empresa);

                //Creamos el objeto para la validacion de los datos del XML
                ValidarXmlClass objValidarXmlClass = new ValidarXmlClass(this._pathSalida, this._path);

                //buscando caracteres incorrectos (caracteres raros) en el XML original
                if (objValidarXmlClass.BuscarDatosIncorrectos(this._pathXml))
                {
                    //limpiando la data del XML a timbrar y sellar
                    sbData = new StringBuilder(File.ReadAllText(this._pathXml, Encoding.UTF8));
                }

                //Validación del schema
                if (objOperacionesDeripClass.ValidarSchema(this._pathXml, sbData, this.usarLocales))
                {
                    //Realiza toda la operación básica para realizar el timbrado del DERIP
                    if (objOperacionesDeripClass.HacerDerip(sbData, this._pathXml, this.usarLocales))
                    {
                        //volviendo a poner el sb de trabajo en su mano
                        sbData = objOperacionesDeripClass.DatosXmlNuevos;

                        //Obteniendo los datos locales de las operaciones realizadas
                        this._respuestaLocal = objOperacionesDeripClass.ResultadosDerip;

                        //obteniendo la referencia del DERIP
                        bool esPruebas = this._datoPruebas == "0" ? false : true;
                        // Runs before either branch because _referencia is sent to the web service
                        // and to GuardarSalida. On false, FormarReferencia has already logged and
                        // written the error output, so nothing more happens here.
                        if (this.FormarReferencia(sbData))
                        {
                            // With the flag off, the sbData returned by HacerDerip must already
                            // hold a tfd:TimbreFiscalDigital element, because the else branch
                            // takes the stamp from it without calling the service.
                            if (this.operacionCompleta)
                            {
                                // Instanciando el WS
                                EvdaTra.TimbradoDERIP2015Class objTimbradoDERIP2015Class = new EvdaTra.TimbradoDERIP2015Class(
                                    this._pathSalida, this._cuentaPac, this._passCuentaPac);

                                this._respuesta = null;

                                // Realizando el timbrado, XML confirmado y sellado
                                this._respuesta = objTimbradoDERIP2015Class.TimbrarRetencion(sbData, this._referencia.ToString());

                                // The watermark is built before the response is checked but used
                                // only on the success path. It is appended after the root element
                                // as an XML comment, which XmlDocument.LoadXml accepts.
                                if (esPruebas)
                                {
                                    //marca de agua
                                    this._sbDatoPac.AppendLine("\r\n<!--");
                                    this._sbDatoPac.AppendLine("DERIP de prueba sin valor fiscal");
                                    this._sbDatoPac.AppendLine("Timbrado por Facturar en linea");
                                    this._sbDatoPac.AppendLine("-->");
                                }

                                // A null response means the call failed and has already written
                                // its log and output file.
                                if (this._respuesta != null)
                                {
                                    // Obteniendo respuesta
                                    if (string.IsNullOrEmpty(this._respuesta[0]) & string.IsNullOrEmpty(this._respuesta[1]) & string.IsNullOrEmpty(this._respuesta[2]))
                                    {
                                        //cadena de respuesta con la marca de pruebas
                                        this._respuesta[3] = this._respuesta[3].Insert(this._respuesta[3].Length, this._sbDatoPac.ToString());

                                        // Guardar XML
                                        if (this.GuardarXmlResultado(this._respuesta[3], false))
                                        {
                                            // Conseguir UUID y guardarlos en el archivo de salida
                                            this.ObtenerInformacionTimbre(new StringBuilder(this._respuesta[3]));
                                            // Index 6 is the UUID because ObtenerInformacionTimbre
                                            // has just rewritten slots 0 to 10 from the saved
                                            // text.
                                            this._UUID = this._respuesta[6];

                                            //formación del código de barras
                                            CodigoBarrasClass objCodigoBarrasClass = new CodigoBarrasClass(this._pathSalida, this._pathSalidaCB);
                                            // The barcode is built from sbData, the sealed text
                                            // sent to the service, plus the UUID. If FormarCBDERIP
                                            // returns false, this branch writes no output file.
                                            if (objCodigoBarrasClass.FormarCBDERIP(sbData, this._UUID))
                                                // Guardar archivo de salida
                                                objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, this._referencia);
                                        }
                                    }
                                    else
                                    {
                                        //guardando error local si el servicio respondió false
                                        if (!string.IsNullOrEmpty(this._respuesta[0]) | !string.IsNullOrEmpty(this._respuesta[1]) | !string.IsNullOrEmpty(this._respuesta[2]))
                                        {
                                            // Index 0, when set, is the log code and must parse as
                                            // an integer. Index 1 is the code only when index 0 is
                                            // empty: ["", "301", "detail"] logs "301--detail" with
                                            // code 301. If only index 2 has text, neither branch
                                            // logs, but GuardarSalida below still runs.
                                            if (!string.IsNullOrEmpty(this._respuesta[0]))
                                            {
                                                objUtilityClass.GuardarLog(this._respuesta[1] + "--" + this._respuesta[2],
                                                UtilityClass.ERRORES.ADDS_PROBLEMAS_EN_WS.ToString(), Convert.ToInt32(this._respuesta[0]), true, true);
                                            }
                                            else if (string.IsNullOrEmpty(this._respuesta[0]) & !string.IsNullOrEmpty(this._respuesta[1]))
                                            {
                                                objUtilityClass.GuardarLog(this._respuesta[1] + "--" + this._respuesta[2],
                                                UtilityClass.ERRORES.ADDS_PROBLEMAS_EN_WS.ToString(), Convert.ToInt32(this._respuesta[1]), true, true);
                                            }
                                        }
                                        else
                                            objUtilityClass.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.ADDS_PROBLEMAS_EN_WS.ToString(),
                                                Convert.ToInt32(UtilityClass.ERRORES.ADDS_PROBLEMAS_EN_WS), true, true);

                                        //Guardando salida
                                        objUtilityClass.GuardarSalida(this._respuesta, true, this._respuestaLocal, this._referencia);
                                    }
                                }
                            }
                            else
                            {
                                // Eleven slots because ObtenerInformacionTimbre writes indexes 0
                                // to 10; the three-slot default would throw at index 3.
                                this._respuesta = new string[11];
                                // Conseguir UUID y guardarlos en el archivo de salida
                                this.ObtenerInformacionTimbre(new StringBuilder(sbData.ToString()));
                                // Reads the UUID from the slot ObtenerInformacionTimbre has just
                                // filled, as the web-service branch does.
                                this._UUID = this._respuesta[6];

                                //formación del código de barras
                                CodigoBarrasClass objCodigoBarrasClass = new CodigoBarrasClass(this._pathSalida, this._pathSalidaCB);
                                // ObtenerInformacionTimbre cut down a copy, so this gets the whole document.
                                if (objCodigoBarrasClass.FormarCBDERIP(sbData, this._UUID))
                                    // Guardar archivo de salida
                                    objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, this._referencia);
                            }
                        }
                    }
                    else
                    {
                        // The seal was not made; the reason is in the log and in Error.
                        this._respuesta[1] = objOperacionesDeripClass.Error.ToString();
                        // _referencia is still null here, because FormarReferencia runs only after
                        // HacerDerip succeeds.
                        objUtilityClass.GuardarSalida(this._respuesta, true, this._respuestaLocal, this._referencia);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch does not rethrow, so execution goes on to the proxy assignment below.
                objUtilityClass.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION.ToString(),
                    Convert.ToInt32(UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION), true, true);
                // Index 1 gets the enum's numeric value as text; the exception message itself goes
                // only to the log above.
                this._respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION).ToString();
                objUtilityClass.GuardarSalida(this._respuesta, true, this._respuestaLocal, this._referencia);
                objUtilityClass = null;
            }
            WebRequest.DefaultWebProxy = proxyAnterior;
        }

        /// <summary>
        /// Obtiene la informacion del timbre
        /// </summary>
        /// <param name="sbFacTimbrada"></param>
        private void ObtenerInformacionTimbre(StringBuilder sbFacTimbrada)
        {
            // Pulls six attributes out of the first tfd:TimbreFiscalDigital element by plain text
            // search and rebuilds a separate timbre node from them. It then asks
            // OperacionesDeripClass for that node's original string and overwrites _respuesta
            // slots 0 to 10. The builder passed in is cut in place, so callers hand it a copy.
            int cutUUIDStart, cutUUIDEnd, cutInicioFechaTim, cutFinFechaTim, cutInicioVersion, cutFinVersion,
                cutInicioSelloCFD, cutFinSelloCFD, cutInicioNumCertSAT, cutFinNumCertSAT, cutInicioSelloSAT, cutFinSelloSAT;

            string version = string.Empty, fechaTimbrado = string.Empty,
                selloCFD = string.Empty, noCertificadoSAT = string.Empty,
                selloSAT = string.Empty, UUID = string.Empty;

            // If the tag is missing, IndexOf gives -1 and Remove throws
            // ArgumentOutOfRangeException, which reaches the catch in HacerDERIP.
            int iIndexTimbre = sbFacTimbrada.ToString().IndexOf("<tfd:TimbreFiscalDigital");
            // Cutting first means each IndexOf below finds the attribute in the timbre element or
            // after it, not a same-named attribute earlier in the document.
            sbFacTimbrada.Remove(0, iIndexTimbre);

            // CutDatos
            cutInicioVersion = sbFacTimbrada.ToString().IndexOf("version=");      // version
            // Each offset is the attribute name's length plus one for the opening quote.
            // "version=" has 8 characters, so the value starts at +9. For version="1.0" found at
            // 0, the closing quote is at 12, and Substring(9, 12 - 9) gives "1.0".
            cutFinVersion = sbFacTimbrada.ToString().IndexOf("\"", cutInicioVersion + 9);
            // The same rule gives +6 for UUID=, +15 for FechaTimbrado=, +10 for selloCFD= and
            // selloSAT=, and +18 for noCertificadoSAT=. Values must sit in double quotes right
            // after the equals sign.
            cutUUIDStart = sbFacTimbrada.ToString().IndexOf("UUID=");           // cutUUIDStart
            cutUUIDEnd = sbFacTimbrada.ToString().IndexOf("\"", cutUUIDStart + 6);
            cutInicioFechaTim = sbFacTimbrada.ToString().IndexOf("FechaTimbrado=");  // cutInicioFechaTim
            cutFinFechaTim = sbFacTimbrada.ToString().IndexOf("\"", cutInicioFechaTim + 15);
            cutInicioSelloCFD = sbFacTimbrada.ToString().IndexOf("selloCFD=");      // selloCFD
            cutFinSelloCFD = sbFacTimbrada.ToString().IndexOf("\"", cutInicioSelloCFD + 10);
            cutInicioSelloSAT = sbFacTimbrada.ToString().IndexOf("selloSAT=");      // selloSAT
            cutFinSelloSAT = sbFacTimbrada.ToString().IndexOf("\"", cutInicioSelloSAT + 10);

            cutInicioNumCertSAT = sbFacTimbrada.ToString().IndexOf("noCertificadoSAT="); // noCertificadoSAT
            cutFinNumCertSAT = sbFacTimbrada.ToString().IndexOf("\"", cutInicioNumCertSAT + 18);

            // Datos comprobante
            version = sbFacTimbrada.ToString().Substring(cutInicioVersion + 9, cutFinVersion - (cutInicioVersion + 9));
            fechaTimbrado = sbFacTimbrada.ToString().Substring(cutInicioFechaTim + 15, cutFinFechaTim - (cutInicioFechaTim + 15));
            selloCFD = sbFacTimbrada.ToString().Substring(cutInicioSelloCFD + 10, cutFinSelloCFD - (cutInicioSelloCFD + 10));
            noCertificadoSAT = sbFacTimbrada.ToString().Substring(cutInicioNumCertSAT + 18, cutFinNumCertSAT - (cutInicioNumCertSAT + 18));
            selloSAT = sbFacTimbrada.ToString().Substring(cutInicioSelloSAT + 10, cutFinSelloSAT - (cutInicioSelloSAT + 10));
            UUID = sbFacTimbrada.ToString().Substring(cutUUIDStart + 6, cutUUIDEnd - (cutUUIDStart + 6));

            // Ruta temporal del timbre
            string tempPath = this._pathSalida.Insert(this._pathSalida.Length - 4, "_TMP");

            // Formar el nodo del timbre para calcular la cadena
            StringBuilder sbTimbre = new StringBuilder();

            // The temporary node carries only the six extracted attributes plus the namespace and
            // schema declarations. Its file name is _pathSalida with "_TMP" put before the last
            // four characters: "C:\app\res.xml" becomes "C:\app\res_TMP.xml".
            sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
            sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
            sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
            sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\"");

            // Values go back between quotes exactly as cut from the source text, so any entity
            // text in them, such as &amp;, stays as it was.
            sbTimbre.AppendLine("version=\"" + version + "\"");
            sbTimbre.AppendLine("UUID=\"" + UUID + "\"");
            sbTimbre.AppendLine("FechaTimbrado=\"" + fechaTimbrado + "\"");
            sbTimbre.AppendLine("selloCFD=\"" + selloCFD + "\"");
            sbTimbre.AppendLine("noCertificadoSAT=\"" + noCertificadoSAT + "\"");
            sbTimbre.AppendLine("selloSAT=\"" + selloSAT + "\"");
            sbTimbre.AppendLine("/>");

            // Guardar nodo en ruta temporal
            System.IO.File.WriteAllText(tempPath, sbTimbre.ToString());

            // Calcular la cadena original del timbre and delete temp file
            OperacionesDeripClass objOperacionesDeripClass = new OperacionesDeripClass(this._path, this._pathSalida,
                this._cer, this._key, this._passKey, this._empresa);
            // The file path and the same text are both passed. The temporary file is deleted right
            // after, so it exists only for this call.
            string cadenaTimbre = objOperacionesDeripClass.CadenaOriginalTimbre(tempPath, sbTimbre);
            System.IO.File.Delete(tempPath);

            // Saving data
            this._respuesta[0] = string.Empty;
            // Emptying indexes 0 to 2 puts the array in the all-empty form that HacerDERIP treats
            // as success.
            this._respuesta[1] = string.Empty;
            this._respuesta[2] = string.Empty;
            // This is the cut text from the timbre tag to the end, not the whole document. On the
            // web-service path it replaces the full XML stored in index 3 before GuardarSalida
            // receives the array.
            this._respuesta[3] = sbFacTimbrada.ToString();
            this._respuesta[4] = cadenaTimbre;

            // Indexes 5 to 10 hold, in order, version, UUID, stamp date, CFD seal, SAT certificate
            // number and SAT seal; HacerDERIP reads the UUID from 6.
            this._respuesta[5] = version;
            this._respuesta[6] = UUID;
            this._respuesta[7] = fechaTimbrado;
            this._respuesta[8] = selloCFD;
            this._respuesta[9] = noCertificadoSAT;
            this._respuesta[10] = selloSAT;
        }

        /// <summary>
        /// Guardando el archivo
        /// </summary>
        /// <param name="pDatosXml"></param>
        /// <returns></returns>
        private bool GuardarXmlResultado(string pDatosXml, bool isComprobante)
        {
            // Returns true only once the text has parsed and been saved. On any exception it logs
            // the message and stack trace, puts the disk-error code in _respuesta[0] and the
            // message in [1], and returns false.
            bool valorRetorno = false;
            //Guardando el log
            UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);

            try
            {
                // Guardado del xml timbrado
                XmlDocument xdDatos = new XmlDocument();
                // Parsing through XmlDocument makes malformed text raise XmlException, which the
                // first catch handles.
                xdDatos.LoadXml(pDatosXml);
                // Save replaces any file already at the chosen path.
                if (isComprobante)
                    xdDatos.Save(this._pathSalidaComprobante);
                else
                    xdDatos.Save(this._pathSalida);
                valorRetorno = true;
            }
            catch (XmlException exX)
            {
                // Guardando log de error
                objUtilityClass.GuardarLog(string.Format("{0}--{1}", exX.Message, exX.StackTrace),
                    UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO.ToString(),
                    Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO), true, true);
                //sobreescribiendo el código de error
                this._respuesta[0] = Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO).ToString();
                //Guardando el mensaje de error
                this._respuesta[1] = exX.Message;
            }
            catch (Exception ex)
            {
                // Guardando log de error
                objUtilityClass.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace),
                    UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO.ToString(),
                    Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO), true, true);
                //sobreescribiendo el código de error
                this._respuesta[0] = Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO).ToString();
                //Guardando el mensaje de error
                this._respuesta[1] = ex.Message;
            }

            return valorRetorno;
        }

        /// <summary>
        /// Forma la referencia DERIP
        /// </summary>
        /// <param name="pXmlData"></param>
        /// <returns></returns>
        private bool FormarReferencia(StringBuilder pXmlData)
        {
            // Builds _referencia from the RFC, a folder name and the FOLIOINT value, each
            // upper-cased and joined by underscores, as in "ABC_CLI01_A12". If any step throws,
            // the catch logs the error, writes the output file and the method returns false.
            bool isOperacionOk = false;

            // Guardando el log
            UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);

            try
            {
                // The client part is the third segment from the end of _pathSalida. For
                // "C:\app\CLI01\salida\res.xml" the five segments give index 5 - 3 = 2, which is
                // "CLI01". With fewer than three segments the index is negative, and the exception
                // goes to the catch.
                string[] splitPath = this._pathSalida.Split('\\');
                //<rfcemisor>+”_”+<rifcliente>+”_”+<foliointo> <xml>
                string datosXml = pXmlData.ToString();

                // A fresh builder on each call, so a second run never appends to an older
                // reference.
                this._referencia = new StringBuilder();
                this._referencia.Append(this._rfc.ToUpper());
                this._referencia.Append("_");
                //obteniendo el rif del cliente, cambio en el consumo de la aplicación y añadido el sbAuxiliar.
                //consumiendo el entero del RIF
                this._referencia.Append(splitPath[splitPath.Length - 3].ToUpper() + "_");
                // Searching an upper-cased copy lets any casing of the attribute name match; the
                // index found is then used on the original text.
                int iIndexFolioInt = datosXml.ToUpper().IndexOf("FOLIOINT=\"");
                // When the attribute is absent, or sits at position 0, no folio is appended and
                // the reference ends with its underscore, as in "ABC_CLI01_".
                if (iIndexFolioInt > 0)
                {
                    // FOLIOINT=" is 10 characters, so the value starts at +10: folioInt="a12" ends
                    // the reference with "A12".
                    int iIndexFolioIntEnd = datosXml.IndexOf("\"", iIndexFolioInt + 10);
                    this._referencia.Append(datosXml.Substring(iIndexFolioInt + 10, iIndexFolioIntEnd - (iIndexFolioInt + 10)).ToUpper());
                }
                isOperacionOk = true;
            }
            catch (Exception ex)
            {
                // Guardando log de error
                objUtilityClass.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace),
                    UtilityClass.ERRORES.ADDS_ERROR_DERIP_REFERENCIA.ToString(),
                    Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_DERIP_REFERENCIA), true, true);
                //sobreescribiendo el código de error
                this._respuesta[0] = Convert.ToInt32(UtilityClass.ERRORES.ADDS_ERROR_DERIP_REFERENCIA).ToString();
                //Guardando el mensaje de error
                this._respuesta[1] = ex.Message;
                //Guardando archivo de salida
                objUtilityClass.GuardarSalida(this._respuesta, true, this._respuestaLocal, this._referencia);
            }
            return isOperacionOk;
        }
    }
}
