/*
 * Recovers a stamped document by UUID from the Lanlerel service through TimbradoLanlerelClass,
 * after first validating and sealing the local XML, and reports the outcome through UtilityClass.
 * ConsultarUUID sends the document type "cfdi", in any letter case, to ConsultarCFDI and every
 * other value to ConsultarDRIP. Both branches read the input XML, check and seal it locally, call
 * RecuperarXML and, on a clean reply, save the returned XML with GuardarXmlResultado, parse its
 * stamp with ObtenerInformacionTimbre and hand the sealed XML to CodigoBarrasClass. The two result
 * arrays are shared state. _respuesta holds the service reply and the helpers rewrite it in place,
 * while _respuestaLocal holds the local sealing results, and both go to GuardarSalida together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConsoleUtilityLibrary;
using System.Xml;
using System.IO;
using DaldeLor;
using System.Net;

namespace MinoTix
{
    /// <summary>
    /// Clse para hacer la consulta del CFDI utilizando PAC Lanlerel.
    /// </summary>
    public class ConsultaFolioFiscalLanlerelClass
    {
        /// <summary>
        /// Application path with a trailing backslash added by the constructor; the input and
        /// output file names from the arguments are appended to it directly.
        /// </summary>
        private string _path;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        private string _UUID = string.Empty;
        private string _pathXml = string.Empty;
        private string _pathSalida = string.Empty;
        private string _pathSalidaCB = string.Empty;
        private string _pathSalidaComprobante = string.Empty;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        private string _empresa = string.Empty;
        private string _usarLocales = string.Empty;
        private string _tipoDoc = string.Empty;
        /// <summary>
        /// True unless argument 11 is exactly "0", so an empty or any other value turns local use
        /// on; it is passed to the schema, sealing and validation steps.
        /// </summary>
        private bool usarLocales = false;
        /// <summary>
        /// Starts with three entries, which covers the error paths that write slots 0 to 2;
        /// ObtenerInformacionTimbre writes slots 0 to 10, so by then the field must hold the array
        /// returned by RecuperarXML, with at least 11 entries.
        /// </summary>
        private string[] _respuesta = new string[] { "false", "", "" };
        /// <summary>
        /// Ten empty slots sent with every output until the sealing step replaces them with
        /// ResultadosCfd or ResultadosDerip.
        /// </summary>
        private string[] _respuestaLocal = new string[] { "", "", "", "", "", "", "", "", "", "" };
        private WebProxy _proxy = null;

        /// <summary>
        /// Constructor de la clase ConsultaFolioFiscalLanlerelClass
        /// </summary>
        /// <param name="path">Ruta de la ejecución del programa.</param>
        /// <param name="args">Arreglo de parámetros usados</param>
        /// <param name="proxy">En caso de estar configurado se envía el objeto configurado para el proxy.</param>
        public ConsultaFolioFiscalLanlerelClass(string path, string[] args, System.Net.WebProxy proxy)
        {
            // The constructor reads indexes 1 to 12, so args needs at least 13 entries.
            _path = path + "\\";
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _UUID = args[3];
            // Example: with path C:\app and argument 4 in.xml the input becomes C:\app\in.xml;
            // only the XML, output and barcode paths are made absolute, while certificate and key
            // arguments stay as given.
            _pathXml = string.Format("{0}{1}", _path, args[4]);
            _pathSalida = string.Format("{0}{1}", _path, args[5]);
            _pathSalidaCB = string.Format("{0}{1}", _path, args[6]);
            _cer = args[7];
            _key = args[8];
            _passKey = args[9];
            _empresa = args[10];
            _usarLocales = args[11];
            _tipoDoc = args[12];
            _proxy = proxy;
            usarLocales = _usarLocales == "0" ? false : true;
        }

        /// <summary>
        /// Método principal para ejecutar toda la lógica de la consulta.
        /// </summary>
        public void ConsultarUUID()
        {
            // ToLower makes "CFDI" and "cfdi" equal; every other value, not only "drip", takes the
            // DRIP branch.
            if (_tipoDoc.ToLower().Equals("cfdi"))
                ConsultarCFDI();
            else
                ConsultarDRIP();
        }

        #region Métodos privados
        /// <summary>
        /// Método para consultar los datos en el WS de acuerdo a _tipoDoc = cfdi.
        /// </summary>
        private void ConsultarCFDI()
        {
            UtilityClass utility = new UtilityClass(_pathSalida);
            StringBuilder sbXmlOriginal = null;
            ValidarXmlClass validacionXml = new ValidarXmlClass(_pathSalida);
            try
            {
                #region Lectura de Archivo y validaciones iniciales
                // A read failure here or in BuscarDatosIncorrectos skips the inner try and lands
                // in the outer catch as ERROR_LEER_XML.
                sbXmlOriginal = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                if (validacionXml.BuscarDatosIncorrectos(_pathXml))
                {
                    // A true result triggers a second read, so sbXmlOriginal matches the file as
                    // it is on disk after the check rather than the first read.
                    sbXmlOriginal = null;
                    sbXmlOriginal = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                }
                #endregion

                #region Hacer Sellado y Shema del archivo
                // Inner try: a failure in validation, sealing, the service call or the handling of
                // its reply is logged as ERROR_GENERAL instead of ERROR_LEER_XML.
                try
                {
                    bool isOkValidadXml = false;

                    // When validation fails nothing further runs and this method writes no output;
                    // the same happens when HacerCFDs fails or the service returns null.
                    isOkValidadXml = validacionXml.HacerValidacionXml(sbXmlOriginal, _pathXml);

                    if (isOkValidadXml)
                    {
                        OperacionesCfdsClass cfdiClassSello = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa, _path);
                        bool isOkCFD = cfdiClassSello.HacerCFDs(sbXmlOriginal, _pathXml, usarLocales);

                        if (isOkCFD)
                        {
                            sbXmlOriginal = null;
                            // From here sbXmlOriginal is the sealed document that the barcode step
                            // uses, and _respuestaLocal carries the sealing results into every
                            // later output.
                            sbXmlOriginal = cfdiClassSello.DatosXmlNuevos;
                            _respuestaLocal = cfdiClassSello.ResultadosCfd;

                            TimbradoLanlerelClass timbrado = new TimbradoLanlerelClass(_cuentaPac, _passCuentaPac, _proxy);
                            // Cleared first so that, if RecuperarXML throws, the catch finds null
                            // and builds a fresh three-entry array.
                            _respuesta = null;
                            _respuesta = timbrado.RecuperarXML(_UUID, _tipoDoc);

                            if (_respuesta != null)
                            {
                                // Success means slots 0, 1 and 2 are all empty; the
                                // non-short-circuit & evaluates all three, so the reply needs at
                                // least three entries. Slot 3 then holds the retrieved XML.
                                if (string.IsNullOrEmpty(_respuesta[0]) &
                                    string.IsNullOrEmpty(_respuesta[1]) &
                                    string.IsNullOrEmpty(_respuesta[2]))
                                {
                                    #region Existe un registro
                                    // GuardarXmlResultado saves slot 3 to _pathSalida; on failure
                                    // it has already put its error code in slot 0 and the message
                                    // in slot 1, and the else branch writes that out.
                                    if (GuardarXmlResultado(_respuesta[3], false))
                                    {
                                        // Rewrites _respuesta slots 0 to 10 from the stamp found
                                        // in the reply.
                                        ObtenerInformacionTimbre(new StringBuilder(_respuesta[3]));
                                        CodigoBarrasClass cb = new CodigoBarrasClass(_pathSalida, _pathSalidaCB);
                                        // The barcode is built from the locally sealed XML and the
                                        // UUID given as an argument, not the one parsed from the
                                        // reply; when it fails no output is written.
                                        bool isOkCB = cb.FormarCB(sbXmlOriginal, _UUID);
                                        if (isOkCB)
                                            utility.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                    }
                                    else
                                        utility.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                    #endregion
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(_respuesta[0]) |
                                            !string.IsNullOrEmpty(_respuesta[1]) |
                                            !string.IsNullOrEmpty(_respuesta[2]))
                                    {
                                        // Slot 0 is used as the error code when present, otherwise
                                        // slot 1 is parsed as the code. Example: {"", "12", "msg"}
                                        // logs "12--msg" with code 12. A non-numeric code makes
                                        // Convert.ToInt32 throw, which the inner catch reports as
                                        // ERROR_GENERAL. When only slot 2 is set nothing is
                                        // logged, but the output is still written.
                                        if (!string.IsNullOrEmpty(_respuesta[0]))
                                        {
                                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                               UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[0]), true, true);
                                        }
                                        else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                        {
                                            utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                                UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[1]), true, true);
                                        }
                                    }
                                    else
                                        utility.GuardarLog("El WS no responde un error concreto."
                                            , UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), (int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, true);
                                    utility.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log gets the message and stack trace; the output gets only the message
                    // in slot 2, with slot 0 cleared and the ERROR_GENERAL code in slot 1.
                    utility.GuardarLog(string.Format("{0}-{1}", ex.Message, ex.StackTrace),
                        UtilityClass.ERRORES.ERROR_GENERAL.ToString(), (int)UtilityClass.ERRORES.ERROR_GENERAL, true, true);
                    // Null here means the service call itself threw, since the field was cleared
                    // just before it.
                    if (_respuesta == null) _respuesta = new string[] { "false", string.Empty, string.Empty };
                    _respuesta[0] = string.Empty; _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_GENERAL).ToString(); _respuesta[2] = ex.Message;
                    utility.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions raised before the inner try land here while _respuesta is still the
                // initial three-entry array, so slots 0 to 2 are in range.
                utility.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.ERROR_LEER_XML.ToString(), (int)UtilityClass.ERRORES.ERROR_LEER_XML, true, true);
                _respuesta[0] = string.Empty; _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_LEER_XML).ToString(); _respuesta[2] = ex.Message;
                utility.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
            }

        }
        /// <summary>
        /// Método para consultar los datos en el WS de acuerdo a _tipoDoc = drip.
        /// </summary>
        private void ConsultarDRIP()
        {
            //***********************
            // Consulta de una factura
            //***********************
            IWebProxy proxyOriginal = WebRequest.DefaultWebProxy;
            // The process-wide default proxy is swapped for the configured one while this method
            // runs and restored after the try/catch, so later requests that rely on
            // WebRequest.DefaultWebProxy get the previous value back.
            if (_proxy != null)
                WebRequest.DefaultWebProxy = _proxy;
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                StringBuilder sbXmlOriginal = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                OperacionesDeripClass deripClassSello = new OperacionesDeripClass(_path + "\\", _pathSalida, _cer, _key, _passKey, _empresa);
                // Unlike the CFDI branch, the validator also receives the application path, and
                // OperacionesDeripClass does the schema check instead of ValidarXmlClass.
                ValidarXmlClass validacion = new ValidarXmlClass(_pathSalida, _path);
                if (validacion.BuscarDatosIncorrectos(_pathXml))
                {
                    sbXmlOriginal = null;
                    sbXmlOriginal = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                }
                // If either check fails, or the service reply is null, the method writes no output
                // and only restores the proxy.
                if (deripClassSello.ValidarSchema(_pathXml, sbXmlOriginal, usarLocales))
                {
                    if (deripClassSello.HacerDerip(sbXmlOriginal, _pathXml, usarLocales))
                    {
                        sbXmlOriginal = deripClassSello.DatosXmlNuevos;
                        _respuestaLocal = deripClassSello.ResultadosDerip;
                        TimbradoLanlerelClass timbrado = new TimbradoLanlerelClass(_cuentaPac, _passCuentaPac, _proxy);
                        _respuesta = null;
                        // Same reply rules as ConsultarCFDI: empty slots 0 to 2 mean success, and
                        // slot 3 is the XML.
                        _respuesta = timbrado.RecuperarXML(_UUID, _tipoDoc);
                        if (_respuesta != null)
                        {
                            if (string.IsNullOrEmpty(_respuesta[0]) &
                                string.IsNullOrEmpty(_respuesta[1]) &
                                string.IsNullOrEmpty(_respuesta[2]))
                            {
                                #region Existe un registro
                                if (GuardarXmlResultado(_respuesta[3], false))
                                {
                                    ObtenerInformacionTimbre(new StringBuilder(_respuesta[3]));
                                    CodigoBarrasClass cb = new CodigoBarrasClass(_pathSalida, _pathSalidaCB);
                                    // FormarCBDERIP is the DRIP form of the barcode step; it also
                                    // uses the sealed XML and the UUID given as an argument.
                                    bool isOkCB = cb.FormarCBDERIP(sbXmlOriginal, _UUID);
                                    if (isOkCB)
                                        utility.GuardarSalida(_respuesta, _respuestaLocal, new StringBuilder());
                                }
                                else
                                    utility.GuardarSalida(_respuesta, _respuestaLocal, new StringBuilder());
                                #endregion
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_respuesta[0]) |
                                        !string.IsNullOrEmpty(_respuesta[1]) |
                                        !string.IsNullOrEmpty(_respuesta[2]))
                                {
                                    // Codes are picked as in ConsultarCFDI, but a non-numeric code
                                    // lands in this method's single catch and is reported as
                                    // ERROR_LEER_XML.
                                    if (!string.IsNullOrEmpty(_respuesta[0]))
                                    {
                                        utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                           UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[0]), true, true);
                                    }
                                    else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                    {
                                        utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                                            UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[1]), true, true);
                                    }
                                }
                                else
                                    utility.GuardarLog("El WS no responde un error concreto."
                                        , UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), (int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, true);
                                // Every DRIP output uses this GuardarSalida overload, the one
                                // without the boolean.
                                utility.GuardarSalida(_respuesta, _respuestaLocal, new StringBuilder());
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Every exception in this method is logged as ERROR_LEER_XML, including failures
                // in the service call and in handling its reply.
                utility.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.ERROR_LEER_XML.ToString(), (int)UtilityClass.ERRORES.ERROR_LEER_XML, true, true);
                // Only slot 1 is overwritten, so slot 0 keeps whatever the reply or
                // GuardarXmlResultado left there.
                if (_respuesta == null) _respuesta = new string[] { "false", string.Empty, string.Empty };
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_LEER_XML).ToString();
                utility.GuardarSalida(_respuesta, _respuestaLocal, new StringBuilder());
                utility = null;
            }
            #region fin conceptos
            // Reached after normal completion and after the catch, and puts back the proxy saved
            // at the start.
            WebRequest.DefaultWebProxy = proxyOriginal;
            #endregion
        }
        /// <summary>
        /// Método para obtener los datos del nodo de TimbreFiscalDigital.
        /// </summary>
        /// <param name="sbXmlTimbrado">XML del timbre fiscal</param>
        private void ObtenerInformacionTimbre(StringBuilder sbXmlTimbrado)
        {
            // Works on raw text rather than a parser, so it needs a tfd:TimbreFiscalDigital
            // element with double-quoted attributes; if the prefix is not found, posInicio is -1
            // and Remove throws.
            int posInicio = sbXmlTimbrado.ToString().IndexOf("<tfd:TimbreFiscalDigital");
            // The whole reply is kept before the cut so that slot 3 gets it unchanged.
            string xmlTimbrado = sbXmlTimbrado.ToString();
            // Dropping everything before the stamp stops later searches from matching earlier
            // attributes, such as the version= of the XML declaration.
            sbXmlTimbrado.Remove(0, posInicio);
            int iIniVersion = sbXmlTimbrado.ToString().IndexOf("version=");
            // Version 1.0 uses lower-case attribute names and 1.1 capitalised ones.
            if (iIniVersion < 0)
                iIniVersion = sbXmlTimbrado.ToString().IndexOf("Version=");
            // Each value starts at the attribute's index plus the name's length plus one for the
            // opening quote, and ends at the next quote. Example: with version= at index 40, the
            // value starts at 49, and for version="1.0" the closing quote is at 52, giving "1.0".
            int iUltVersion = sbXmlTimbrado.ToString().IndexOf("\"", iIniVersion + 9);
            int iIniUUID = sbXmlTimbrado.ToString().IndexOf("UUID=");
            int iUltUUID = sbXmlTimbrado.ToString().IndexOf("\"", iIniUUID + 6);
            int iIniFecTim = sbXmlTimbrado.ToString().IndexOf("FechaTimbrado=");
            int iUltFecTim = sbXmlTimbrado.ToString().IndexOf("\"", iIniFecTim + 15);
            int iIniRfcProv = sbXmlTimbrado.ToString().IndexOf("RfcProvCertif=");
            int iUltRfcProv = sbXmlTimbrado.ToString().IndexOf("\"", iIniRfcProv + 15);
            // Names are tried in lower-case form first, then capitalised; if both are missing the
            // index stays -1 and Substring takes a wrong slice or throws.
            int iIniSelCFD = sbXmlTimbrado.ToString().IndexOf("selloCFD=");
            if (iIniSelCFD < 0)
                iIniSelCFD = sbXmlTimbrado.ToString().IndexOf("SelloCFD=");
            int iUltSelCFD = sbXmlTimbrado.ToString().IndexOf("\"", iIniSelCFD + 10);
            int iIniSelSat = sbXmlTimbrado.ToString().IndexOf("selloSAT=");
            if (iIniSelSat < 0)
                iIniSelSat = sbXmlTimbrado.ToString().IndexOf("SelloSAT=");
            int iUltSelSat = sbXmlTimbrado.ToString().IndexOf("\"", iIniSelSat + 10);
            int iIniCerSat = sbXmlTimbrado.ToString().IndexOf("noCertificadoSAT=");
            if (iIniCerSat < 0)
                iIniCerSat = sbXmlTimbrado.ToString().IndexOf("NoCertificadoSAT=");
            int iUltCerSat = sbXmlTimbrado.ToString().IndexOf("\"", iIniCerSat + 18);

            string version = sbXmlTimbrado.ToString().Substring(iIniVersion + 9, iUltVersion - (iIniVersion + 9));
            string fechatimbrado = sbXmlTimbrado.ToString().Substring(iIniFecTim + 15, iUltFecTim - (iIniFecTim + 15));
            string sellocfd = sbXmlTimbrado.ToString().Substring(iIniSelCFD + 10, iUltSelCFD - (iIniSelCFD + 10));
            string nocertificadosat = sbXmlTimbrado.ToString().Substring(iIniCerSat + 18, iUltCerSat - (iIniCerSat + 18));
            string sellosat = sbXmlTimbrado.ToString().Substring(iIniSelSat + 10, iUltSelSat - (iIniSelSat + 10));
            string uuid = sbXmlTimbrado.ToString().Substring(iIniUUID + 6, iUltUUID - (iIniUUID + 6));
            //Guarddar temporalmente el timbre fiscal
            string pathTMP = _pathSalida.Insert(_pathSalida.Length - 4, "_TMP");
            // Rebuilds the stamp as a standalone document so that its original string can be
            // computed from a file.
            StringBuilder sbnode = new StringBuilder();
            // "1.1" gets capitalised names and the v11 schema; any other version the 1.0 layout.
            if (version.Equals("1.1"))
            {
                sbnode.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sbnode.AppendLine("<tfd:TimbreFiscalDigital");
                sbnode.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
                sbnode.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                sbnode.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/cfd/timbrefiscaldigital/TimbreFiscalDigitalv11.xsd\"");
                sbnode.AppendLine("Version=\"" + version + "\"");
                sbnode.AppendLine("UUID=\"" + uuid + "\"");
                sbnode.AppendLine("FechaTimbrado=\"" + fechatimbrado + "\"");
                // RfcProvCertif is read only for version 1.1, so its absence does not affect 1.0
                // stamps.
                sbnode.AppendLine("RfcProvCertif=\"" + sbXmlTimbrado.ToString().Substring(iIniRfcProv + 15, iUltRfcProv - (iIniRfcProv + 15)) + "\"");
                sbnode.AppendLine("SelloCFD=\"" + sellocfd + "\"");
                sbnode.AppendLine("NoCertificadoSAT=\"" + nocertificadosat + "\"");
                sbnode.AppendLine("SelloSAT=\"" + sellosat + "\"");
                sbnode.AppendLine("/>");
            }
            else
            {
            sbnode.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sbnode.AppendLine("<tfd:TimbreFiscalDigital");
            sbnode.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
            sbnode.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
            sbnode.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\"");
            sbnode.AppendLine("version=\"" + version + "\"");
            sbnode.AppendLine("UUID=\"" + uuid + "\"");
            sbnode.AppendLine("FechaTimbrado=\"" + fechatimbrado + "\"");
            sbnode.AppendLine("selloCFD=\"" + sellocfd + "\"");
            sbnode.AppendLine("noCertificadoSAT=\"" + nocertificadosat + "\"");
            sbnode.AppendLine("selloSAT=\"" + sellosat + "\"");
            sbnode.AppendLine("/>");
            }
            // The temporary file is the output path with _TMP inserted before its last four
            // characters, so C:\app\out.xml becomes C:\app\out_TMP.xml.
            File.WriteAllText(pathTMP, sbnode.ToString());
            //Obtener la cadena original del timbre
            OperacionesDeripClass deripClassCadena = new OperacionesDeripClass(_path, _pathSalida, _cer, _key, _passKey, _empresa);
            string cadena = deripClassCadena.CadenaOriginalTimbre(pathTMP, sbnode);
            // The file is deleted only after CadenaOriginalTimbre returns; an exception there
            // leaves it on disk.
            File.Delete(pathTMP);
            // Empty slots 0 to 2 mark success. Slot 3 gets the full reply, slot 4 the original
            // string of the stamp and slots 5 to 10 the parsed values; RfcProvCertif is not
            // stored.
            _respuesta[0] = string.Empty;
            _respuesta[1] = string.Empty;
            _respuesta[2] = string.Empty;
            _respuesta[3] = xmlTimbrado;
            _respuesta[4] = cadena;
            _respuesta[5] = version;
            _respuesta[6] = uuid;
            _respuesta[7] = fechatimbrado;
            _respuesta[8] = sellocfd;
            _respuesta[9] = nocertificadosat;
            _respuesta[10] = sellosat;
        }
        /// <summary>
        /// Método para guardar el XML de respuesta en la ruta especificada.
        /// </summary>
        /// <param name="pDatosXml">XML de respuesta del WS</param>
        private bool GuardarXmlResultado(string pDatosXml, bool isComprobante)
        {
            bool isOk = false;
            UtilityClass utility = new UtilityClass(_pathSalida);
            try
            {
                XmlDocument xmlTimbrado = new XmlDocument();
                // Parsing before saving means text that is not well-formed XML is never written;
                // the saved file is the document as XmlDocument serialises it.
                xmlTimbrado.LoadXml(pDatosXml);
                // Callers in this class pass false, so the document goes to _pathSalida.
                if (isComprobante)
                    xmlTimbrado.Save(_pathSalidaComprobante);
                else
                    xmlTimbrado.Save(_pathSalida);
                isOk = true;
            }
            catch (XmlException ex)
            {
                // Both catches act the same way: slot 0 gets the ERROR_TRANSFORMACION code, slot 1
                // the message, slot 2 stays as it was, and false is returned so that the caller
                // writes the output.
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERROR_TRANSFORMACION.ToString(), (int)UtilityClass.ERRORES.ERROR_TRANSFORMACION, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.ERROR_TRANSFORMACION).ToString();
                _respuesta[1] = ex.Message;
            }
            catch (Exception ex)
            {
                utility.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERROR_TRANSFORMACION.ToString(), (int)UtilityClass.ERRORES.ERROR_TRANSFORMACION, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.ERROR_TRANSFORMACION).ToString();
                _respuesta[1] = ex.Message;
            }

            return isOk;
        }
        #endregion
    }
}
