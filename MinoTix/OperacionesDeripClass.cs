/****************************************************************

@Descripción:	Objeto para hacer la lógica de Derip

*****************************************************************/
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using ConsoleUtilityLibrary;

namespace MinoTix
{
    /// <summary>
    /// Controlador de operaciones para Derip
    /// </summary>
    public class OperacionesDeripClass
    {
        #region Variables
        /// <summary>
        /// Reaches openssl only through the CLAVE_KEY environment variable that ExecBat sets, and
        /// is also used by SelloSha1 to open the .p12. The generated batch text refers to
        /// env:CLAVE_KEY, not to this value.
        /// </summary>
        private string _passKey = string.Empty;                // Password de el key de un cliente
        /// <summary>
        /// Base name for the .cer, .p12, .pfx, .bat and their PEM copies. SelloSha1 can shorten it
        /// in place by cutting from the last underscore, and that shorter name stays for every
        /// later call on the same object.
        /// </summary>
        private string _nomCer = string.Empty;                 // Nombre del certificado
        /// <summary>
        /// Base name of the DER .key file and of the decrypted .key.pem and .pem copies that the
        /// generated batch writes next to it.
        /// </summary>
        private string _nomKey = string.Empty;                 // Nombre del key del cliente
        /// <summary>
        /// Subfolder of _pathApp that holds the certificate, the key and every file the batch
        /// generates; all such paths take the form _pathApp + _nomEmpresa + "\\" + name.
        /// </summary>
        private string _nomEmpresa = string.Empty;             // Nombre de la empresa / carpeta
        /// <summary>
        /// Handed to every UtilityClass instance that writes logs and output records; the
        /// constructor asserts write access on this path.
        /// </summary>
        private string _pathSalidaLog = string.Empty;          // Path de salida de los resultados
        private string _pathApp = string.Empty;                // Path en donde estan los certificados y xslt's
        private string _strXsd = string.Empty;                 // Adendum xsd usado
        /// <summary>
        /// Filled by ValidarSchema and its validation handler; an empty value after reading means
        /// the file passed, so it has to be cleared before each validation.
        /// </summary>
        private string _ResultMessage = string.Empty;
        /// <summary>
        /// Set only by a successful HacerDerip; ResultadosDerip explains the slot meanings.
        /// </summary>
        private string[] _resultadosDerip = null;
        /// <summary>
        /// Signed XML text: the input with the certificate number, the base64 certificate and the
        /// seal inserted.
        /// </summary>
        private StringBuilder _datosXmlNuevos = null;
        /// <summary>
        /// Original string built from the temporary file in HacerDerip; it is the text that is
        /// signed and it goes into slot 2 of the results.
        /// </summary>
        private string _cadenaOriginal = string.Empty;
        /// <summary>
        /// Base64 RSA-SHA1 signature of _cadenaOriginal, or empty when signing failed.
        /// </summary>
        private string _sello = string.Empty;                  // Sello a usar
        /// <summary>
        /// Two entries from Certificado(): [0] the certificate number decoded from the serial, [1]
        /// the raw certificate in base64. Null when reading or a date check failed.
        /// </summary>
        private string[] _certificado = null;          // Certificado a usar
        /// <summary>
        /// Chosen by CadenaOriginalTimbre or HacerDerip and read by CadenaOriginal, so one of them
        /// must run first. The value remains after the call and is reused by any later direct call
        /// to CadenaOriginal.
        /// </summary>
        private string _strXslt = string.Empty; // Adendum xslt usado
        /// <summary>
        /// This holds the code of the last failure. It is never reset to 0 by this class.
        /// </summary>
        private int _error = 0;                 // Indica un error.
        /// <summary>
        /// Issue date text from the FechaExp attribute with 'T' turned into a space and "-06:00"
        /// removed; Certificado parses it to compare with the certificate's expiry.
        /// </summary>
        private string _fechaExp = string.Empty;// Fecha de expedición de los documentos
        /// <summary>
        /// Year taken from the part of FechaExp before the first '-'; ObtenerFechaExp requires it
        /// to parse and be greater than zero.
        /// </summary>
        private int _anoExp = 0;
        #endregion

        #region Propiedades
        //---------------------------------------------------------------------+
        //Descripción: Propiedad para datos XML nuevos con sello
        //---------------------------------------------------------------------+
        public StringBuilder DatosXmlNuevos
        {
            // Written by HacerDerip only when a seal was produced, so a failed call leaves
            // whatever an earlier call or this setter stored.
            get { return _datosXmlNuevos; }
            set { _datosXmlNuevos = value; }
        }
        //---------------------------------------------------------------------+
        //Descripción: Propiedad con los resultados, en este orden:
        // 0. FechaHora de timbrado
        // 1. UUID
        // 2. CadenaOriginal
        // 3. Certificado en base 64
        // 4. Sello
        // 5. Número de certificado
        //---------------------------------------------------------------------+
        public string[] ResultadosDerip
        {
            // The array has ten slots, but HacerDerip fills only 0 to 5: slots 0 and 1 are empty
            // strings there and slots 6 to 9 stay null. A later failed HacerDerip keeps the
            // previous array.
            get { return _resultadosDerip; }
        }
        //---------------------------------------------------------------------+
        //Descripción: Propiedad que indica si hubo error al hacer algun método
        //---------------------------------------------------------------------+
        public int Error
        {
            // Each failing private step stores its UtilityClass.ERRORES code here, so after a
            // false result the caller can tell which stage failed. Since success writes nothing, a
            // value of 0 only means no failure if the caller cleared it before the call.
            get { return _error; }
            set { _error = value; }
        }
        #endregion

