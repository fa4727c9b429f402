/*
 * Reads a stamped CFDI invoice as plain text from pathSalida and checks that it contains the
 * expected seal. It then locates the tfd:TimbreFiscalDigital attributes by string search and
 * rebuilds them as a standalone stamp XML file at pathXml. It also exposes the rebuilt text and
 * the extracted values. ObtenerDatosXmlTimbre drives the work: LeerDatosXmlTimbrado fills
 * _sbFacTimbrada, and GuardarXmlTmpDatosTimbre then trims and scans it, so the second step depends
 * on the first. Failures are caught, logged through UtilityClass with an error code put in
 * _respuesta[1], and reported as a false return. EliminarXmlTmpDatosTimbre removes the temporary
 * file afterwards.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

namespace MinoTix {
    public class DatosCfdiTimbradoClass {
        private string _pathSalidaLog = string.Empty;
        private string _pathXml = string.Empty;
        /// <summary>
        /// Holds the whole stamped invoice text after reading. GuardarXmlTmpDatosTimbre then cuts
        /// it down so that it starts at the stamp element.
        /// </summary>
        private StringBuilder _sbFacTimbrada = null;
        private StringBuilder _sbTimbre = null;
        /// <summary>
        /// Output record passed to GuardarSalida on every failure path: slot 0 stays "false" and
        /// slot 1 receives the numeric error code.
        /// </summary>
        private string[] _respuesta = new string[3] { "false", string.Empty, string.Empty };
        private string _selloCfd = string.Empty;
        /// <summary>
        /// Stays null until GuardarXmlTmpDatosTimbre enters its try block. There it becomes a
        /// ten-slot array, of which slots 0 to 5 are filled.
        /// </summary>
        private string[] _respuestaTimbre = null;

        /// <summary>
        /// The same pathSalida is both the file read as the stamped invoice and the path handed to
        /// UtilityClass for logging and output.
        /// </summary>
        public DatosCfdiTimbradoClass(string pathSalida, string pathXml, string selloCFD) {
            _pathSalidaLog = pathSalida;
            _pathXml = pathXml;
            _selloCfd = selloCFD;
        }

        /// <summary>
        /// Null until GuardarXmlTmpDatosTimbre passes the seal check. After a successful run it
        /// holds the text that was saved to pathXml.
        /// </summary>
        public StringBuilder SbTimbre {
            get { return _sbTimbre; }
        }

        /// <summary>
        /// Slots hold, in order, version, UUID, FechaTimbrado, selloCFD, noCertificadoSAT and
        /// selloSAT.
        /// </summary>
        public string[] RespuestaTimbre {
            get { return _respuestaTimbre; }
        }

        /// <summary>
        /// Loads the whole file into a fresh builder and returns true only when the read completes.
        /// Any exception is logged and turned into a false return.
        /// </summary>
        private bool LeerDatosXmlTimbrado() {

            bool ejecucionOk = false;

            try {
                _sbFacTimbrada = new StringBuilder();

                using (StreamReader sr = new StreamReader(_pathSalidaLog)) {
                    _sbFacTimbrada.Append(sr.ReadToEnd());
                    sr.Close();
                    sr.Dispose();
                }
                ejecucionOk = true;

            } catch (IOException ioex) {
                // Both handlers do the same work. A read error is logged,
                // ERROR_LEYENDO_XML_FAC_TIMBRADA goes into _respuesta[1], and the output record is
                // written.
                ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                utilityLibrary.GuardarLog(string.Format("{0}--{1}", ioex.Message, ioex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA.ToString(), 0, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA).ToString();
                utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                utilityLibrary = null;
            } catch (Exception ex) {
                ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                utilityLibrary.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA.ToString(), 0, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA).ToString();
                utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                utilityLibrary = null;
            }

            return ejecucionOk;
        }

        /// <summary>
        /// Requires LeerDatosXmlTimbrado to have succeeded first, because _sbFacTimbrada is
        /// dereferenced before the try block.
        /// </summary>
        private bool GuardarXmlTmpDatosTimbre() {
            bool ejecucionOk = false;

            // The expected seal must appear somewhere in the invoice text. If it does not, nothing
            // is parsed and the else branch logs the mismatch.
            if (_sbFacTimbrada.ToString().Contains(_selloCfd)) {
                try {
                    _sbTimbre = new StringBuilder();
                    _respuestaTimbre = new string[10];

                    // If the stamp element is missing, IndexOf returns -1 and Remove throws, which
                    // ends in the general catch below.
                    int indexTimbre = _sbFacTimbrada.ToString().IndexOf("<tfd:TimbreFiscalDigital");
                    // Dropping everything before the stamp element makes all later IndexOf
                    // searches start inside it. That way attributes of the same name earlier in
                    // the invoice are not matched.
                    _sbFacTimbrada = _sbFacTimbrada.Remove(0, indexTimbre);

                    // The lowercase spelling is tried first and the capitalized spelling only if
                    // that is absent, so either form of the attribute is found.
                    int indexVersion = _sbFacTimbrada.ToString().IndexOf("version=");

                    if (indexVersion < 0)
                        indexVersion = _sbFacTimbrada.ToString().IndexOf("Version=");

                    // The offset 9 is the length of `version="` including the opening quote, so
                    // the search for the closing quote starts at the first character of the value.
                    int indexFinVersion = _sbFacTimbrada.ToString().IndexOf("\"", indexVersion + 9);

                    // Each later offset follows the same rule: the attribute name plus '=' plus
                    // the quote. That gives 6 for UUID, 15 for FechaTimbrado and RfcProvCertif, 10
                    // for the seals and 18 for noCertificadoSAT.
                    int indexUuid = _sbFacTimbrada.ToString().IndexOf("UUID=");
                    int indexFinUuid = _sbFacTimbrada.ToString().IndexOf("\"", indexUuid + 6);

                    int indexFechaTimbrado = _sbFacTimbrada.ToString().IndexOf("FechaTimbrado=");
                    int indexFinFechaTimbrado = _sbFacTimbrada.ToString().IndexOf("\"", indexFechaTimbrado + 15);

                    // RfcProvCertif is searched only in this spelling and is used only by the 1.1
                    // layout below.
                    int indexRfcProvCertif = _sbFacTimbrada.ToString().IndexOf("RfcProvCertif=");
                    int indexFinRfcProvCertif = _sbFacTimbrada.ToString().IndexOf("\"", indexRfcProvCertif + 15);

                    int indexSelloCfd = _sbFacTimbrada.ToString().IndexOf("selloCFD=");

                    if (indexSelloCfd < 0)
                        indexSelloCfd = _sbFacTimbrada.ToString().IndexOf("SelloCFD=");

                    int indexFinSelloCfd = _sbFacTimbrada.ToString().IndexOf("\"", indexSelloCfd + 10);

                    int indexSelloSat = _sbFacTimbrada.ToString().IndexOf("selloSAT=");

                    if (indexSelloSat < 0)
                        indexSelloSat = _sbFacTimbrada.ToString().IndexOf("SelloSAT=");

                    int indexFinSelloSat = _sbFacTimbrada.ToString().IndexOf("\"", indexSelloSat + 10);

                    int indexNoCertificado = _sbFacTimbrada.ToString().IndexOf("noCertificadoSAT=");

                    if (indexNoCertificado < 0)
                        indexNoCertificado = _sbFacTimbrada.ToString().IndexOf("NoCertificadoSAT=");

                    int indexFinNoCertificado = _sbFacTimbrada.ToString().IndexOf("\"", indexNoCertificado + 18);

                    // Example: for `version="1.1"` starting at index 40, the value starts at 49
                    // and the closing quote is at 52. Substring(49, 3) then yields "1.1".
                    string valorVersion = _sbFacTimbrada.ToString().Substring(indexVersion + 9, indexFinVersion - (indexVersion + 9));

                    // Only the exact text "1.1" selects the newer layout. Any other value falls to
                    // the 1.0 layout, with its lowercase attribute names, the older schema
                    // location and no RfcProvCertif.
                    if (valorVersion.Equals("1.1")) {
                        #region Datos Timbre Version 1.1
                        _sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        _sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
                        _sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
                        _sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                        _sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/cfd/timbrefiscaldigital/TimbreFiscalDigitalv11.xsd\"");
                        _sbTimbre.AppendLine("Version=\"" + valorVersion + "\"");
                        _sbTimbre.AppendLine("UUID=\"" + _sbFacTimbrada.ToString().Substring(indexUuid + 6, indexFinUuid - (indexUuid + 6)) + "\"");
                        _sbTimbre.AppendLine("FechaTimbrado=\"" + _sbFacTimbrada.ToString().Substring(indexFechaTimbrado + 15, indexFinFechaTimbrado - (indexFechaTimbrado + 15)) + "\"");
                        _sbTimbre.AppendLine("RfcProvCertif=\"" + _sbFacTimbrada.ToString().Substring(indexRfcProvCertif + 15, indexFinRfcProvCertif - (indexRfcProvCertif + 15)) + "\"");
                        _sbTimbre.AppendLine("SelloCFD=\"" + _sbFacTimbrada.ToString().Substring(indexSelloCfd + 10, indexFinSelloCfd - (indexSelloCfd + 10)) + "\"");
                        _sbTimbre.AppendLine("NoCertificadoSAT=\"" + _sbFacTimbrada.ToString().Substring(indexNoCertificado + 18, indexFinNoCertificado - (indexNoCertificado + 18)) + "\"");
                        _sbTimbre.AppendLine("SelloSAT=\"" + _sbFacTimbrada.ToString().Substring(indexSelloSat + 10, indexFinSelloSat - (indexSelloSat + 10)) + "\"");
                        _sbTimbre.AppendLine("/>");
                        #endregion
                    }
                    else {
                        #region Datos Timbre Version 1.0
                        // Same structure as the 1.1 block, but it emits the attribute names in
                        // lowercase to match the 1.0 schema.
                        _sbTimbre.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        _sbTimbre.AppendLine("<tfd:TimbreFiscalDigital");
                        _sbTimbre.AppendLine("xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\"");
                        _sbTimbre.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                        _sbTimbre.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd\"");
                        _sbTimbre.AppendLine("version=\"" + valorVersion + "\"");
                        _sbTimbre.AppendLine("UUID=\"" + _sbFacTimbrada.ToString().Substring(indexUuid + 6, indexFinUuid - (indexUuid + 6)) + "\"");
                        _sbTimbre.AppendLine("FechaTimbrado=\"" + _sbFacTimbrada.ToString().Substring(indexFechaTimbrado + 15, indexFinFechaTimbrado - (indexFechaTimbrado + 15)) + "\"");
                        _sbTimbre.AppendLine("selloCFD=\"" + _sbFacTimbrada.ToString().Substring(indexSelloCfd + 10, indexFinSelloCfd - (indexSelloCfd + 10)) + "\"");
                        _sbTimbre.AppendLine("noCertificadoSAT=\"" + _sbFacTimbrada.ToString().Substring(indexNoCertificado + 18, indexFinNoCertificado - (indexNoCertificado + 18)) + "\"");
                        _sbTimbre.AppendLine("selloSAT=\"" + _sbFacTimbrada.ToString().Substring(indexSelloSat + 10, indexFinSelloSat - (indexSelloSat + 10)) + "\"");
                        _sbTimbre.AppendLine("/>");
                        #endregion
                    }

                    // Repeats the extraction already used to build the XML, so slot 0 always
                    // equals valorVersion.
                    _respuestaTimbre[0] = _sbFacTimbrada.ToString().Substring(indexVersion + 9, indexFinVersion - (indexVersion + 9));
                    _respuestaTimbre[1] = _sbFacTimbrada.ToString().Substring(indexUuid + 6, indexFinUuid - (indexUuid + 6));
                    _respuestaTimbre[2] = _sbFacTimbrada.ToString().Substring(indexFechaTimbrado + 15, indexFinFechaTimbrado - (indexFechaTimbrado + 15));
                    _respuestaTimbre[3] = _sbFacTimbrada.ToString().Substring(indexSelloCfd + 10, indexFinSelloCfd - (indexSelloCfd + 10));
                    _respuestaTimbre[4] = _sbFacTimbrada.ToString().Substring(indexNoCertificado + 18, indexFinNoCertificado - (indexNoCertificado + 18));
                    _respuestaTimbre[5] = _sbFacTimbrada.ToString().Substring(indexSelloSat + 10, indexFinSelloSat - (indexSelloSat + 10));

                    // Loading the built text into XmlDocument checks that it is well-formed before
                    // it is saved. Malformed text raises XmlException and no file is written.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(_sbTimbre.ToString());
                    xmlDoc.Save(_pathXml);

                    ejecucionOk = true;


                } catch (XmlException xex) {
                    // A parse or save failure is logged with ERROR_CREANDO_XML_DATOS_TIMBRE and
                    // the method returns false.
                    ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                    utilityLibrary.GuardarLog(string.Format("{0}--{1}", xex.Message, xex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE.ToString(), 0, true, true);
                    _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE).ToString();
                    utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                    utilityLibrary = null;
                } catch (Exception ex) {
                    // Catches everything else from the extraction, such as a Substring with a
                    // negative start or length when an attribute is missing.
                    ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                    utilityLibrary.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE.ToString(), 0, true, true);
                    _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE).ToString();
                    utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                    utilityLibrary = null;
                }
            }
            else {
                // The seal mismatch is reported with the same error code as a build failure, and
                // the generated seal is included in the log text.
                ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);

                StringBuilder mensaje = new StringBuilder();
                mensaje.AppendLine("El selloCFD generado no es identico al sello de la factura previamente timbrada.");
                mensaje.AppendLine("Sello Generado: " + _selloCfd);
                utilityLibrary.GuardarLog(mensaje.ToString(), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE.ToString(), 0, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE).ToString();
                utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                utilityLibrary = null;
            }

            return ejecucionOk;

        }

        /// <summary>
        /// File.Delete does not throw when the file does not exist, so this also returns true when
        /// no temporary file was written.
        /// </summary>
        public bool EliminarXmlTmpDatosTimbre() {
            bool respuesta = false;

            try {
                File.Delete(_pathXml);
                respuesta = true;
            } catch (IOException ioex) {
                ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                utilityLibrary.GuardarLog(string.Format("{0}--{1}", ioex.Message, ioex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE.ToString(), 0, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE).ToString();
                utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                utilityLibrary = null;
            } catch (Exception ex) {
                ConsoleUtilityLibrary.UtilityClass utilityLibrary = new ConsoleUtilityLibrary.UtilityClass(_pathSalidaLog);
                utilityLibrary.GuardarLog(string.Format("{0}--{1}", ex.Message, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE.ToString(), 0, true, true);
                _respuesta[1] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.ERROR_CREANDO_XML_DATOS_TIMBRE).ToString();
                utilityLibrary.GuardarSalida(_respuesta, true, null, null);
                utilityLibrary = null;
            }

            return respuesta;
        }

        /// <summary>
        /// Returns true only when both the read and the stamp extraction succeed.
        /// GuardarXmlTmpDatosTimbre is skipped when the read fails, because it needs
        /// _sbFacTimbrada.
        /// </summary>
        public bool ObtenerDatosXmlTimbre() {
            bool respuesta = false;

            if (LeerDatosXmlTimbrado()) {
                if (GuardarXmlTmpDatosTimbre()) {
                    return true;
                }
                else {
                    return respuesta;
                }
            }

            return respuesta;
        }

    }
}
