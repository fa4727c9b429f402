/*
 * Runs one invoice file through validation, local CFD generation, remote stamping and result
 * saving, all configured from a positional argument array. The constructor copies the arguments
 * into fields. HacerCFDI then reads and checks the input XML and has OperacionesCfdsClass rebuild
 * it. It sends the result to TimbradoLanlerelClass and, when the stamp comes back without errors,
 * saves it with GuardarXmlResultado, extracts the stamp data with ObtenerInformacionTimbre and
 * builds a barcode. The shared _respuesta array carries status codes and results between these
 * methods and is what UtilityClass.GuardarSalida writes out. ObtenerInformacionTimbre runs only
 * after a successful save and sets _UUID, which the barcode step reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConsoleUtilityLibrary;
using System.IO;
using System.Xml;
using System.Security;
using DaldeLor;
using System.Net;

namespace MinoTix
{
    public class OperacionCompletaTimbrarSellarLanlerelClass
    {
        #region[Miembros privados]
        /// <summary>
        /// Input XML path, used exactly as given; unlike the two output paths it is not prefixed
        /// with the application folder.
        /// </summary>
        private string _pathXml = string.Empty;
        /// <summary>
        /// Output path for the stamped XML; ObtenerInformacionTimbre also derives its temporary
        /// stamp file from it by inserting "_TMP" before the last four characters.
        /// </summary>
        private string _pathSalida = string.Empty;
        private string _pathSalidaCB = string.Empty;
        private string _rfc = string.Empty;
        private string _cuentaPac = string.Empty;
        private string _passCuentaPac = string.Empty;
        /// <summary>
        /// Filled by ObtenerInformacionTimbre and read afterwards by the barcode step in HacerCFDI.
        /// </summary>
        private string _UUID = string.Empty;
        private string _cer = string.Empty;
        private string _key = string.Empty;
        private string _passKey = string.Empty;
        private string _empresa = string.Empty;
        /// <summary>
        /// Raw test flag; only the exact text "0" turns test mode off, so any other value,
        /// including an empty string, turns it on.
        /// </summary>
        private string _datoPruebas = string.Empty;
        private string _isProxy = string.Empty;
        private string _proxyAddress = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private string _path = string.Empty;
        /// <summary>
        /// Same "0"-means-off rule as the test flag; the parsed value decides whether HacerCFDs may
        /// use local data.
        /// </summary>
        private string _usarLocales = string.Empty;
        private int _timeOut = 0;
        private bool isProxy = false;
        private bool usarLocales = false;
        private bool esPruebas = false;
        /// <summary>
        /// Result slots: 0–2 hold status or error codes and messages, 3 holds the stamped XML, and
        /// 4–10 hold the stamp data written by ObtenerInformacionTimbre.
        /// </summary>
        private string[] _respuesta = { "false", "", "" };
        /// <summary>
        /// Stays empty unless test mode is on; it is then appended after the stamped XML as an XML
        /// comment.
        /// </summary>
        private StringBuilder _sbDatoPac = new StringBuilder();
        /// <summary>
        /// Replaced by OperacionesCfdsClass.ResultadosCfd after local generation and passed
        /// unchanged to every GuardarSalida call.
        /// </summary>
        private string[] _respuestaLocal = { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// This object, not the address and credentials from args[12]–args[15], is what is passed
        /// to the stamping client.
        /// </summary>
        private WebProxy _proxy = null;
        #endregion
        #region[Constructor]
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="args">[0]: / [1] Cuenta de Pac / [2] Password de la cuenta del pac / [3] Path del xml original (entrada) / [4] Path del xml (resultado) / [5] Path del xml de Cadena Original (resultado) / [6] RFC de la empresa / [7] Path del certificado CER / [8] Path del certificado KEY / [9] Password del certificado / [10] Nombre de la empresa / [11] Datos de pruebas / [12] Datos de proxy / [13] Dirección del proxy a usar</param>
        /// <param name="path">Ruta de la applicación para guardar o detener procesos en caso de ocurrir un error grave</param>
        public OperacionCompletaTimbrarSellarLanlerelClass(string[] args, string path, WebProxy proxy)
        {
            // A trailing backslash is added, so args[4] and args[5] are joined directly as file
            // names, e.g. "app" and "out.xml" give "app\out.xml".
            _path = path + "\\";
            // args[0] is never read, and the last index read is 17, so fewer than 18 entries
            // throws IndexOutOfRangeException.
            _cuentaPac = args[1];
            _passCuentaPac = args[2];
            _pathXml = args[3];
            _pathSalida = string.Format("{0}{1}", _path, args[4]);
            _pathSalidaCB = string.Format("{0}{1}", _path, args[5]);
            _rfc = args[6];
            _cer = args[7];
            _key = args[8];
            _passKey = args[9];
            _empresa = args[10];
            _datoPruebas = args[11];
            // Example: "0" gives false, while "1" or "" gives true.
            esPruebas = (_datoPruebas == "0" ? false : true);
            _isProxy = args[12];
            isProxy = (_isProxy == "0" ? false : true);
            _proxyAddress = args[13];
            _usuarioProxy = args[14];
            _passwordProxy = args[15];
            _usarLocales = args[16];
            // Non-numeric text throws FormatException here, before any logging takes place.
            _timeOut = Convert.ToInt32(args[17]);
            _proxy = proxy;
            usarLocales = (_usarLocales == "0" ? false : true);
            if (esPruebas == true)
            {

                // In test mode the whole configuration is logged. The three passwords are replaced
                // by a literal mask and never passed to the log.
                UtilityClass _utilerias = new UtilityClass(_pathSalida);
                _utilerias.GuardarLog(_path, "Startup: ");
                _utilerias.GuardarLog(_pathXml, "Path origen: ");
                _utilerias.GuardarLog(_pathSalida, "Path Salida: ");
                _utilerias.GuardarLog(_pathSalidaCB, "Path CB: ");
                _utilerias.GuardarLog(_rfc, "RFC: ");
                _utilerias.GuardarLog(_cuentaPac, "Cta PAC: ");
                _utilerias.GuardarLog("********", "Pass PAC: ");
                _utilerias.GuardarLog(_cer, "CER: ");
                _utilerias.GuardarLog(_key, "KEY: ");
                _utilerias.GuardarLog("********", "Pass KEY: ");
                _utilerias.GuardarLog(_isProxy.ToString(), "Es proxy: ");
                _utilerias.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ");
                _utilerias.GuardarLog("********", "Password del usuario proxy: ");
                _utilerias.GuardarLog(_datoPruebas, "Pruebas: ");
                _utilerias.GuardarLog(_proxyAddress, "Dirección proxy: ");
                _utilerias.GuardarLog(_usarLocales.ToString(), "Usar datos locales: ");
                _utilerias.GuardarLog(_timeOut.ToString(), "Tiempo de espera: ");
            }
        }
        #endregion

        #region[Métodos Privados]
        #region HacerCFDI
        /// <summary>
        /// Proceso completo de FELCFDI: Validación, Generación del CFD, Timbrado y Sellado de Comprobantes.
        /// </summary>
        public void HacerCFDI()
        {
            //--Variables
            UtilityClass _utilerias = new UtilityClass(_pathSalida);
            // Kept as a StringBuilder because the validator and generator take the XML text in
            // this form.
            StringBuilder _sbXmlEntrada = null;
            //-------------------------------------
            ValidarXmlClass _validacion = new ValidarXmlClass(_pathSalida);
            // The outer catch covers reading the file and BuscarDatosIncorrectos; these failures
            // are reported with the XML error code in slot 1.
            try
            {
                // The file is read as UTF-8 regardless of any encoding its declaration names.
                _sbXmlEntrada = new StringBuilder(File.ReadAllText(_pathXml, Encoding.UTF8));
                //Antes de realizar la validación e implementación de los datos fijos del SAT, se verifica si el Addenda no es nula o vacía y si le hacen falta datos en el CFD antes de mandarlo a validar.
                if (_validacion.BuscarDatosIncorrectos(_pathXml) == true)
                {
                    // When BuscarDatosIncorrectos returns true, the file is read again so the
                    // buffer matches what is on disk after that check.
                    _sbXmlEntrada = null;
                    _sbXmlEntrada = new StringBuilder(System.IO.File.ReadAllText(_pathXml, System.Text.Encoding.UTF8));
                }
                // The inner catch covers validation, generation, stamping, saving and extraction,
                // and reports them with the LIBRERIA code: slot 0 empty, code in slot 1, message
                // in slot 2.
                try
                {
                    Console.WriteLine("Verificando datos con XSLT del SAT");
                    bool CFDIValido = _validacion.HacerValidacionXml(_sbXmlEntrada, _pathXml); //Verifica que el archivo sea comprobante y tenga todos los nodos completos obligatorios a información del Emisor y Receptor
                    // When validation fails, this method stops here without calling GuardarSalida.
                    if (CFDIValido == true)
                    {
                        OperacionesCfdsClass _operacionesCfds = new OperacionesCfdsClass(_pathSalida, _cer, _key, _passKey, _empresa, _path);
                        // A false result from HacerCFDs also ends the run without output from this
                        // method.
                        if (_operacionesCfds.HacerCFDs(_sbXmlEntrada, _pathXml, usarLocales))
                        {
                            _sbXmlEntrada = null;
                            // From here on the buffer holds the regenerated XML; this is the text
                            // that is stamped and later read by FormarCB.
                            _sbXmlEntrada = _operacionesCfds.DatosXmlNuevos;
                            _respuestaLocal = _operacionesCfds.ResultadosCfd;
                            DaldeLor.TimbradoLanlerelClass _wsLanlerel = new TimbradoLanlerelClass(_cuentaPac, _passCuentaPac, _proxy, _timeOut);
                            _respuesta = null;
                            // The caller treats the response as: slots 0–2 empty means success,
                            // and slot 3 then holds the stamped XML.
                            _respuesta = _wsLanlerel.TimbrarCFDI(_sbXmlEntrada, esPruebas);
                            if (esPruebas == true)
                            {
                                // The note is built before the response is checked, but it is only
                                // used on the success path.
                                _sbDatoPac.AppendLine("\r\n<!--");
                                _sbDatoPac.AppendLine("CFDI de prueba sin valor fiscal");
                                _sbDatoPac.AppendLine("Timbrado por Lanlerel");
                                _sbDatoPac.AppendLine("-->");
                            }
                            // A null response writes neither a log entry nor output.
                            if (_respuesta != null)
                            {
                                if (string.IsNullOrEmpty(_respuesta[0]) &
                                    string.IsNullOrEmpty(_respuesta[1]) &
                                    string.IsNullOrEmpty(_respuesta[2]))
                                {
                                    Console.WriteLine("Guardando XML timbrado.");
                                    // Inserting at Length appends, so the test note lands after
                                    // the stamped XML's root element and is still well-formed as a
                                    // trailing comment.
                                    _respuesta[3] = _respuesta[3].Insert(_respuesta[3].Length, _sbDatoPac.ToString());
                                    // Stamp data and the barcode are produced only after the
                                    // stamped XML has been saved. On a save failure the output
                                    // carries the save error instead.
                                    if (GuardarXmlResultado(_respuesta[3]) == true)
                                    {
                                        // A fresh StringBuilder is passed because
                                        // ObtenerInformacionTimbre deletes text from its argument.
                                        // That call also overwrites _respuesta slots 0–10, so the
                                        // output written next carries the stamp data.
                                        ObtenerInformacionTimbre(new StringBuilder(_respuesta[3])); //Con el XML Timbrado, se obtiene la información para crearlo al generar el comprobante
                                        CodigoBarrasClass _cb = new CodigoBarrasClass(_pathSalida, _pathSalidaCB); //Hace el código de barras
                                        // Output is written only when FormarCB returns true.
                                        if (_cb.FormarCB(_sbXmlEntrada, _UUID))
                                            _utilerias.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                    }
                                    else
                                        _utilerias.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                }
                                else
                                {
                                    // Error path: at least one of the first three slots is set.
                                    if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
                                    {
                                        // A non-empty slot 0 other than "false" (compared
                                        // case-insensitively) is logged as the error code in text
                                        // form.
                                        if (!string.IsNullOrEmpty(_respuesta[0]) && _respuesta[0].ToLower() != "false")
                                        {
                                            _utilerias.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.WS.ToString(), _respuesta[0], true, true);
                                        }
                                        else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
                                        {
                                            // With slot 0 empty, slot 1 is parsed as the numeric
                                            // code; non-numeric text throws and ends up in the
                                            // inner catch.
                                            _utilerias.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.WS.ToString(), Convert.ToInt32(_respuesta[1]), true, true);
                                        }
                                    }
                                    else
                                        _utilerias.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.WS.ToString(), (int)UtilityClass.ERRORES.WS, true, true);
                                    // The output is written on every branch of this error path.
                                    // Example: slot 0 "false" with slot 1 set matches neither log
                                    // branch, yet the response is still written.
                                    _utilerias.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The stack trace goes to the log, but only the message goes into the
                    // response.
                    _utilerias.GuardarLog(string.Format("{0}-{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.LIBRERIA.ToString(), (int)UtilityClass.ERRORES.LIBRERIA, true, true);
                    _respuesta[0] = string.Empty;
                    _respuesta[1] = ((int)UtilityClass.ERRORES.LIBRERIA).ToString();
                    _respuesta[2] = ex.Message;
                    _utilerias.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, with no stack trace.
                _utilerias.GuardarLog(ex.Message.ToString(), UtilityClass.ERRORES.XML.ToString(), (int)UtilityClass.ERRORES.XML, true, true);
                _respuesta[0] = string.Empty;
                _respuesta[1] = ((int)UtilityClass.ERRORES.XML).ToString();
                _respuesta[2] = ex.Message;
                _utilerias.GuardarSalida(_respuesta, true, _respuestaLocal, new StringBuilder());
            }
        }
        #endregion
        #region ObtenerInformacionTimbre
        /// <summary>
        /// Extrae la información más relevante de la estructura XML completa del Timbre Fiscal Digital retornada por el PAC.
        /// </summary>
        /// <param name="sbFacTimbrada">Estructura completa del Timbre Fiscal Digital retornada por el PAC</param>
        private void ObtenerInformacionTimbre(StringBuilder sbFacTimbrada)
        {
            //Primero: Obtengo solo el nodo TimbreFiscalDigital.
            //Segundo: Leo la versión, si es 1.1 las propiedades en el string son en mayúsculas, si la versión es 1.0 las propiedades en el string no están en mayúsculas	
            int inicioNodoTfd = sbFacTimbrada.ToString().IndexOf("<tfd:TimbreFiscalDigital");
            // The full stamped XML is copied before trimming, because it is stored unchanged in
            // slot 3.
            string xmlTimbrado = sbFacTimbrada.ToString();
            // Dropping everything before the stamp node makes the following searches find the
            // stamp's attributes rather than the invoice's own attributes, such as its version.
            // When the node is absent, IndexOf gives -1 and Remove throws, which the caller's
            // inner catch handles.
            sbFacTimbrada.Remove(0, inicioNodoTfd);
            // Version 1.0 uses lowercase names such as version and selloCFD, and 1.1 capitalizes
            // them, so each such search tries both forms.
            int inicioVersion = sbFacTimbrada.ToString().IndexOf("version=");
            if (inicioVersion < 0)
                inicioVersion = sbFacTimbrada.ToString().IndexOf("Version=");
            // 9 is the length of version=" so the value starts there; e.g. an attribute at 20
            // yields a value from 29 up to the next quote.
            int finVersion = sbFacTimbrada.ToString().IndexOf("\"", inicioVersion + 9);
            int inicioUUID = sbFacTimbrada.ToString().IndexOf("UUID=");
            // 6 is the length of UUID=" including the opening quote.
            int finUUID = sbFacTimbrada.ToString().IndexOf("\"", inicioUUID + 6);
            int inicioFechaTimbrado = sbFacTimbrada.ToString().IndexOf("FechaTimbrado=");
            // 15 is the length of FechaTimbrado=" and likewise of RfcProvCertif=" below.
            int finFechaTimbrado = sbFacTimbrada.ToString().IndexOf("\"", inicioFechaTimbrado + 15);
            int inicioRfcProvCertif = sbFacTimbrada.ToString().IndexOf("RfcProvCertif=");
            int finRfcProvCertif = sbFacTimbrada.ToString().IndexOf("\"", inicioRfcProvCertif + 15);
            int inicioSellocfd = sbFacTimbrada.ToString().IndexOf("selloCFD=");
            if (inicioSellocfd < 0)
                inicioSellocfd = sbFacTimbrada.ToString().IndexOf("SelloCFD=");
            // 10 is the length of selloCFD=" as well as of selloSAT=".
            int finSelloCFD = sbFacTimbrada.ToString().IndexOf("\"", inicioSellocfd + 10);
            int inicioSelloSAT = sbFacTimbrada.ToString().IndexOf("selloSAT=");
            if (inicioSelloSAT < 0)
                inicioSelloSAT = sbFacTimbrada.ToString().IndexOf("SelloSAT=");
            int finSelloSAT = sbFacTimbrada.ToString().IndexOf("\"", inicioSelloSAT + 10);
            int inicioNoCertificadoSAT = sbFacTimbrada.ToString().IndexOf("noCertificadoSAT=");
            if (inicioNoCertificadoSAT < 0)
                inicioNoCertificadoSAT = sbFacTimbrada.ToString().IndexOf("NoCertificadoSAT=");
            // 18 is the length of noCertificadoSAT=" with its quote.
            int finNoCertificadoSAT = sbFacTimbrada.ToString().IndexOf("\"", inicioNoCertificadoSAT + 18);
            /*Tercero:
             * 1.Guardo el UUID
             * 2.Guardo la cadena original del TimbreFiscalDigital para luego enviarlo a sellar.*/
            string versionTd = sbFacTimbrada.ToString().Substring(inicioVersion + 9, finVersion - (inicioVersion + 9));
            // Each value is the text between the offset just past the opening quote and the
            // closing quote found above.
            string fecha = sbFacTimbrada.ToString().Substring(inicioFechaTimbrado + 15, finFechaTimbrado - (inicioFechaTimbrado + 15));
            string selloCfd = sbFacTimbrada.ToString().Substring(inicioSellocfd + 10, finSelloCFD - (inicioSellocfd + 10));
            string noCertSAT = sbFacTimbrada.ToString().Substring(inicioNoCertificadoSAT + 18, finNoCertificadoSAT - (inicioNoCertificadoSAT + 18));
            string SelSat = sbFacTimbrada.ToString().Substring(inicioSelloSAT + 10, finSelloSAT - (inicioSelloSAT + 10));
            string uuid = sbFacTimbrada.ToString().Substring(inicioUUID + 6, finUUID - (inicioUUID + 6));
            StringBuilder _sbTimbre = new StringBuilder();
            // Only the exact text "1.1" produces the capitalized form with RfcProvCertif; any
            // other version is rebuilt in the 1.0 layout without that attribute.
            if (versionTd.Equals("1.1"))
            {
                _sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                _sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
                _sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
                _sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                _sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/cfd/timbrefiscaldigital/TimbreFiscalDigitalv11.xsd\"");
                _sbTimbre.AppendLine("Version=\"" + versionTd + "\"");
                _sbTimbre.AppendLine("UUID=\"" + uuid + "\"");
                _sbTimbre.AppendLine("FechaTimbrado=\"" + fecha + "\"");
                // RfcProvCertif is only read here, so its position matters only for version 1.1
                // stamps.
                _sbTimbre.AppendLine("RfcProvCertif=\"" + sbFacTimbrada.ToString().Substring(inicioRfcProvCertif + 15, finRfcProvCertif - (inicioRfcProvCertif + 15)) + "\"");
                _sbTimbre.AppendLine("SelloCFD=\"" + selloCfd + "\"");
                _sbTimbre.AppendLine("NoCertificadoSAT=\"" + noCertSAT + "\"");
                _sbTimbre.AppendLine("SelloSAT=\"" + SelSat + "\"");
                _sbTimbre.AppendLine("/>");
            }
            else
            {
                _sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                _sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
                _sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
                _sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                _sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\"");
                _sbTimbre.AppendLine("version=\"" + versionTd + "\"");
                _sbTimbre.AppendLine("UUID=\"" + uuid + "\"");
                _sbTimbre.AppendLine("FechaTimbrado=\"" + fecha + "\"");
                _sbTimbre.AppendLine("selloCFD=\"" + selloCfd + "\"");
                _sbTimbre.AppendLine("noCertificadoSAT=\"" + noCertSAT + "\"");
                _sbTimbre.AppendLine("selloSAT=\"" + SelSat + "\"");
                _sbTimbre.AppendLine("/>");
            }
            // Example: "app\out.xml" becomes "app\out_TMP.xml"; this assumes a four-character
            // extension such as ".xml".
            string _pathTimbre = _pathSalida.Insert(_pathSalida.Length - 4, "_TMP");
            File.WriteAllText(_pathTimbre, _sbTimbre.ToString());
            OperacionesDeripClass _operacionesDerip = new OperacionesDeripClass(_path, _pathSalida, _cer, _key, _passKey, _empresa);
            // The chain is built from the rebuilt stamp node alone, not from the whole invoice,
            // and the method receives both the temporary file path and the same text.
            string CadenaOriginalTimbre = _operacionesDerip.CadenaOriginalTimbre(_pathTimbre, _sbTimbre);
            System.IO.File.Delete(_pathTimbre);
            //Fin Guardo
            //Cuarto: Guardo los datos para la respuesta.
            _respuesta[0] = string.Empty;
            // Clearing slots 0–2 is what marks the response as a success when GuardarSalida writes
            // it.
            _respuesta[1] = string.Empty;
            _respuesta[2] = string.Empty;
            // Slot 3 gets the whole stamped XML, including any test note appended earlier.
            _respuesta[3] = xmlTimbrado;
            // Slots 4–10 hold the stamp's original chain, version, UUID, stamping date, CFD seal,
            // SAT certificate number and SAT seal, in that order.
            _respuesta[4] = CadenaOriginalTimbre;
            _respuesta[5] = versionTd;
            _respuesta[6] = uuid;
            _respuesta[7] = fecha;
            _respuesta[8] = selloCfd;
            _respuesta[9] = noCertSAT;
            _respuesta[10] = SelSat;
            //---------------------
            _UUID = uuid;
        }
        #endregion 
        #region Guardar XML TImbrado
        /// <summary>
        /// Guarda el archivo .XML del Comprobante Timbrado y Sellado.
        /// </summary>
        /// <param name="pDatosXml">Datos del archivo a escribir</param>
        /// <returns>Devuelve true si el archivo se guarda o false si ocurrió un error al guardar</returns>
        private bool GuardarXmlResultado(string pDatosXml)
        {
            // Stays false on any failure, so HacerCFDI skips stamp extraction and the barcode.
            bool resultado = false;
            UtilityClass _utilerias = new UtilityClass(_pathSalida);
            try
            {
                // Parsing the text before saving means text that is not well-formed is never
                // written to the output path.
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(pDatosXml);
                xDoc.Save(_pathSalida);
                resultado = true;
            }
            catch (XmlException Xex)
            {
                // On failure, the IO code goes into slot 0 and the message into slot 1. This
                // differs from HacerCFDI's catches, which put the code in slot 1; slot 2 keeps its
                // earlier value.
                _utilerias.GuardarLog(string.Format("{0}--{1}", Xex.Message, Xex.StackTrace), UtilityClass.ERRORES.IO.ToString(), (int)UtilityClass.ERRORES.IO, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.IO).ToString();
                _respuesta[1] = Xex.Message;
            }
            catch (Exception ex)
            {
                // Other failures, for example a missing folder or denied access on Save, are
                // recorded the same way.
                _utilerias.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.IO.ToString(), (int)UtilityClass.ERRORES.IO, true, true);
                _respuesta[0] = ((int)UtilityClass.ERRORES.IO).ToString();
                _respuesta[1] = ex.Message;
            }
            return resultado;
        }
        #endregion
        #endregion
    }
}