        #region Constructor
        //---------------------------------------------------------------------+
        //Descripción: Consturctor
        //---------------------------------------------------------------------+
        public OperacionesDeripClass(string appPath, string pathSalidaLog, string nomCer, string nomKey, string passKey, string nomEmpresa)
        {
            // The trailing backslash lets every later path be built by plain concatenation, for
            // example _pathApp + "cadenaoriginal_2_0.xslt" or _pathApp + _nomEmpresa + "\\" +
            // _nomCer + ".cer", so callers pass the folder without a final separator.
            _pathApp = appPath + "\\";
            _pathSalidaLog = pathSalidaLog;
            _nomCer = nomCer;
            _nomKey = nomKey;
            _passKey = passKey;
            _nomEmpresa = nomEmpresa;

            // Asserts write access to the output path through code access security; every
            // UtilityClass created in this class writes its logs and output records there.
            System.Security.Permissions.FileIOPermission fp = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Write, _pathSalidaLog);
            fp.Assert();
        }
        #endregion

        #region Metodos Públicos
        //---------------------------------------------------------------------+
        //Descripción: Método para validar xml contra xsd
        //---------------------------------------------------------------------+
        public bool ValidarSchema(string pathXml, StringBuilder xmlData, bool usarLocales)
        {
            // Starts false so that any early return or exception reports the file as not valid.
            bool flagValida = false;
            try
            {
                // Cleared first because ReaderValidationEventHandler appends instead of replacing;
                // a message left over from an earlier call would make a valid file fail.
                _ResultMessage = "";

                #region Leer si archivo existe
                // This return comes before the logging block at the end, so a missing file writes
                // no log or output record and only leaves its text in _ResultMessage.
                if (!File.Exists(pathXml))
                {
                    _ResultMessage = string.Format("Archivo '{0}' no existe.", pathXml);
                    return false;
                }
                #endregion

                #region Validar
                // The schema set is chosen from the text in xmlData, while the file actually read
                // is pathXml, so both must hold the same document.
                XmlReaderSettings configuraciones = new XmlReaderSettings();
                // Only documents that mention the retention schema can be validated; the
                // complement schemas are added to the same set, so elements in their namespaces
                // are checked as well.
                if (xmlData.ToString().Contains("retencionpagov1.xsd"))
                {
                    // Schemas.Add reads each .xsd from _pathApp at once; a missing or malformed
                    // schema file throws and is reported by the catch below as a validation error.
                    configuraciones.Schemas.Add(null, string.Format("{0}retencionpagov1.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}arrendamientoenfideicomiso.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}dividendos.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}enajenaciondeacciones.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}fideicomisonoempresarial.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}intereses.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}intereseshipotecarios.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}pagosaextranjeros.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}planesderetiro.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}premios.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}operacionesconderivados.xsd", _pathApp));
                    configuraciones.Schemas.Add(null, string.Format("{0}sectorfinanciero.xsd", _pathApp));
                }
                else
                {
                    #region Error
                    // This branch logs under cERROR_EN_XSLT and returns from inside the try, so
                    // the common error block at the end is not reached for it.
                    UtilityClass uc = new UtilityClass(_pathSalidaLog);
                    uc.GuardarLog("Problema al encontrar versión para xslt.", (UtilityClass.ERRORES.cERROR_EN_XSLT).ToString(), (int)UtilityClass.ERRORES.cERROR_EN_XSLT, true, true);
                    string[] datosSalida = {
                                                Convert.ToString((int)UtilityClass.ERRORES.cERROR_EN_XSLT),
                                                (UtilityClass.ERRORES.cERROR_EN_XSLT).ToString(),
                                                string.Empty
                                         };
                    // The output record holds the numeric code, the code's name and an empty
                    // detail field.
                    uc.GuardarSalida(datosSalida, null, null);
                    #endregion
                    return false;
                }

                // With ValidationType.Schema and a handler attached, schema errors go to the
                // handler instead of being thrown, so reading goes on to the end and every message
                // is collected.
                configuraciones.ValidationType = ValidationType.Schema;
                configuraciones.ValidationEventHandler += new ValidationEventHandler(ReaderValidationEventHandler);


                // El XML a validar
                XmlReader reader = XmlReader.Create(pathXml, configuraciones);
                // The empty loop body is intended: reading every node is what drives the
                // validation. XML that is not well formed still throws here and ends in the catch.
                while (reader.Read()) { }

                #region Revisión de mensaje para determinar resultado
                // The result depends only on whether the handler wrote anything during the read.
                if (string.IsNullOrEmpty(_ResultMessage))
                    flagValida = true;
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // ex.ToString() carries the exception type, message and stack trace, so the logged
                // detail is complete.
                _ResultMessage = "Error al validar el XML:" + ex.ToString();
                flagValida = false;
            }
            #region Guardar resultados
            // Runs after a finished validation with errors or after an exception; it logs under
            // cERROR_EN_XML_ADDENDA and puts the collected text in the output record's detail
            // field.
            if (!string.IsNullOrEmpty(_ResultMessage))
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(_ResultMessage, (UtilityClass.ERRORES.cERROR_EN_XML_ADDENDA).ToString(), (int)UtilityClass.ERRORES.cERROR_EN_XML_ADDENDA, true, true);
                string[] datosSalida = {
                                            Convert.ToString((int)UtilityClass.ERRORES.cERROR_EN_XML_ADDENDA),
                                            (UtilityClass.ERRORES.cERROR_EN_XML_ADDENDA).ToString(),
                                            _ResultMessage
                                       };
                uc.GuardarSalida(datosSalida, null, null);
                #endregion
            }
            #endregion

