/*
 * Runs one DERIP retention stamping job through TimbradoLanlerelClass. The constructor maps
 * argument positions 1 to 16 to paths, credentials and flags. HacerDERIP reads the source XML,
 * checks and seals it through OperacionesDeripClass, and sends it to TimbrarDRIP with the test
 * flag. It then saves the returned XML, extracts the stamp data and builds the barcode. Steps
 * share state through _respuesta, whose indexes 0 to 2 carry errors and 3 to 10 stamp data, and
 * through _respuestaLocal. No reference is built; each output file gets an empty StringBuilder in
 * its place.
 */
using System;
using System.Collections.Generic;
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
    public class OperacionCompletaTimbrarSellarRetencionLanlerelClass
    {
        // Objetos de gran importancia para el control del flujo
        // de la operación completa de timbrado.
        private string _pathXml = string.Empty;
        private string _pathSalida = string.Empty;
        /// <summary>
        /// Built as _path, a backslash and args[5], and passed only to CodigoBarrasClass as its
        /// second path.
        /// </summary>
        private string _pathSalidaCB = string.Empty;
        private string _rfc = string.Empty;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        /// <summary>
        /// Set from _respuesta[6] after ObtenerInformacionTimbre runs, and used only for
        /// FormarCBDERIP.
        /// </summary>
        private string _UUID = string.Empty;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        private string _empresa = string.Empty;
        /// <summary>
        /// Raw flag text: the constructor logs settings only for "1", while esPruebas is true for
        /// any value other than "0", so "2" enables test stamping without the startup log.
        /// </summary>
        private string _datoPruebas = string.Empty;
        private string _isProxy = string.Empty;
        private string _proxyAddress = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private string _path = string.Empty;
        private string _usarLocales = string.Empty;
        /// <summary>
        /// Sent to TimbrarDRIP and also decides whether the watermark comment is appended to the
        /// returned XML.
        /// </summary>
        private bool esPruebas = false;
        private bool usarLocales = false;
        /// <summary>
        /// Three slots cover the early error paths. It is replaced by TimbrarDRIP's array before
        /// ObtenerInformacionTimbre writes indexes up to 10 into it.
        /// </summary>
        private string[] _respuesta = new string[] { "false", string.Empty, string.Empty };
        /// <summary>
        /// Watermark text added only in test mode; when empty, appending it leaves the response
        /// unchanged.
        /// </summary>
        private StringBuilder _sbDatoPac = new StringBuilder();
        /// <summary>
        /// Ten empty defaults, replaced by ResultadosDerip only after HacerDerip succeeds.
        /// </summary>
        private string[] _respuestaLocal = new string[] { string.Empty, string.Empty, string.Empty, string.Empty,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        /// <summary>
        /// When non-null, it becomes WebRequest.DefaultWebProxy for the run and is also handed to
        /// TimbradoLanlerelClass.
        /// </summary>
        private WebProxy _proxy = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Parámetros del consumo de la aplicación</param>
        public OperacionCompletaTimbrarSellarRetencionLanlerelClass(string[] args, string path, WebProxy proxy)
        {
            // Argument 0 is never read; indexes 1 to 16 are, so an array shorter than 17 throws
            // IndexOutOfRangeException here.
            this._path = path;
            this._cuentaPac = args[1];
            this._passCuentaPac = args[2];
            this._pathXml = args[3];
            // Output paths are joined to _path with a backslash: "C:\app" and "res.xml" give
            // "C:\app\res.xml". The source XML path in args[3] is used as given.
            this._pathSalida = string.Format("{0}\\{1}", this._path, args[4]);
            this._pathSalidaCB = string.Format("{0}\\{1}", this._path, args[5]);
            this._rfc = args[6];
            this._cer = args[7];
            this._key = args[8];
            this._passKey = args[9];
            this._empresa = args[10];
            this._datoPruebas = args[11];
            this._isProxy = args[12];
            this._proxyAddress = args[13];
            this._usuarioProxy = args[14];
            this._passwordProxy = args[15];
            this._usarLocales = args[16];
            this._proxy = proxy;
            // Only the exact text "0" turns these flags off; an empty string or any other value
            // turns them on.
            this.esPruebas = this._datoPruebas == "0" ? false : true;
            this.usarLocales = this._usarLocales == "0" ? false : true;
            // The settings log is written only for "1", and each password appears as asterisks,
            // never as its value.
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
            }
        }

        /// <summary>
        /// Hace el timbrado y sellado del documento retención
        /// </summary>
        public void HacerDERIP()
        {
            // The default proxy is shared by the whole process, so the old value is kept and
            // assigned back after the try and catch.
            IWebProxy proxyAnterior = WebRequest.DefaultWebProxy;
            if (this._proxy != null)
                WebRequest.DefaultWebProxy = this._proxy;

            //Creamos el log
            UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);

            // A schema failure ends the method with no output file written here. A failed
            // HacerDerip records Error. Any exception, including a non-numeric code given to
            // Convert.ToInt32, is logged and written by the catch.
            try
            {
                //Obtenemos el XML de la aplicación Alrizo
                StringBuilder sbData = new StringBuilder(File.ReadAllText(this._pathXml));

                // Creamos el objeto de la clase de los métodos para operar con el DERIP
                OperacionesDeripClass objOperacionesDeripClass = new OperacionesDeripClass(
                    this._path + "\\", this._pathSalida, this._cer, this._key, this._passKey, this._empresa);

                //Creamos el objeto para la validacion de los datos del XML
                ValidarXmlClass objValidarXmlClass = new ValidarXmlClass(this._pathSalida, this._path);

                //buscando caracteres incorrectos (caracteres raros) en el XML original
                if (objValidarXmlClass.BuscarDatosIncorrectos(this._pathXml))
                {
                    //limpiando la data del XML a timbrar y sellar
                    sbData = null;
                    // Reads the file again after BuscarDatosIncorrectos reports a match, so the
                    // working text matches the file as it now stands. No encoding is named, so
                    // File.ReadAllText detects a byte order mark and otherwise reads UTF-8.
                    sbData = new StringBuilder(File.ReadAllText(this._pathXml));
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

                        // Instanciando el WS
                        DaldeLor.TimbradoLanlerelClass objTimbradoLanlerelClass = new DaldeLor.TimbradoLanlerelClass(
                            this._cuentaPac, this._passCuentaPac, this._proxy);

                        this._respuesta = null;

                        // Realizando el timbrado, XML confirmado y sellado
                        this._respuesta = objTimbradoLanlerelClass.TimbrarDRIP(sbData, this.esPruebas);

                        // Built before the response is checked but used only on the success path.
                        // It is appended after the root element as an XML comment, which LoadXml
                        // still accepts.
                        if (esPruebas)
                        {
                            //marca de agua
                            this._sbDatoPac.AppendLine("\r\n<!--");
                            this._sbDatoPac.AppendLine("DERIP de prueba sin valor fiscal");
                            this._sbDatoPac.AppendLine("Timbrado por Lanlerel");
                            this._sbDatoPac.AppendLine("-->");
                        }

                        // When TimbrarDRIP returns null, no branch below runs and this method
                        // writes no output file.
                        if (this._respuesta != null)
                        {
                            // Obteniendo respuesta
                            if (string.IsNullOrEmpty(this._respuesta[0]) & string.IsNullOrEmpty(this._respuesta[1]) & string.IsNullOrEmpty(this._respuesta[2]))
                            {
                                //cadena de respuesta con la marca de pruebas
                                this._respuesta[3] = this._respuesta[3].Insert(this._respuesta[3].Length, this._sbDatoPac.ToString());

                                // Guardar XML
                                if (this.GuardarXmlResultado(this._respuesta[3]))
                                {
                                    // Conseguir UUID y guardarlos en el archivo de salida
                                    this.ObtenerInformacionTimbre(new StringBuilder(this._respuesta[3]));
                                    // Slot 6 holds the UUID because ObtenerInformacionTimbre has
                                    // just rewritten indexes 0 to 10.
                                    this._UUID = this._respuesta[6];

                                    //formación del código de barras
                                    CodigoBarrasClass objCodigoBarrasClass = new CodigoBarrasClass(this._pathSalida, this._pathSalidaCB);
                                    // The barcode is built from sbData, the sealed text sent to
                                    // the service, and the UUID; if FormarCBDERIP returns false,
                                    // no output file is written.
                                    if (objCodigoBarrasClass.FormarCBDERIP(sbData, this._UUID))
                                        // Guardar archivo de salida
                                        objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, new StringBuilder());
                                }
                                else
                                    objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, new StringBuilder());
                            }
                            else
                            {
                                //guardando error local si el servicio respondió false
                                if (!string.IsNullOrEmpty(this._respuesta[0]) | !string.IsNullOrEmpty(this._respuesta[1]) | !string.IsNullOrEmpty(this._respuesta[2]))
                                {
                                    // Index 0, when set, is the log code and must parse as an
                                    // integer. Otherwise index 1 is used: ["", "301", "detail"]
                                    // logs "301--detail" with code 301. With only index 2 set,
                                    // nothing is logged, but the output file below is still
                                    // written.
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
                                objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, new StringBuilder());
                            }
                        }
                    }
                    else
                    {
                        // The seal was not made; the reason is in the log and in Error.
                        this._respuesta[1] = objOperacionesDeripClass.Error.ToString();
                        // _respuestaLocal still holds its ten empty defaults here, because
                        // ResultadosDerip is read only on success.
                        objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, new StringBuilder());
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch does not rethrow, so execution goes on to the proxy assignment below.
                objUtilityClass.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION.ToString(),
                    Convert.ToInt32(UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION), true, true);
                // Index 1 gets the enum's numeric value as text; the exception message goes only
                // to the log.
                this._respuesta[1] = Convert.ToInt32(UtilityClass.ERRORES.ADDS_PROBLEMAS_RETENCION).ToString();
                objUtilityClass.GuardarSalida(this._respuesta, this._respuestaLocal, new StringBuilder());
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
            // Takes six attributes from the first tfd:TimbreFiscalDigital element by text search
            // and rebuilds a separate timbre node. It gets that node's original string from
            // OperacionesDeripClass and fills _respuesta slots 0 to 10. The builder passed in is
            // cut in place.
            int cutUUIDStart, cutUUIDEnd, cutInicioFechaTim, cutFinFechaTim, cutInicioVersion, cutFinVersion,
                cutInicioSelloCFD, cutFinSelloCFD, cutInicioNumCertSAT, cutFinNumCertSAT, cutInicioSelloSAT, cutFinSelloSAT;

            string version = string.Empty, fechaTimbrado = string.Empty,
                selloCFD = string.Empty, noCertificadoSAT = string.Empty,
                selloSAT = string.Empty, UUID = string.Empty;

            // If the tag is missing, IndexOf returns -1 and Remove below throws
            // ArgumentOutOfRangeException, handled by the catch in HacerDERIP.
            int iIndexTimbre = sbFacTimbrada.ToString().IndexOf("<tfd:TimbreFiscalDigital");
            // Must be read before the Remove on the next line, which cuts the same builder in
            // place.
            string xmlTimbrado = sbFacTimbrada.ToString();
            // After the cut, each IndexOf finds the attribute in the timbre element or later,
            // never a same-named one earlier in the document.
            sbFacTimbrada.Remove(0, iIndexTimbre);

            // CutDatos
            cutInicioVersion = sbFacTimbrada.ToString().IndexOf("version=");      // version
            // Offsets are the name length plus one for the opening quote. "version=" has 8
            // characters, so the value starts at +9. For version="1.0" at 0, the quote ends at 12,
            // and Substring(9, 3) gives "1.0".
            cutFinVersion = sbFacTimbrada.ToString().IndexOf("\"", cutInicioVersion + 9);
            // The same rule gives +6 for UUID=, +15 for FechaTimbrado=, +10 for both seals and +18
            // for noCertificadoSAT=. Each value must be double-quoted directly after the equals
            // sign.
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

            // Only the six extracted attributes and the namespace declarations go into this node.
            // It is written to _pathSalida with "_TMP" before the last four characters, so
            // "C:\app\res.xml" becomes "C:\app\res_TMP.xml".
            sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
            sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
            sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
            sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\"");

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
            // Gets both the temp file path and the same text; the file is deleted right after, so
            // it lives only for this call.
            string cadenaTimbre = objOperacionesDeripClass.CadenaOriginalTimbre(tempPath, sbTimbre);
            System.IO.File.Delete(tempPath);

            // Saving data
            this._respuesta[0] = string.Empty;
            // Emptying indexes 0 to 2 gives the array the all-empty form HacerDERIP reads as
            // success.
            this._respuesta[1] = string.Empty;
            this._respuesta[2] = string.Empty;
            // The whole stamped text as it was sent in, before the Remove above.
            this._respuesta[3] = xmlTimbrado;
            this._respuesta[4] = cadenaTimbre;

            // Indexes 5 to 10 hold, in order, version, UUID, stamp date, CFD seal, SAT certificate
            // number and SAT seal.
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
        private bool GuardarXmlResultado(string pDatosXml)
        {
            // Returns true only after the text parses and is saved. Any exception is logged with
            // its stack trace, and the disk-error code goes to _respuesta[0] and the message to
            // [1].
            bool valorRetorno = false;
            //Guardando el log
            UtilityClass objUtilityClass = new UtilityClass(this._pathSalida);

            try
            {
                // Guardado del xml timbrado
                XmlDocument xdDatos = new XmlDocument();
                // Malformed text, or anything after the root that is not a comment or processing
                // instruction, raises XmlException here.
                xdDatos.LoadXml(pDatosXml);
                // Save replaces any existing file at _pathSalida with the parsed document.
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

            // The caller skips extracting the stamp and building the barcode when this returns
            // false, and writes the output file with that error instead.
            return valorRetorno;
        }
    }
}