            // ValidarSchema does not set _error; its failures appear only in this return value,
            // the log and the output record.
            return flagValida;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para revisar un xml
        //---------------------------------------------------------------------+
        private void ReaderValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Called once per validation error; messages are joined with no separator between
            // them.
            _ResultMessage += e.Message;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método que regresa cadena Original
        // código -9 error
        //---------------------------------------------------------------------+
        public string CadenaOriginal(string pathXml)
        {
            // _strXslt must already be chosen by CadenaOriginalTimbre or HacerDerip; this only
            // prefixes it with the application folder.
            string xsltPth = _pathApp + _strXslt;
            // Stays empty when any step throws, and HacerDerip treats the empty string as the sign
            // that no original string could be built.
            string cadenaOriginal = string.Empty;

            try
            {
                XPathDocument xpd;
                XslCompiledTransform xslt;
                MemoryStream stream;
                XmlTextWriter xmlWriter;
                StreamReader streamR;


                // The XPathDocument loads the whole file into memory, so the reader and the file
                // are released before the stylesheet runs.
                using (XmlReader xmlReader = XmlReader.Create(pathXml))
                    xpd = new XPathDocument(xmlReader);
                xslt = new XslCompiledTransform();
                xslt.Load(xsltPth);
                stream = new MemoryStream();
                // A null encoding makes the XmlTextWriter write UTF-8, which matches the UTF-8
                // StreamReader used below to read the result back.
                xmlWriter = new XmlTextWriter(stream, null);
                // The stylesheet writes the original string as its output; no argument list is
                // passed.
                xslt.Transform(xpd, null, xmlWriter);
                // The writer left the position at the end of the stream, so it is rewound before
                // the result is read back.
                stream.Position = 0;

                streamR = new StreamReader(stream, System.Text.Encoding.UTF8);
                // Entities are replaced in a fixed order starting with "&amp;", so "&amp;lt;" ends
                // up as "<". Leading and trailing whitespace is removed.
                cadenaOriginal = VerificarCadena(streamR.ReadToEnd());
                streamR.Close();
                streamR.Dispose();
                streamR = null;
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;
            }
            catch (IOException xmlex)
            {
                #region Error
                // The catches differ only in the exception type: each one logs message and stack
                // trace under cERROR_CADENA_ORIGINAL, sets _error, and leaves the returned string
                // empty.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", xmlex.Message, xmlex.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            catch (XPathException ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            catch (XsltCompileException xsltex)
            {
                #region Error
                // XsltCompileException derives from XsltException, so this catch has to come
                // before that one; C# rejects the opposite order.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", xsltex.Message, xsltex.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            catch (XsltException exx)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", exx.Message, exx.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            catch (XmlException xmle)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", xmle.Message, xmle.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            catch (Exception exc)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}", exc.Message, exc.StackTrace), (UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL).ToString(), (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL;
                #endregion
            }
            // Empty on failure; otherwise the transform output with entities replaced and trimmed.
            return cadenaOriginal;
        }
        //---------------------------------------------------------------------+
        //Descripción: Obtiene la ruta el archivo xslt a usar y manda a llamar CadenaOriginal
        //---------------------------------------------------------------------+
        public string CadenaOriginalTimbre(string pathXml, StringBuilder xmlData)
        {
            // Fixed to true, so the _local stylesheets are the ones picked for versions 3.2 and
            // 3.3.
            bool usarLocales = true;
            string datosXML = xmlData.ToString();
            // Schema names are tested in this order and the first match wins: text that contains
            // both "cfdv33.xsd" and "nomina12.xsd" gets cadenaoriginal_3_3_local.xslt. "cfdv3.xsd"
            // does not match "cfdv32.xsd", because the character after "cfdv3" there is '2'. With
            // no match the method returns empty without logging or setting _error, and _strXslt
            // keeps its earlier value.
            if (datosXML.Contains("cfdv2.xsd"))
                _strXslt = "cadenaoriginal_2_0.xslt";
            else if (datosXML.Contains("cfdv3.xsd"))
                _strXslt = "cadenaoriginal_3_0.xslt";
            else if (datosXML.Contains("cfdv22.xsd"))
                _strXslt = "cadenaoriginal_2_2.xslt";
            else if (datosXML.Contains("cfdv32.xsd"))
            {
                if (usarLocales)
                    _strXslt = "cadenaoriginal_3_2_local.xslt";
                else
                    _strXslt = "cadenaoriginal_3_2.xslt";
            }
            else if (datosXML.Contains("cfdv33.xsd"))
            {
                if (usarLocales)
                    _strXslt = "cadenaoriginal_3_3_local.xslt";
                else
                    _strXslt = "cadenaoriginal_3_3.xslt";
            }
            else if (datosXML.Contains("TimbreFiscalDigital.xsd"))
                _strXslt = "cadenaoriginal_TFD_1_0.xslt";
            else if (datosXML.Contains("TimbreFiscalDigitalv11.xsd"))
                _strXslt = "cadenaoriginal_TFD_1_1.xslt";
            else if (datosXML.Contains("nomina11.xsd"))
                _strXslt = "cadenaoriginal_nomina11.xslt";
            else if (datosXML.Contains("nomina12.xsd"))
                _strXslt = "cadenaoriginal_nomina12.xslt";
            else if (datosXML.Contains("ComercioExterior10.xsd"))
                _strXslt = "ComercioExterior10.xslt";
            else if (datosXML.Contains("ComercioExterior11.xsd"))
                _strXslt = "ComercioExterior11.xslt";
            else
                return string.Empty;
            // The chosen stylesheet stays in _strXslt, so a later direct call to CadenaOriginal
            // uses it too.
            return CadenaOriginal(pathXml);
        }
        //---------------------------------------------------------------------+
        //Descripción: Método que recibe una cadena y reemplaza las entidades
        // por sus caracteres
        //---------------------------------------------------------------------+
        public string VerificarCadena(string strCadena)
        {
            // Null and "" both give "", so a caller cannot tell them apart.
            if (string.IsNullOrEmpty(strCadena))
                return string.Empty;

            // Each Contains check only skips a Replace that would change nothing; the result is
            // the same either way.
            if (strCadena.Contains("&amp;"))
                strCadena = strCadena.Replace("&amp;", "&");

            if (strCadena.Contains("&quot;"))
                strCadena = strCadena.Replace("&quot;", "\"");

            if (strCadena.Contains("&lt;"))
                strCadena = strCadena.Replace("&lt;", "<");

            if (strCadena.Contains("&gt;"))
                strCadena = strCadena.Replace("&gt;", ">");

            // "&apos;" becomes a backtick here, not a straight apostrophe.
            if (strCadena.Contains("&apos;"))
                strCadena = strCadena.Replace("&apos;", "`");

            // These short names are not XML entities; each one maps to one accented letter, and
            // matching is case-sensitive, so "&A;" gives "Á" while "&a;" gives "á".
            if (strCadena.Contains("&A;"))
                strCadena = strCadena.Replace("&A;", "Á");

            if (strCadena.Contains("&a;"))
                strCadena = strCadena.Replace("&a;", "á");

            if (strCadena.Contains("&E;"))
                strCadena = strCadena.Replace("&E;", "É");

            if (strCadena.Contains("&e;"))
                strCadena = strCadena.Replace("&e;", "é");

            if (strCadena.Contains("&I;"))
                strCadena = strCadena.Replace("&I;", "Í");

            if (strCadena.Contains("&i;"))
                strCadena = strCadena.Replace("&i;", "í");

            if (strCadena.Contains("&O;"))
                strCadena = strCadena.Replace("&O;", "Ó");

            if (strCadena.Contains("&o;"))
                strCadena = strCadena.Replace("&o;", "ó");

            if (strCadena.Contains("&U;"))
                strCadena = strCadena.Replace("&U;", "Ú");

            if (strCadena.Contains("&u;"))
                strCadena = strCadena.Replace("&u;", "ú");

            // The earlier "&E;" step does not touch "&ENE;", because that pattern needs the
            // semicolon right after the E.
            if (strCadena.Contains("&ENE;"))
                strCadena = strCadena.Replace("&ENE;", "Ñ");

            if (strCadena.Contains("&ene;"))
                strCadena = strCadena.Replace("&ene;", "ñ");

            strCadena = strCadena.Trim();
            return strCadena;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para hacer el proceso de derip
        //---------------------------------------------------------------------+
        public bool HacerDerip(StringBuilder xmlData, string pathXml, bool usarLocales)
        {
            // False on every failure path; only a produced seal sets it to true.
            bool retVal = false;
            string datosXML = xmlData.ToString();
            #region Nombre de xslt
            // Only retention documents are accepted here; usarLocales chooses between
            // retenciones_local.xslt and retenciones.xslt.
            if (datosXML.Contains("retencionpagov1.xsd"))
            {
                if (usarLocales)
                    _strXslt = "retenciones_local.xslt";
                else
                    _strXslt = "retenciones.xslt";
            }
            else
            {
                #region Error
                // This failure is logged, but _error is not set and no output record is written,
                // unlike the later steps.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog("Problema al encontrar versión para xslt.", (UtilityClass.ERRORES.cERROR_EN_XSLT).ToString(), (int)UtilityClass.ERRORES.cERROR_EN_XSLT, true, true);
                #endregion
                return retVal;
            }
            #endregion
            #region Obtener fecha de expedición del XML
            // Must run before Certificado, which parses the _fechaExp set here to check the
            // certificate's expiry.
            if (ObtenerFechaExp(xmlData))
            {
                #region Sacar certificado
                // Null when the .cer could not be read, is not active yet, or expires before the
                // issue date; in that case no file is written and false is returned.
                _certificado = Certificado();
                if (_certificado != null)
                {
                    // Whichever of the two digit strings is found first is replaced everywhere by
                    // the certificate number; the second is looked for only when the first is
                    // absent.
                    if (datosXML.Contains("01234567890123456789"))
                        datosXML = datosXML.Replace("01234567890123456789", _certificado[0]);
                    else if (datosXML.Contains("12345678901234567890"))
                        datosXML = datosXML.Replace("12345678901234567890", _certificado[0]);
                    // The +7 skips the six characters of " Cert=" and the opening quote, so the
                    // base64 text lands inside the quotes. For example, " Cert=\"\"" found at
                    // index 100 gives an insert at 107, between the two quotes; the attribute must
                    // already be present with an empty value.
                    int indexCert = datosXML.IndexOf(" Cert=");
                    datosXML = datosXML.Insert(indexCert + 7, _certificado[1]);

                    string fileName = Path.GetFileNameWithoutExtension(pathXml);
                    // Only the file name takes the suffix; the folders stay as they are. The
                    // temporary file is written next to the original.
                    string pathXmlTemp = Path.Combine(Path.GetDirectoryName(pathXml), fileName + "_TEMP" + Path.GetExtension(pathXml));

                    // CadenaOriginal reads from a path, so the modified text is saved first; the
                    // original string thus includes the certificate number and certificate just
                    // inserted.
                    File.WriteAllText(pathXmlTemp, datosXML);

                    #region Cadena y sello
                    // The stylesheet chosen above decides the output; on failure this is empty and
                    // _error holds cERROR_CADENA_ORIGINAL.
                    _cadenaOriginal = CadenaOriginal(pathXmlTemp);
                    #endregion

                    // An empty original string (the transform failed) is not signed.
                    _sello = string.IsNullOrEmpty(_cadenaOriginal) ? string.Empty : SelloSha1(_cadenaOriginal);

                    if (!string.IsNullOrEmpty(_sello))
                    {
                        // Same offset rule as for Cert: "Sello=" has six characters, so +7 places
                        // the seal just after the opening quote.
                        int indexSello = datosXML.IndexOf("Sello=");
                        datosXML = datosXML.Insert(indexSello + 7, _sello);
                        // This is the text with both certificate data and seal; the temporary file
                        // on disk never gets the seal.
                        _datosXmlNuevos = new StringBuilder(datosXML);

                        #region Armar arreglo con resultados
                        _resultadosDerip = new string[10];

                        _resultadosDerip[0] = string.Empty; //FechaTimbrado --> La pongo despues en CFD
                        _resultadosDerip[1] = string.Empty; //UUID --> La pongo despues en CFD
                        // Slot 2 is the signed string, slot 3 the base64 certificate, slot 4 the
                        // seal and slot 5 the certificate number.
                        _resultadosDerip[2] = _cadenaOriginal;
                        _resultadosDerip[3] = _certificado[1];
                        _resultadosDerip[4] = _sello;
                        _resultadosDerip[5] = _certificado[0];
                        #endregion
                        retVal = true;
                    }

                    #region Eliminar
                    // Runs whether or not a seal was produced, so the temporary file does not stay
                    // on disk after either outcome.
                    File.Delete(pathXmlTemp);
                    #endregion
                }
                #endregion

            }
            #endregion

            return retVal;
        }
        #endregion

        #region Privados
        //---------------------------------------------------------------------+
        //Descripción: Método para obtener la fecha de expedicón del xml
        //---------------------------------------------------------------------+
        private bool ObtenerFechaExp(StringBuilder xmlData)
        {
            bool flagOperacion = false;
            try
            {
                #region Extraer Fecha
                string xml = xmlData.ToString();
                // 10 is the length of the token FechaExp=" so indexCad + 10 is the first character
                // of the value, and indexCad2 is the closing quote searched from there.
                int indexCad = xml.IndexOf("FechaExp=\"");
                int indexCad2 = xml.IndexOf("\"", indexCad + 10);
                StringBuilder fecha = new StringBuilder(xml.Substring(indexCad + 10, indexCad2 - (indexCad + 10)));

                string[] fechaSeparada = null;
                char[] charSeparadoFechaHora = new char[] { 'T' };
                // 'T' becomes a space and only the literal "-06:00" suffix is removed; for example
                // "yyyy-MM-ddTHH:mm:ss-06:00" becomes "yyyy-MM-dd HH:mm:ss", while any other
                // offset stays in the text.
                StringBuilder _fechaFinal = new StringBuilder(fecha.ToString().Replace('T', ' ').Replace("-06:00", string.Empty));

                // An empty value such as FechaExp="" is logged under cERROR_FECHA_EXP and returns
                // false before the year is checked.
                if (!string.IsNullOrEmpty(fecha.ToString()))
                {
                    _fechaExp = _fechaFinal.ToString();
                    flagOperacion = true;
                }
                else
                {

                    #region Error
                    UtilityClass uc = new UtilityClass(_pathSalidaLog);
                    uc.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}", fecha), (UtilityClass.ERRORES.cERROR_FECHA_EXP).ToString(), (int)UtilityClass.ERRORES.cERROR_FECHA_EXP, true, true);
                    _error = (int)UtilityClass.ERRORES.cERROR_FECHA_EXP;
                    #endregion
                    return flagOperacion;
                }

                char[] charSeparado = new char[] { '-' };
                // The split uses the raw value, so element 0 is the year; a value with no '-'
                // yields the whole value as element 0.
                fechaSeparada = fecha.ToString().Split(charSeparado);

                // The single & evaluates both sides, so Convert.ToInt32 runs even on empty text;
                // empty or non-numeric text throws FormatException, which lands in the general
                // catch.
                if (!string.IsNullOrEmpty(fechaSeparada[0]) & Convert.ToInt32(fechaSeparada[0]) > 0)
                {
                    _anoExp = Convert.ToInt32(fechaSeparada[0]);
                    flagOperacion = true;
                }
                else
                {
                    #region Error
                    UtilityClass uc = new UtilityClass(_pathSalidaLog);
                    uc.GuardarLog(string.Format("Problema al obtener año de expedición, {0}", fecha), (UtilityClass.ERRORES.cERROR_FECHA_EXP).ToString(), (int)UtilityClass.ERRORES.cERROR_FECHA_EXP, true, true);
                    _error = (int)UtilityClass.ERRORES.cERROR_FECHA_EXP;
                    #endregion
                }
                #endregion
            }
            catch (IOException ex)
            {
                #region Error
                // Exceptions from the substring or the year conversion end in these catches, which
                // differ only in type: each logs message and stack trace under cERROR_FECHA_EXP
                // and sets _error.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}", ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_FECHA_EXP).ToString(), (int)UtilityClass.ERRORES.cERROR_FECHA_EXP, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_FECHA_EXP;
                #endregion
            }
            catch (NullReferenceException nrex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}", nrex.Message, nrex.StackTrace), (UtilityClass.ERRORES.cERROR_FECHA_EXP).ToString(), (int)UtilityClass.ERRORES.cERROR_FECHA_EXP, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_FECHA_EXP;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}", ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_FECHA_EXP).ToString(), (int)UtilityClass.ERRORES.cERROR_FECHA_EXP, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_FECHA_EXP;
                #endregion
            }
            return flagOperacion;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método que arma cert serie y cert base64
        //---------------------------------------------------------------------+
        private string[] Certificado()
        {
            string serie = string.Empty;
            string octeto = string.Empty;
            string noCertificado = string.Empty;
            string[] noCertBase64 = null;
            X509Certificate xc = null;
            try
            {
                // The .cer is read from the company folder: _pathApp + _nomEmpresa + "\\" +
                // _nomCer + ".cer".
                xc = new X509Certificate(_pathApp + _nomEmpresa + "\\" + _nomCer + ".cer");
                serie = xc.GetSerialNumberString();

                // Convert.ToDateTime follows the current culture; _fechaExp has the form left by
                // ObtenerFechaExp.
                DateTime fechaExp = Convert.ToDateTime(_fechaExp);
                DateTime fechaVencimiento = Convert.ToDateTime(xc.GetExpirationDateString());
                DateTime fechaActivacion = Convert.ToDateTime(xc.GetEffectiveDateString());


                // CompareTo greater than -1 means the local clock is on or after the activation
                // date.
                if (DateTime.Now.CompareTo(fechaActivacion) > -1)
                {
                    // The expiry is compared with the document's issue date, not with the current
                    // time, so a document dated before expiry passes even when it is signed later.
                    int flgVencimiento = fechaVencimiento.CompareTo(fechaExp);
                    if (flgVencimiento > -1)
                    {

                        // The serial is hex text; each pair of digits becomes one character. For
                        // example "3330" gives 0x33 '3' then 0x30 '0', so the number is "30". An
                        // odd-length serial makes Substring(0, 2) throw on the last digit and ends
                        // in the general catch.
                        while (serie.Length > 0)
                        {
                            octeto = Convert.ToChar(Convert.ToUInt32(serie.Substring(0, 2), 16)).ToString();
                            noCertificado += octeto;
                            serie = serie.Substring(2, serie.Length - 2);
                        }

                        noCertBase64 = new string[2];
                        noCertBase64[0] = noCertificado;
                        // GetRawCertData returns the DER bytes of the certificate, stored here as
                        // base64 for the Cert attribute.
                        noCertBase64[1] = Convert.ToBase64String(xc.GetRawCertData());
                    }
                    else
                    {
                        #region Error
                        UtilityClass uc = new UtilityClass(_pathSalidaLog);
                        uc.GuardarLog(string.Format("El certificado {0} esta vencido, fecha de vencimiento: {1}", _nomCer, fechaVencimiento.ToShortDateString()), (UtilityClass.ERRORES.cERROR_CERT_VENCIDO).ToString(), (int)UtilityClass.ERRORES.cERROR_CERT_VENCIDO, true, true);
                        _error = (int)UtilityClass.ERRORES.cERROR_CERT_VENCIDO;
                        #endregion
                    }
                }
                else
                {
                    #region Error
                    // The not-yet-active case reuses the cERROR_CERT_VENCIDO code, so _error alone
                    // does not tell it apart from an expired certificate.
                    UtilityClass uc = new UtilityClass(_pathSalidaLog);
                    uc.GuardarLog(string.Format("El certificado {0} aun no esta activo, fecha de activación: {1}", _nomCer, fechaActivacion.ToShortDateString()), UtilityClass.ERRORES.cERROR_CERT_VENCIDO.ToString(), (int)UtilityClass.ERRORES.cERROR_CERT_VENCIDO, true, true);
                    _error = (int)UtilityClass.ERRORES.cERROR_CERT_VENCIDO;
                    #endregion

                }
            }
            catch (DirectoryNotFoundException dnf)
            {
                #region Error
                // DirectoryNotFoundException derives from IOException, so it has to be caught
                // first; each catch logs under cERROR_CERTIFICADO, sets _error and leaves the
                // result null.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}", _nomCer, dnf.Message, dnf.StackTrace), UtilityClass.ERRORES.cERROR_CERTIFICADO.ToString(), (int)UtilityClass.ERRORES.cERROR_CERTIFICADO, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CERTIFICADO;
                #endregion
            }
            catch (IOException ioe)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}", _nomCer, ioe.Message, ioe.StackTrace), (UtilityClass.ERRORES.cERROR_CERTIFICADO).ToString(), (int)UtilityClass.ERRORES.cERROR_CERTIFICADO, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CERTIFICADO;
                #endregion
            }
            catch (NullReferenceException nrex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}", _nomCer, nrex.Message, nrex.StackTrace), (UtilityClass.ERRORES.cERROR_CERTIFICADO).ToString(), (int)UtilityClass.ERRORES.cERROR_CERTIFICADO, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CERTIFICADO;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}", _nomCer, ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_CERTIFICADO).ToString(), (int)UtilityClass.ERRORES.cERROR_CERTIFICADO, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_CERTIFICADO;
                #endregion
            }
            finally
            {
                xc = null;
            }
            return noCertBase64;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para obtener el sello Sha1, manda a llamar ExecBat
        //---------------------------------------------------------------------+
        private string SelloSha1(string cadenaOriginal)
        {
            string nuevoSello = string.Empty;
            // The .p12 is expected in the company folder under the certificate name; the batch
            // built by HacerBat is what produces it.
            string pathp12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);
            try
            {
                // When the .p12 already exists no batch is built or run, and signing starts at
                // once.
                if (!File.Exists(pathp12))
                {
                    // If writing the batch fails, the empty seal is returned at once and _error
                    // holds cERROR_HACER_BAT.
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            #region Buscar BAT o borrar textInfo al final
                            UtilityClass uc = new UtilityClass(_pathSalidaLog);
                            // The notice is logged with the literal code -5 and is not stored in
                            // _error.
                            uc.GuardarLog("No se ejecuto el BAT, buscando el p12 de instalacion.", "BUSCANDO BAT:", -5, false, true);

                            // Retry: cut _nomCer from its last '_' to the end, for example
                            // "ABC_01" becomes "ABC", and call this method again with the shorter
                            // name. The loop ends when a .p12 is found or a batch runs; with no
                            // underscore left, LastIndexOf gives -1, Remove throws, and the
                            // general catch ends it. The change to _nomCer is kept for later
                            // calls.
                            int indGuionBajo = _nomCer.LastIndexOf('_');
                            _nomCer = _nomCer.Remove(indGuionBajo, _nomCer.Length - indGuionBajo);
                            nuevoSello = SelloSha1(cadenaOriginal);
                            return nuevoSello;
                            #endregion
                        }
                    }
                    else
                        return nuevoSello;
                }

                // Loads the .p12 with the key password; a private key of another type than
                // RSACryptoServiceProvider makes the cast throw, and that lands in the general
                // catch.
                X509Certificate2 cert = new X509Certificate2(pathp12, _passKey);
                RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;
                SHA1CryptoServiceProvider objSha1 = new SHA1CryptoServiceProvider();
                // SignData hashes the UTF-8 bytes of the original string with SHA-1 and signs the
                // hash with PKCS#1 v1.5 padding; the signature is stored as base64.
                byte[] firma = rsa.SignData(Encoding.UTF8.GetBytes(cadenaOriginal), objSha1);
                nuevoSello = Convert.ToBase64String(firma);
            }
            catch (DirectoryNotFoundException dnf)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}", dnf.Message, dnf.StackTrace), (UtilityClass.ERRORES.cERROR_SELLO_DIGITAL).ToString(), (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL;
                #endregion
            }
            catch (IOException ioex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}", ioex.Message, ioex.StackTrace), (UtilityClass.ERRORES.cERROR_SELLO_DIGITAL).ToString(), (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL;
                #endregion
            }
            catch (NullReferenceException nrex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}", nrex.Message, nrex.StackTrace), (UtilityClass.ERRORES.cERROR_SELLO_DIGITAL).ToString(), (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}", ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_SELLO_DIGITAL).ToString(), (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_SELLO_DIGITAL;
                #endregion
            }

            // Empty on any failure; HacerDerip then skips inserting the seal and returns false.
            return nuevoSello;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para corres un .bat
        //---------------------------------------------------------------------+
        private bool ExecBat()
        {
            bool flagExitoOperacion = false;
            string _output = string.Empty;
            string _salidaError = string.Empty;
            try
            {
                // Runs the batch named after _nomCer from _pathApp with no window, capturing both
                // output streams.
                Process proc = new Process();
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.FileName = string.Format("{0}{1}.bat", _pathApp, _nomCer);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardError = true;
                // The password reaches openssl only through this variable; setting
                // EnvironmentVariables needs UseShellExecute false, as set above.
                proc.StartInfo.EnvironmentVariables["CLAVE_KEY"] = _passKey;
                proc.Start();
                // Standard output is read fully and not examined; only standard error decides the
                // outcome.
                _output = proc.StandardOutput.ReadToEnd();
                _salidaError = proc.StandardError.ReadToEnd();
                _salidaError = _salidaError.Trim();
                proc.WaitForExit();
                proc.Close();

                // Empty error text counts as success; otherwise only the two exact messages listed
                // are accepted. Any other text logs cERROR_EJEC_BAT, sets _error and removes the
                // generated files. The process exit code is not checked.
                if (!string.IsNullOrEmpty(_salidaError))
                    if ((!_salidaError.Equals("Loading 'screen' into random state - done\r\nLoading 'screen' into random state - done\r\nMAC verified OK"))
                        & (!_salidaError.Equals("Loading 'screen' into random state - done\r\nLoading 'screen' into random state - done")))
                    {
                        #region Error
                        UtilityClass uc = new UtilityClass(_pathSalidaLog);
                        uc.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}", _nomCer, _salidaError), (UtilityClass.ERRORES.cERROR_EJEC_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_EJEC_BAT, true, true);
                        _error = (int)UtilityClass.ERRORES.cERROR_EJEC_BAT;
                        #endregion

                        // Removing partial outputs keeps a half-made .p12 from being found by the
                        // File.Exists check in SelloSha1 on a later call.
                        EliminarArchivosDelBat();
                    }
                    else
                        flagExitoOperacion = true;
                else
                    flagExitoOperacion = true;
            }
            catch (FileNotFoundException fnfe)
            {
                #region Error
                // Both catches log under cERROR_EJEC_BAT, set _error and return false.
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}--{2}", _nomCer, fnfe.Message, fnfe.StackTrace), (UtilityClass.ERRORES.cERROR_EJEC_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_EJEC_BAT, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_EJEC_BAT;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}--{2}", _nomCer, ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_EJEC_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_EJEC_BAT, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_EJEC_BAT;
                #endregion
            }
            return flagExitoOperacion;
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para eliminar archivos del BAT
        //---------------------------------------------------------------------+
        private void EliminarArchivosDelBat()
        {
            // Any error while deleting is swallowed, so this cleanup does not change the caller's
            // result.
            try
            {
                // Deletes the generated .p12, .p12.pem, .key.pem, .cer.pem, the certificate and
                // key .pem files and the .pfx; the .pfx.pem read by ObtenerCadenaPfx and the .bat
                // itself are kept.
                if (File.Exists(string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer));

                if (File.Exists(string.Format("{0}{1}\\{2}.p12.pem", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.p12.pem", _pathApp, _nomEmpresa, _nomCer));

                if (File.Exists(string.Format("{0}{1}\\{2}.key.pem", _pathApp, _nomEmpresa, _nomKey)))
                    File.Delete(string.Format("{0}{1}\\{2}.key.pem", _pathApp, _nomEmpresa, _nomKey));

                if (File.Exists(string.Format("{0}{1}\\{2}.cer.pem", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.cer.pem", _pathApp, _nomEmpresa, _nomCer));

                if (File.Exists(string.Format("{0}{1}\\{2}.pem", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.pem", _pathApp, _nomEmpresa, _nomCer));

                if (File.Exists(string.Format("{0}{1}\\{2}.pem", _pathApp, _nomEmpresa, _nomKey)))
                    File.Delete(string.Format("{0}{1}\\{2}.pem", _pathApp, _nomEmpresa, _nomKey));

                if (File.Exists(string.Format("{0}{1}\\{2}.pfx", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.pfx", _pathApp, _nomEmpresa, _nomCer));
            }
            catch { }
        }
        //---------------------------------------------------------------------+
        //Descripción: Método para obtener la cadena del pfx en base 64
        //---------------------------------------------------------------------+
        public string ObtenerCadenaPfx()
        {
            StringBuilder _certificadoB64 = null;
            // The format uses arguments 0, 1 and 3, so the path is _pathApp + _nomEmpresa + "\\" +
            // _nomCer + ".pfx.pem", the base64 file from the batch's last export step.
            string pathpfx = string.Format("{0}{1}\\{3}.pfx.pem", _pathApp, _nomEmpresa, _nomKey, _nomCer);
            try
            {
                // If HacerBat fails, ExecBat is skipped and reading continues, so a missing file
                // ends in the IOException catch; a failed ExecBat returns empty at once.
                if (!File.Exists(pathpfx))
                {
                    if (HacerBat())
                        if (!ExecBat())
                            return string.Empty;
                }

                StreamReader stR = new StreamReader(pathpfx, Encoding.UTF8);
                using (stR)
                {
                    _certificadoB64 = null;
                    _certificadoB64 = new StringBuilder(stR.ReadToEnd());
                    stR.Close();
                }
                // Removes line feeds from the base64 text that openssl wraps; carriage returns are
                // left.
                _certificadoB64.Replace("\n", string.Empty);
            }
            catch (DirectoryNotFoundException dnf)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}", dnf.Message, dnf.StackTrace), (UtilityClass.ERRORES.cERROR_B64_PFX).ToString(), (int)UtilityClass.ERRORES.cERROR_B64_PFX, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_B64_PFX;
                #endregion
            }
            catch (IOException ioex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}", ioex.Message, ioex.StackTrace), (UtilityClass.ERRORES.cERROR_B64_PFX).ToString(), (int)UtilityClass.ERRORES.cERROR_B64_PFX, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_B64_PFX;
                #endregion
            }
            catch (NullReferenceException nrex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}", nrex.Message, nrex.StackTrace), (UtilityClass.ERRORES.cERROR_B64_PFX).ToString(), (int)UtilityClass.ERRORES.cERROR_B64_PFX, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_B64_PFX;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}", ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_B64_PFX).ToString(), (int)UtilityClass.ERRORES.cERROR_B64_PFX, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_B64_PFX;
                #endregion
            }
            // Empty on any failure, otherwise the base64 .pfx as one line.
            return _certificadoB64 == null ? string.Empty : _certificadoB64.ToString();
        }
        //---------------------------------------------------------------------+
        //Descripción: Método HacerBat
        //---------------------------------------------------------------------+
        private bool HacerBat()
        {
            bool flagExito = false;
            try
            {
                // Overwrites _pathApp + _nomCer + ".bat" on each call; the commands expect openssl
                // itself in _pathApp.
                StreamWriter stw = new StreamWriter(_pathApp + _nomCer + ".bat", false);
                using (stw)
                {
                    // Later commands read what earlier ones wrote, so the order has to stay:
                    // decrypt the DER PKCS#8 key to PEM twice, convert the DER certificate to PEM
                    // twice, export .p12 and .pfx, dump the .p12 to PEM, then base64 the .pfx.
                    stw.WriteLine(string.Format("\"{0}openssl\" pkcs8 -inform DER -in \"{0}{1}\\{2}.key\" -passin env:CLAVE_KEY -out \"{0}{1}\\{2}.key.pem\"",
                        _pathApp, _nomEmpresa, _nomKey));

                    stw.WriteLine(string.Format("\"{0}openssl\" pkcs8 -inform DER -in \"{0}{1}\\{2}.key\" -passin env:CLAVE_KEY -out \"{0}{1}\\{2}.pem\"",
                        _pathApp, _nomEmpresa, _nomKey));

                    stw.WriteLine(string.Format("\"{0}openssl\" x509 -inform DER -in \"{0}{1}\\{2}.cer\" -out \"{0}{1}\\{2}.cer.pem\"",
                        _pathApp, _nomEmpresa, _nomCer));

                    stw.WriteLine(string.Format("\"{0}openssl\" x509 -inform DER -in \"{0}{1}\\{2}.cer\" -out \"{0}{1}\\{2}.pem\"",
                        _pathApp, _nomEmpresa, _nomCer));

                    // The .p12 comes from the .key.pem and .cer.pem pair and the .pfx from the
                    // .pem pair, both protected with the CLAVE_KEY password; SelloSha1 reads the
                    // .p12 and ObtenerCadenaPfx reads the base64 of the .pfx.
                    stw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -export -inkey \"{0}{1}\\{2}.key.pem\" -in \"{0}{1}\\{3}.cer.pem\" -out \"{0}{1}\\{3}.p12\" -passout env:CLAVE_KEY",
                        _pathApp, _nomEmpresa, _nomKey, _nomCer));

                    stw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -export -inkey \"{0}{1}\\{2}.pem\" -in \"{0}{1}\\{3}.pem\" -out \"{0}{1}\\{3}.pfx\" -passout env:CLAVE_KEY",
                        _pathApp, _nomEmpresa, _nomKey, _nomCer));

                    // -nodes writes the private key out of the .p12 without encryption; openssl
                    // takes the password from CLAVE_KEY, since the batch text holds only
                    // env:CLAVE_KEY references.
                    stw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -in \"{0}{1}\\{3}.p12\" -passin env:CLAVE_KEY -out \"{0}{1}\\{3}.p12.pem\" -nodes",
                        _pathApp, _nomEmpresa, _passKey, _nomCer));

                    stw.WriteLine(string.Format("\"{0}openssl\" base64 -in \"{0}{1}\\{3}.pfx\" -out \"{0}{1}\\{3}.pfx.pem\"",
                        _pathApp, _nomEmpresa, _passKey, _nomCer));
                    // The copies of the key without encryption are removed once the exports have read them.
                    stw.WriteLine(string.Format("del \"{0}{1}\\{2}.key.pem\" \"{0}{1}\\{2}.pem\" \"{0}{1}\\{3}.p12.pem\"",
                        _pathApp, _nomEmpresa, _nomKey, _nomCer));
                    stw.Flush();
                    stw.Close();
                }
                // True only means the batch file was written; none of its commands has run yet.
                flagExito = true;
            }
            catch (DirectoryNotFoundException dnf)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}", _nomCer, dnf.Message, dnf.StackTrace), (UtilityClass.ERRORES.cERROR_HACER_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_HACER_BAT, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_HACER_BAT;
                #endregion
            }
            catch (IOException ioex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}", _nomCer, ioex.Message, ioex.StackTrace), (UtilityClass.ERRORES.cERROR_HACER_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_HACER_BAT, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_HACER_BAT;
                #endregion
            }
            catch (Exception ex)
            {
                #region Error
                UtilityClass uc = new UtilityClass(_pathSalidaLog);
                uc.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}", _nomCer, ex.Message, ex.StackTrace), (UtilityClass.ERRORES.cERROR_HACER_BAT).ToString(), (int)UtilityClass.ERRORES.cERROR_HACER_BAT, true, true);
                _error = (int)UtilityClass.ERRORES.cERROR_HACER_BAT;
                #endregion
            }
            return flagExito;
        }
        #endregion
    }
}
