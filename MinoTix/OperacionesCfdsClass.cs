/*
 * Builds the original chain of an electronic invoice XML with an XSLT chosen from the schema names
 * the XML contains. It signs that chain with the RSA key in a company's .p12 file and writes the
 * certificate number, the certificate and the seal back into the XML file. HacerCFDs drives the
 * flow: it picks the transform, reads the issue date, loads and checks the .cer certificate,
 * patches the file on disk, then asks CadenaOriginal for the chain and SelloMD5 or SelloSha1 for
 * the seal. When the .p12 is missing, HacerBat writes a batch of OpenSSL commands that build it
 * from the .key and .cer files, and ExecBat runs that batch with the password in an environment
 * variable. State passes through fields, so ObtenerFechaExp must run before Certificado, and
 * _strXslt must be set before CadenaOriginal; most methods log failures through UtilityClass, set
 * Error and return false, null or an empty value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml;
using System.Windows.Forms;
using ConsoleUtilityLibrary;
using System.Security.Permissions;
using System.Web;
using System.Xml.Schema;

namespace MinoTix
{
    /// <summary>
    /// Holds one company's certificate, key and password names together with the results of the
    /// last sealing call. HacerCFDs overwrites the fields on every call, so read the results before
    /// sealing the next document with the same instance.
    /// </summary>
    public class OperacionesCfdsClass
    {
        #region Declaracion de  variables internas
        /// <summary>
        /// Password of the DER .key file. The batch also uses it as the export password of the
        /// .p12, receives it as CLAVE_KEY, and the signing methods use it to open the .p12.
        /// </summary>
        string _passKey = string.Empty;
        /// <summary>
        /// Base name of the certificate, without extension; the .cer, .p12, .pfx and .bat paths are
        /// built from it. SelloMD5 may replace it for a nested call and then puts it back.
        /// </summary>
        string _nomCer = string.Empty;
        /// <summary>
        /// Base name of the DER .key file in the company folder, which the batch reads.
        /// </summary>
        string _nomKey = string.Empty;
        /// <summary>
        /// Folder under the application path that holds the company's .cer and .key files and
        /// everything the batch generates; paths are built as _pathApp + _nomEmpresa + "\" + name.
        /// </summary>
        string _nomEmpresa = string.Empty;

        /// <summary>
        /// Handed to every UtilityClass created for log entries and output records.
        /// </summary>
        string _pathSalidaLog = string.Empty;
        /// <summary>
        /// Must end with a directory separator, because file paths are built by plain
        /// concatenation, e.g. "C:\App\" + "cadenaoriginal_3_3.xslt".
        /// </summary>
        string _pathApp = string.Empty;

        /// <summary>
        /// Issue date with its 'T' replaced by a space. ObtenerFechaExp sets it, and Certificado
        /// parses it to compare with the certificate's end date.
        /// </summary>
        string _fechaExp = string.Empty;
        /// <summary>
        /// XSLT file name chosen by HacerCFDs. CadenaOriginal loads it from the application folder,
        /// so it must be set before that call.
        /// </summary>
        string _strXslt = string.Empty;

        /// <summary>
        /// The last chain and seal built. Both persist between calls on the same instance.
        /// </summary>
        string _cadenaOriginal = string.Empty;
        string _sello = string.Empty;

        /// <summary>
        /// Issue year from ObtenerFechaExp. HacerCFDs uses it to choose the MD5 path (2010) or the
        /// SelloSha1 path (after 2010).
        /// </summary>
        int _anoExp;

        /// <summary>
        /// As returned by Certificado: [0] certificate number as text, [1] DER certificate in
        /// base64. Null when the certificate could not be read or its dates did not pass.
        /// </summary>
        string[] _certificado = null;
        /// <summary>
        /// Sealed XML text after a full sealing run. The chain-only branch and failed runs leave it
        /// as it was.
        /// </summary>
        StringBuilder _datosXmlNuevos = null;
        /// <summary>
        /// Ten slots. [2] holds the chain on every success; [3] certificate, [4] seal and [5]
        /// certificate number are filled only after sealing; [0] and [1] are empty strings and the
        /// rest stay null.
        /// </summary>
        string[] _resultadosCfd = null;

        // Variable para reconocer los errores durante el proceso
        int _error = 0;
        #endregion

        #region Propiedades
        /// <summary>
        /// Propiedad para la lectura de error
        /// </summary>
        public int Error
        {
            // Keeps the last error code any method set. Nothing in this class resets it to 0, so a
            // caller that reuses the instance clears it through the setter.
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Propiedad para la lectura de los resultados del CFD
        /// </summary>
        public string[] ResultadosCfd
        {
            // Null until a HacerCFDs call succeeds; after that, the array from the most recent
            // success, since failed calls do not replace it.
            get { return _resultadosCfd; }
        }

        /// <summary>
        /// Propiedad para la actualización de datos del xml actual
        /// </summary>
        public StringBuilder DatosXmlNuevos
        {
            get { return _datosXmlNuevos; }
            set { _datosXmlNuevos = value; }
        }
        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="pathSalidaLog">Path del archivo de salida y log de errores</param>
        /// <param name="nomCer">Nombre del certificado</param>
        /// <param name="nomKey">Nombre del key</param>
        /// <param name="passKey">Password para el DFactura</param>
        /// <param name="nomEmpresa">Nombre de la carpeta de la empresa</param>
        public OperacionesCfdsClass(string pathSalidaLog, string nomCer, string nomKey, string passKey, 
            string nomEmpresa)
        {
            // Application.StartupPath has no trailing backslash, so one is added for the
            // concatenated paths.
            _pathApp = Application.StartupPath.ToString() + @"\";

            // Asignación de variables
            _pathSalidaLog = pathSalidaLog;
            _nomCer = nomCer;
            _nomKey = nomKey;
            _passKey = passKey;
            _nomEmpresa = nomEmpresa;

            // Asignación de permisos
            FileIOPermission writePermission = new FileIOPermission(FileIOPermissionAccess.Write,
                _pathSalidaLog);
            writePermission.Assert();
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="pathSalidaLog">Path del archivo de salida y log de errores</param>
        /// <param name="nomCer">Nombre del certificado</param>
        /// <param name="nomKey">Nombre del key</param>
        /// <param name="passKey">Password para el DFactura</param>
        /// <param name="nomEmpresa">Nombre de la carpeta de la empresa</param>
        /// <param name="appPath">Path de la aplicación</param>
        public OperacionesCfdsClass(string pathSalidaLog, string nomCer, string nomKey, string passKey,
            string nomEmpresa, string appPath)
        {
            // Used exactly as given, so the caller must include the trailing separator.
            _pathApp = appPath;

            // Asignación de variables
            _pathSalidaLog = pathSalidaLog;
            _nomCer = nomCer;
            _nomKey = nomKey;
            _passKey = passKey;
            _nomEmpresa = nomEmpresa;

            // Asignación de permisos
            FileIOPermission writePermission = new FileIOPermission(FileIOPermissionAccess.Write,
                _pathSalidaLog);
            writePermission.Assert();
        }
        #endregion

        #region Metodos de la clase

        #region HacerCFDs

        /// <summary>
        /// Método para sellar CFDs.
        /// </summary>
        /// <param name="xmlData">Datos xml del cfd sin la cadena original ni el sello</param>
        /// <param name="usarLocales">Define si se usara un XSLT especial</param>
        /// <returns>Datos CFDs</returns>
        public bool HacerCFDs(StringBuilder xmlData, string pathXml, bool usarLocales)
        {
            // Every early return leaves this false. A false result usually comes with an Error
            // code and a log entry; the exception is an issue year before 2010 on a new instance,
            // which fails without either.
            bool resultadoCfds = false;
            string[] resultadosCico;

            try
            {
                // All edits below work on this string. The StringBuilder passed in is never
                // modified.
                string strCfdi = xmlData.ToString();

                // The first schema name found wins. A document that names both a cfdv schema and a
                // complement such as TimbreFiscalDigital.xsd gets the cfdv transform. The tested
                // names do not contain each other, e.g. "cfdv22.xsd" does not contain "cfdv2.xsd".
                if (strCfdi.Contains("cfdv2.xsd"))
                    _strXslt = "cadenaoriginal_2_0.xslt";
                else if (strCfdi.Contains("cfdv3.xsd"))
                    _strXslt = "cadenaoriginal_3_0.xslt";
                else if (strCfdi.Contains("cfdv22.xsd"))
                    _strXslt = "cadenaoriginal_2_2.xslt";
                else if (strCfdi.Contains("cfdv32.xsd"))
                {
                    // usarLocales picks the _local variant only for 3.2 and 3.3; the other
                    // versions ignore it.
                    if (usarLocales)
                        _strXslt = "cadenaoriginal_3_2_local.xslt";
                    else
                        _strXslt = "cadenaoriginal_3_2.xslt";
                }
                else if (strCfdi.Contains("cfdv33.xsd"))
                {
                    if (usarLocales)
                        _strXslt = "cadenaoriginal_3_3_local.xslt";
                    else
                        _strXslt = "cadenaoriginal_3_3.xslt";
                }
                else if (strCfdi.Contains("TimbreFiscalDigital.xsd"))
                    _strXslt = "cadenaoriginal_TFD_1_0.xslt";
                else if (strCfdi.Contains("TimbreFiscalDigitalv11.xsd"))
                    _strXslt = "cadenaoriginal_TFD_1_1.xslt";
                else if (strCfdi.Contains("nomina11.xsd"))
                    _strXslt = "cadenaoriginal_nomina11.xslt";
                else if (strCfdi.Contains("nomina12.xsd"))
                    _strXslt = "cadenaoriginal_nomina12.xslt";
                else if (strCfdi.Contains("ComercioExterior10.xsd"))
                    _strXslt = "ComercioExterior10.xslt";
                else if (strCfdi.Contains("ComercioExterior11.xsd"))
                    _strXslt = "ComercioExterior11.xslt";
                else
                {
                    // No known schema name was found. The method logs ERRCNFPGLB, writes the
                    // output record and returns false before any file is touched.
                    UtilityClass util = null;
                    util = new UtilityClass(_pathSalidaLog);
                    util.GuardarLog("Problema al encontrar versión para xslt.",
                        UtilityClass.ERRORES.ERRCNFPGLB.ToString(), (int)UtilityClass.ERRORES.ERRCNFPGLB,
                        true, true);
                    resultadosCico = new string[] { Convert.ToString((int)UtilityClass.ERRORES.ERRCNFPGLB),
                        UtilityClass.ERRORES.ERRCNFPGLB.ToString(), string.Empty };
                    util.GuardarSalida(resultadosCico, null, null);
                    _error = (int)UtilityClass.ERRORES.ERRCNFPGLB;
                    return resultadoCfds;
                }

                // These five transforms only produce a chain from the file as it stands; nothing
                // is signed and the certificate is not written in. ComercioExterior11.xslt is not
                // in the list, so it goes through the sealing branch. The non-short-circuit |
                // gives the same result as || here.
                if (_strXslt == "cadenaoriginal_TFD_1_0.xslt"
                    | _strXslt == "cadenaoriginal_TFD_1_1.xslt"
                    | _strXslt == "cadenaoriginal_nomina11.xslt"
                    | _strXslt == "cadenaoriginal_nomina12.xslt"
                    | _strXslt == "ComercioExterior10.xslt")
                {
                    // Reads pathXml rather than xmlData, so the file on disk must already hold the
                    // document.
                    _cadenaOriginal = CadenaOriginal(pathXml);
                    if (!string.IsNullOrEmpty(_cadenaOriginal))
                    {
                        _resultadosCfd = new string[10];
                        _resultadosCfd[0] = string.Empty;
                        _resultadosCfd[1] = string.Empty;
                        _resultadosCfd[2] = _cadenaOriginal;
                        // Only the chain is returned here, and DatosXmlNuevos keeps its previous
                        // value. For a Pagos10 document, CadenaOriginal may still have rewritten
                        // the file.
                        resultadoCfds = true;
                    }
                    else
                        return resultadoCfds;
                }
                else
                {
                    // ObtenerFechaExp must come first. It sets _fechaExp, which Certificado
                    // compares with the certificate's end date, and _anoExp, which picks the hash
                    // below.
                    if (ObtenerFechaExp(xmlData))
                    {
                        // Needs _fechaExp from the previous step. Null means the certificate could
                        // not be read or failed a date check; the method then returns false
                        // without writing the file.
                        _certificado = Certificado();
                        // Inside, the first of the two fixed 20-digit strings found is replaced
                        // everywhere it occurs with _certificado[0], and the value of the
                        // certificado attribute is then overwritten.
                        if (_certificado != null)
                        {
                            // Actualiza el noCertificado
                            if (strCfdi.Contains("01234567890123456789"))
                                strCfdi = strCfdi.Replace("01234567890123456789", _certificado[0]);
                            else if (strCfdi.Contains("12345678901234567890"))
                                strCfdi = strCfdi.Replace("12345678901234567890", _certificado[0]);

                            // Actualiza el certificdado
                            int indCert = strCfdi.IndexOf(" certificado=");
                            // The lower-case name is tried first. Both forms are 13 characters
                            // including the leading space, so indCert + 13 is the opening quote
                            // and indCert + 14 the first character of the value. With `
                            // certificado="XYZ"` found at 200, the value starts at 214; Remove
                            // deletes up to the closing quote at 217 and the base64 certificate is
                            // inserted at 214.
                            if (indCert < 0)
                                indCert = strCfdi.IndexOf(" Certificado=");
                            // A certificate already there (a sealed document) is replaced, not doubled
                            strCfdi = strCfdi.Remove(indCert + 14, strCfdi.IndexOf("\"", indCert + 14) - (indCert + 14)).Insert(indCert + 14, _certificado[1]);
                            // Written before the chain is built because CadenaOriginal transforms
                            // the file on disk, so the chain must see the new certificate number
                            // and certificate.
                            File.WriteAllText(pathXml, strCfdi, System.Text.Encoding.UTF8);

                            // Obtenemos la cadena original
                            _cadenaOriginal = CadenaOriginal(pathXml);
                            // Read back because CadenaOriginal rewrites the file for a Pagos10
                            // document, inserting text into the SelloPago values. The seal must go
                            // into that updated text.
                            strCfdi = File.ReadAllText(pathXml);

                            // Creamos el sello digital
                            if (!string.IsNullOrEmpty(_cadenaOriginal))
                            {
                                // Issue year 2010 signs with MD5, and later years use SelloSha1,
                                // which means SHA-1, or SHA-256 for a 3.3 chain. For an earlier
                                // year neither branch runs, so _sello keeps whatever an earlier
                                // call on this instance left, which is empty on a new instance.
                                if (_anoExp == 2010)
                                {
                                    _sello = SelloMD5(_cadenaOriginal);
                                }
                                else if (_anoExp > 2010)
                                {
                                    _sello = SelloSha1(_cadenaOriginal);
                                }

                                // An empty seal leaves the file with the new certificate already
                                // written but not sealed, and the method returns false.
                                if (!string.IsNullOrEmpty(_sello))
                                {
                                    // Actualizamos el XML
                                    int indSello = strCfdi.IndexOf("sello=");
                                    // "sello=" is 6 characters, so indSello + 6 is the opening
                                    // quote and indSello + 7 the first character of the value. The
                                    // lower-case name is tried before "Sello=".
                                    if (indSello < 0)
                                        indSello = strCfdi.IndexOf("Sello=");
                                    // Likewise the seal of a document already sealed
                                    strCfdi = strCfdi.Remove(indSello + 7, strCfdi.IndexOf("\"", indSello + 7) - (indSello + 7)).Insert(indSello + 7, _sello);
                                    // The sealed text is exposed through DatosXmlNuevos and also
                                    // written back to pathXml as UTF-8.
                                    _datosXmlNuevos = new StringBuilder(strCfdi);
                                    File.WriteAllText(pathXml, strCfdi, System.Text.Encoding.UTF8);

                                    // Presentación de resultados
                                    _resultadosCfd = new string[10];
                                    _resultadosCfd[0] = string.Empty;
                                    _resultadosCfd[1] = string.Empty;
                                    _resultadosCfd[2] = _cadenaOriginal;
                                    _resultadosCfd[3] = _certificado[1];
                                    _resultadosCfd[4] = _sello;
                                    _resultadosCfd[5] = _certificado[0];
                                    resultadoCfds = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the string edits above, or ones a helper does not catch itself,
                // end up here. They are logged as ERRELCFD with the output record, and the method
                // returns false.
                UtilityClass util = null;
                util = new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer el CFDI, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRELCFD.ToString(),
                    (int)UtilityClass.ERRORES.ERRELCFD, true, true);
                resultadosCico = new string[] { Convert.ToString((int)UtilityClass.ERRORES.ERRELCFD),
                        UtilityClass.ERRORES.ERRELCFD.ToString(), ex.Message };
                util.GuardarSalida(resultadosCico, null, null);
                _error = (int)UtilityClass.ERRORES.ERRELCFD;
            }
            return resultadoCfds;
        }
        #endregion

        #region ObtenerFechaExp

        /// <summary>
        /// Método obtener la fecha y año de la expedicion
        /// del cfd
        /// </summary>
        /// <param name="xmlData">Datos xml del cfd</param>
        /// <returns>Bandera de proceso exitoso</returns>
        bool ObtenerFechaExp(StringBuilder xmlData)
        {
            bool retorno = false;
            string strXml;
            int ind1, ind2;
            StringBuilder sbFecha, sbFechaMod;
            string[] resultMod = null;
            char[] deliChar = null;

            try
            {
                strXml = xmlData.ToString();

                // Obtención de la fecha y hora de la expedición CFD
                ind1 = strXml.IndexOf("fecha=\"");
                // `fecha="` is 7 characters, so ind1 + 7 is the first character of the value, and
                // ind2 is the closing quote. E.g. fecha="2017-05-10T12:30:00" gives sbFecha
                // "2017-05-10T12:30:00".
                if (ind1 < 0)
                    ind1 = strXml.IndexOf("Fecha=\"");
                ind2 = strXml.IndexOf("\"", ind1 + 7);
                sbFecha = new StringBuilder(strXml.Substring(ind1 + 7, ind2 - (ind1 + 7)));

                // Quitamos la T de la fecha
                deliChar = new char[] { 'T' };
                // The 'T' separator becomes a space, giving "2017-05-10 12:30:00", the text
                // Certificado later hands to Convert.ToDateTime.
                sbFechaMod = new StringBuilder(sbFecha.ToString().Replace('T',' '));

                // Graba la fecha y hora de expedición
                if (!string.IsNullOrEmpty(sbFecha.ToString()))
                {
                    // The empty test looks at the raw value. fecha="" logs WRNFECNOCR and returns
                    // false without setting _fechaExp.
                    _fechaExp = sbFechaMod.ToString();
                    retorno = true;
                }
                else
                {
                    UtilityClass util =
                        new UtilityClass(_pathSalidaLog);
                    util.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}",
                        sbFecha), UtilityClass.ERRORES.WRNFECNOCR.ToString(),
                        (int)UtilityClass.ERRORES.WRNFECNOCR, true, true);
                    string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNFECNOCR),
                        UtilityClass.ERRORES.WRNFECNOCR.ToString(), string.Empty };
                    util.GuardarSalida(result, null, null);
                    _error = (int)UtilityClass.ERRORES.WRNFECNOCR;
                    return retorno;
                }

                // Generando el año de expedición 2005-06-14 <-- toma solo el 2005 
                string[] dateSplit = sbFecha.ToString().Split(new char[] { '-' });
                // Splitting "2017-05-10T12:30:00" on '-' gives "2017" first, so _anoExp becomes
                // 2017. Both sides of & are evaluated, so an empty or non-numeric first part makes
                // Convert.ToInt32 throw, and the general catch logs WRNFECNOCR. A year of 0 or
                // less takes the else branch.
                if (!string.IsNullOrEmpty(dateSplit[0]) & Convert.ToInt32(dateSplit[0]) > 0)
                {
                    _anoExp = Convert.ToInt32(dateSplit[0]);
                    retorno = true;
                }
                else
                {
                    UtilityClass util =
                        new UtilityClass(_pathSalidaLog);
                    util.GuardarLog(string.Format("Problema al obtener año de expedición, {0}",
                        sbFecha), UtilityClass.ERRORES.WRNFECNOCR.ToString(),
                        (int)UtilityClass.ERRORES.WRNFECNOCR, true, true);
                    string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNFECNOCR),
                        UtilityClass.ERRORES.WRNFECNOCR.ToString(), string.Empty };
                    util.GuardarSalida(result, null, null);
                    _error = (int)UtilityClass.ERRORES.WRNFECNOCR;
                    return retorno;
                }
            }
            catch (IOException ex)
            {
                // The three catch blocks log the same WRNFECNOCR code with the exception message
                // and leave the result false. _fechaExp may already be set by then.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNFECNOCR.ToString(),
                    (int)UtilityClass.ERRORES.WRNFECNOCR, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNFECNOCR),
                        UtilityClass.ERRORES.WRNFECNOCR.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNFECNOCR;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNFECNOCR.ToString(),
                    (int)UtilityClass.ERRORES.WRNFECNOCR, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNFECNOCR),
                        UtilityClass.ERRORES.WRNFECNOCR.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNFECNOCR;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener fecha de expedición, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNFECNOCR.ToString(),
                    (int)UtilityClass.ERRORES.WRNFECNOCR, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNFECNOCR),
                        UtilityClass.ERRORES.WRNFECNOCR.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNFECNOCR;
            }
            return retorno;
        }
        #endregion

        #region CadenaOriginal

        /// <summary>
        /// Método para obtener la cadena original del CFD.
        /// </summary>
        /// <returns>Cadena Original</returns>
        string CadenaOriginal(string pathXml)
        {
            // _strXslt must already be chosen by HacerCFDs, e.g. "C:\App\" +
            // "cadenaoriginal_3_3.xslt".
            string cadXslt = _pathApp + _strXslt;
            string strCadOribin = string.Empty;
            string strXmlOrigen;
            int indCad;
            int indCad2;
            int indCad3;
            bool bcambio;
            string sStr;
            byte[] bytesStr;
            string nuevoStr;
            StreamReader sr = null;

            try
            {
                strXmlOrigen = File.ReadAllText(pathXml);
                // A Pagos10 document gets a preprocessing pass that writes into the file before
                // the transform reads it.
                if (strXmlOrigen.Contains("Pagos10.xsd"))
                {
                    indCad = 0;
                    indCad2 = 0;
                    indCad3 = 0;
                    bcambio = false;
                    do
                    {
                        // ` CadPago="` is 10 characters, so indCad2 + 10 is where the value starts
                        // and indCad3 is its closing quote.
                        indCad2 = strXmlOrigen.IndexOf(@" CadPago=""", indCad2);
                        if (indCad2 > 0)
                        {
                            indCad3 = strXmlOrigen.IndexOf(@"""", indCad2 + 10);
                            sStr = strXmlOrigen.Substring(indCad2 + 10, indCad3 - indCad2 - 10);
                            // Worked number: a value "abc" has UTF-8 bytes 61 62 63 and becomes
                            // the base64 text "YWJj".
                            bytesStr = System.Text.Encoding.UTF8.GetBytes(sStr);
                            nuevoStr = System.Convert.ToBase64String(bytesStr);
                            // ` SelloPago="` is 12 characters. The base64 text goes in at the
                            // start of the first SelloPago value after this CadPago, in front of
                            // whatever that value already holds. So SelloPago="" turns into
                            // SelloPago="YWJj".
                            indCad = strXmlOrigen.IndexOf(@" SelloPago=""", indCad3);
                            strXmlOrigen = strXmlOrigen.Insert(indCad + 12, nuevoStr);
                            bcambio = true;
                            // The search resumes after the inserted text, so each CadPago is
                            // handled once. The loop ends when IndexOf returns -1.
                            indCad2 = indCad + 12 + nuevoStr.Length;
                        }
                    } while (indCad2 >= 0);
                    // The file is rewritten only when at least one CadPago was found.
                    // File.WriteAllText without an encoding writes UTF-8.
                    if (bcambio)
                        System.IO.File.WriteAllText(pathXml, strXmlOrigen);
                } 

                sr = new StreamReader(pathXml);
                // DTDs are ignored and no resolver is set, so external resources the document
                // refers to are not loaded.
                XPathDocument xPathDocument = new XPathDocument(XmlReader.Create(sr,
                    new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
                XslCompiledTransform xslt = new XslCompiledTransform();
                // The XSLT is loaded from disk on every call. A missing or invalid file throws and
                // ends in one of the catches below as ERRCADORI.
                xslt.Load(cadXslt);
                StringWriter stwr = new StringWriter();
                XmlTextWriter xwr = new XmlTextWriter(stwr);
                xslt.Transform(xPathDocument, null, xwr);
                sr.Close();

                // The transform output is XML-escaped text, so it is unescaped before signing.
                // Otherwise "&amp;" would be signed instead of "&".
                strCadOribin = VerificarCadena(stwr.ToString());
            }
            catch (IOException ex)
            {
                // Every catch below leaves strCadOribin empty, and HacerCFDs treats an empty chain
                // as failure. All of them log ERRCADORI with the exception message.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            catch (XPathException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            catch (XsltCompileException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            catch (XsltException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            catch (XmlException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer cadena original, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRCADORI.ToString(),
                    (int)UtilityClass.ERRORES.ERRCADORI, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCADORI),
                        UtilityClass.ERRORES.ERRCADORI.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRCADORI;
            }
            finally
            {
                // Closes the reader when an exception skipped the Close inside the try block.
                if (sr != null)
                    sr.Close();
            }

            return strCadOribin;
        }
        #endregion

        #region SelloSha1

        /// <summary>
        /// Método para crear el sello a partir de la cadena original
        /// </summary>
        /// <param name="cadenaOriginal">Cadena original</param>
        /// <returns>Sello del cfd</returns>
        string SelloSha1(string cadenaOriginal)
        {
            string strSello = string.Empty;
            // E.g. "C:\App\" + "Empresa1" + "\" + "cert1" gives "C:\App\Empresa1\cert1.p12", the
            // file the batch from HacerBat exports.
            string rutaP12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);
            try
            {
                // Verificar si existe el archivo, si no se hace la ejecución del bat
                if (!File.Exists(rutaP12))
                {
                    // When the .p12 is missing, the batch is written and run. If running it fails,
                    // only a log line is written and the code still tries to open rutaP12, which
                    // throws into the catches if the file is absent. If writing the batch fails,
                    // an empty seal is returned.
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            UtilityClass util =
                                new UtilityClass(_pathSalidaLog);
                            util.GuardarLog("No se ejecuto el BAT, buscando el p12 de instalacion.",
                                "BUSCANDO BAT:", (int)UtilityClass.ERRORES.WRNFALLBAT, false, true);
                        }
                    }
                    else
                        return strSello;
                }
                // Ver si es version 3.3
                if (cadenaOriginal.Substring(0,6).Equals(@"||3.3|"))
                {
                    // A chain that starts with "||3.3|" is signed with SHA-256, anything else with
                    // SHA-1. A chain shorter than six characters makes Substring throw, which the
                    // catches below handle. Exportable is what lets ExportParameters(true) return
                    // the private key, which is then copied into a new provider that does the
                    // signing.
                    X509Certificate2 x509 = new X509Certificate2(rutaP12, _passKey,
                        X509KeyStorageFlags.Exportable);
                    RSACryptoServiceProvider rsaPfx, rsaPubPfx;
                    rsaPfx = (RSACryptoServiceProvider)x509.PrivateKey;
                    rsaPubPfx = new RSACryptoServiceProvider();
                    rsaPubPfx.ImportParameters(rsaPfx.ExportParameters(true));

                    // The seal is the base64 of the signature bytes. E.g. a 2048-bit key gives 256
                    // bytes, which become 344 base64 characters.
                    byte[] firma = rsaPubPfx.SignData(
                        Encoding.UTF8.GetBytes(cadenaOriginal), "SHA256");
                    strSello = Convert.ToBase64String(firma);

                    bool vrfy = rsaPubPfx.VerifyData(
                        Encoding.UTF8.GetBytes(cadenaOriginal), "SHA256", firma);
                }
                else
                {
                    //Obtener pfx
                    X509Certificate2 x509 = new X509Certificate2(rutaP12, _passKey);
                    // SignData with a SHA1CryptoServiceProvider hashes the UTF-8 bytes of the
                    // chain with SHA-1 and signs them with PKCS#1 v1.5 padding.
                    RSACryptoServiceProvider rsa;
                    rsa = (RSACryptoServiceProvider)x509.PrivateKey;

                    //Crear cripto sha1
                    SHA1CryptoServiceProvider objSha1 = new SHA1CryptoServiceProvider();

                    byte[] firma = rsa.SignData(Encoding.UTF8.GetBytes(cadenaOriginal), objSha1);
                    strSello = Convert.ToBase64String(firma);
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException derives from IOException, so its catch must stay
                // above the IOException one; C# rejects the opposite order.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNSELDOC),
                        UtilityClass.ERRORES.WRNSELDOC.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);

                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNSELDOC),
                        UtilityClass.ERRORES.WRNSELDOC.ToString(), ex.Message };
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNSELDOC),
                        UtilityClass.ERRORES.WRNSELDOC.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.WRNSELDOC),
                        UtilityClass.ERRORES.WRNSELDOC.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            // Empty on any failure. HacerCFDs then leaves the XML unsealed and returns false.
            return strSello;
        }

        #endregion

        #region SelloMD5

        /// <summary>
        /// Método para crear el sello a partir de la cadena original
        /// </summary>
        /// <param name="cadenaOriginal">Cadena original</param>
        /// <returns>Sello del cfd</returns>
        string SelloMD5(string cadenaOriginal)
        {
            string strSello = string.Empty;
            // Same path rule as in SelloSha1. Here every chain is signed with MD5, whatever its
            // version.
            string rutaP12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);
            try
            {
                // Verificar si existe el archivo, si no se hace la ejecución del bat
                if (!File.Exists(rutaP12))
                {
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            UtilityClass util =
                                new UtilityClass(_pathSalidaLog);
                            util.GuardarLog("No se ejecuto el BAT, buscando el p12 de instalacion.",
                                "BUSCANDO BAT:", (int)UtilityClass.ERRORES.WRNFALLBAT, false, true);
                            // Tratar de utilizar el p12 que viene de la instalación
                            int indUser = _nomCer.LastIndexOf('_');
                            // When the batch fails, the certificate name is cut from its last '_'
                            // up to its last '.', and the method calls itself with that name; e.g.
                            // "clave_local.v2" becomes "clave.v2". With no '_', or no '.' after
                            // it, Remove gets an invalid argument, throws before _nomCer changes,
                            // and the general catch logs it.
                            string nomCerOri = _nomCer;
                            _nomCer = _nomCer.Remove(indUser, _nomCer.LastIndexOf('.') - indUser);
                            strSello = SelloMD5(cadenaOriginal);
                            // The original name is restored because Certificado, HacerBat, ExecBat
                            // and EliminarArchivosDelBat build their paths from _nomCer. The
                            // nested call may itself have written and run a batch under the
                            // shortened name.
                            _nomCer = nomCerOri;
                            return strSello;
                        }
                    }
                    else
                        return strSello;
                }

                //Obtener pfx
                X509Certificate2 x509 = new X509Certificate2(rutaP12, _passKey);
                RSACryptoServiceProvider rsa;
                rsa = (RSACryptoServiceProvider)x509.PrivateKey;

                //Crear cripto md5
                MD5CryptoServiceProvider objMd5 = new MD5CryptoServiceProvider();

                // MD5 hashes the UTF-8 bytes of the chain, and the signature is returned in
                // base64, in the same form as the SHA-1 seal.
                byte[] firma = rsa.SignData(Encoding.UTF8.GetBytes(cadenaOriginal), objMd5);
                strSello = Convert.ToBase64String(firma);
            }
            catch (DirectoryNotFoundException ex)
            {
                // These catches only log and set WRNSELDOC; no output record is written, and the
                // seal stays empty.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.WRNSELDOC.ToString(),
                    (int)UtilityClass.ERRORES.WRNSELDOC, true, true);
                _error = (int)UtilityClass.ERRORES.WRNSELDOC;
            }
            return strSello;
        }

        #endregion

        #region ExecBat

        /// <summary>
        /// Método para ejecutar el bat que genera el pfx
        /// </summary>
        /// <returns>Bandera de proceso exitoso</returns>
        bool ExecBat()
        {
            bool resultadoBat = false;
            try
            {
                string strResult = string.Empty;
                string strError = string.Empty;
                Process proc = new Process();
                proc.StartInfo.RedirectStandardOutput = true;
                // Runs the batch HacerBat wrote, which sits in the application folder, not in the
                // company folder.
                proc.StartInfo.FileName = string.Format("{0}{1}.bat", _pathApp, _nomCer);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardError = true;
                // The batch reads the password through env:CLAVE_KEY, so it is passed as an
                // environment variable of this child process rather than written into the batch
                // file.
                proc.StartInfo.EnvironmentVariables["CLAVE_KEY"] = _passKey;
                proc.Start();
                // Both streams are read to the end before WaitForExit, standard output first and
                // then the error stream.
                strResult = proc.StandardOutput.ReadToEnd();
                strError = proc.StandardError.ReadToEnd();
                // Trimmed so that trailing line breaks do not affect the exact comparison below.
                strError = strError.Trim();
                proc.WaitForExit();
                proc.Close();

                if (!string.IsNullOrEmpty(strError))
                {
                    // Success is judged only from the error stream. It must be empty or match one
                    // of these two OpenSSL progress texts exactly; any other text logs ERRREGBAT,
                    // writes the output record, removes the generated files and returns false.
                    if (!strError.Equals("Loading 'screen' into random state - done\r\nLoading 'screen' into random state - done\r\nMAC verified OK")
                        & !strError.Equals("Loading 'screen' into random state - done\r\nLoading 'screen' into random state - done"))
                    {
                        UtilityClass util =
                            new UtilityClass(_pathSalidaLog);
                        util.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}", 
                            _nomCer, strError), UtilityClass.ERRORES.ERRREGBAT.ToString(),
                             (int)UtilityClass.ERRORES.ERRREGBAT, true, true);
                        _error = (int)UtilityClass.ERRORES.ERRREGBAT;
                        string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRREGBAT),
                        UtilityClass.ERRORES.ERRREGBAT.ToString(), string.Empty };
                        util.GuardarSalida(result, null, null);
                        // Deleted only on this path. When the batch succeeds, its .p12, .pfx and
                        // certificate files stay in the company folder.
                        EliminarArchivosDelBat();
                    }
                    else
                        resultadoBat = true;
                }
                else
                    resultadoBat = true;
            }
            catch (FileNotFoundException ex)
            {
                // A batch that cannot be started ends in one of these catches with ERRREGBAT.
                // Unlike the error-stream path, the generated files are not deleted here.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace),
                    UtilityClass.ERRORES.ERRREGBAT.ToString(),
                    (int)UtilityClass.ERRORES.ERRREGBAT, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRREGBAT),
                        UtilityClass.ERRORES.ERRREGBAT.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRREGBAT;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al ejecutar {0}.bat, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace),
                    UtilityClass.ERRORES.ERRREGBAT.ToString(),
                    (int)UtilityClass.ERRORES.ERRREGBAT, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRREGBAT),
                        UtilityClass.ERRORES.ERRREGBAT.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRREGBAT;
            }
            return resultadoBat;
        }
        #endregion

        #region HacerBat

        /// <summary>
        /// Método para realizar el archivo bat
        /// </summary>
        /// <returns>Bandera de proceso exitoso</returns>
        bool HacerBat()
        {
            bool resultadoBat = false;

            try
            {
                // Opened with append false, so an earlier batch of the same name is replaced and
                // the commands match the current names.
                using (StreamWriter sw =
                    new StreamWriter(_pathApp + _nomCer + ".bat", false))
                {
                    // The first two commands decrypt the DER key with the password into two PEM
                    // copies named after _nomKey, .key.pem and .pem.
                    sw.WriteLine(string.Format("\"{0}openssl\" pkcs8 -inform DER " +
                            "-in \"{0}{1}\\{2}.key\" -passin env:CLAVE_KEY -out \"{0}{1}\\{2}.key.pem\"",
                            _pathApp,_nomEmpresa, _nomKey));
                    sw.WriteLine(string.Format("\"{0}openssl\" pkcs8 -inform DER " +
                            "-in \"{0}{1}\\{2}.key\" -passin env:CLAVE_KEY -out \"{0}{1}\\{2}.pem\"",
                            _pathApp, _nomEmpresa, _nomKey));
                    // The next two turn the DER certificate into PEM twice, .cer.pem and .pem,
                    // named after _nomCer.
                    sw.WriteLine(string.Format("\"{0}openssl\" x509 -inform DER " +
                            "-in \"{0}{1}\\{2}.cer\" -out \"{0}{1}\\{2}.cer.pem\"",
                            _pathApp, _nomEmpresa, _nomCer));
                    sw.WriteLine(string.Format("\"{0}openssl\" x509 -inform DER " +
                            "-in \"{0}{1}\\{2}.cer\" -out \"{0}{1}\\{2}.pem\"",
                            _pathApp, _nomEmpresa, _nomCer));
                    // The .p12 that the signing methods open is exported here with the same
                    // password, which is why X509Certificate2(rutaP12, _passKey) can open it.
                    sw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -export -inkey \"{0}{1}\\{2}.key.pem\"" +
                            " -in \"{0}{1}\\{3}.cer.pem\" -out \"{0}{1}\\{3}.p12\" -passout env:CLAVE_KEY",
                            _pathApp, _nomEmpresa, _nomKey, _nomCer));
                    // A second container with the .pfx extension is exported from the .pem copies.
                    sw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -export -inkey \"{0}{1}\\{2}.pem\"" +
                            " -in \"{0}{1}\\{3}.pem\" -out \"{0}{1}\\{3}.pfx\" -passout env:CLAVE_KEY",
                            _pathApp, _nomEmpresa, _nomKey, _nomCer));
                    // Dumps the .p12 without encryption (-nodes) to .p12.pem, which the del line
                    // at the end removes again.
                    sw.WriteLine(string.Format("\"{0}openssl\" pkcs12 -in \"{0}{1}\\{3}.p12\"" +
                            " -passin env:CLAVE_KEY -out \"{0}{1}\\{3}.p12.pem\" -nodes",
                            _pathApp, _nomEmpresa, _passKey, _nomCer));
                    // Writes a base64 copy of the .pfx as .pfx.pem.
                    sw.WriteLine(string.Format("\"{0}openssl\" base64 -in \"{0}{1}\\{3}.pfx\" -out \"{0}{1}\\{3}.pfx.pem\"",
                            _pathApp, _nomEmpresa, _passKey, _nomCer));
                    // The copies of the key without encryption are removed once the exports have read them.
                    sw.WriteLine(string.Format("del \"{0}{1}\\{2}.key.pem\" \"{0}{1}\\{2}.pem\" \"{0}{1}\\{3}.p12.pem\"",
                            _pathApp, _nomEmpresa, _nomKey, _nomCer));
                    sw.Flush();
                    sw.Close();
                }
                // True means only that the batch file was written; it has not run yet.
                resultadoBat = true;
            }
            catch (DirectoryNotFoundException ex)
            {
                // A missing company or application folder ends here; the three catches log the
                // same ERRHACBAT code and return false.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRHACBAT.ToString(),
                    (int)UtilityClass.ERRORES.ERRHACBAT, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRHACBAT),
                        UtilityClass.ERRORES.ERRHACBAT.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRHACBAT;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRHACBAT.ToString(),
                    (int)UtilityClass.ERRORES.ERRHACBAT, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRHACBAT),
                        UtilityClass.ERRORES.ERRHACBAT.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRHACBAT;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer {0}.bat, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRHACBAT.ToString(),
                    (int)UtilityClass.ERRORES.ERRHACBAT, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRHACBAT),
                        UtilityClass.ERRORES.ERRHACBAT.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRHACBAT;
            }
            return resultadoBat;
        }
        #endregion

        #region EliminarArchivosDelBat

        /// <summary>
        /// Método para eliminar los archivos creados al usar el bat de generar el pfx
        /// </summary>
        void EliminarArchivosDelBat()
        {
            try
            {
                // Removing the .p12 means the next signing call finds none and writes and runs the
                // batch again. The .pfx, the .pfx.pem and the .pem copies named after _nomCer or
                // _nomKey are not touched here. Any error while deleting is swallowed without a
                // log entry.
                if (File.Exists(string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer));
                if (File.Exists(string.Format("{0}{1}\\{2}.p12.pem", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.p12.pem", _pathApp, _nomEmpresa, _nomCer));
                if (File.Exists(string.Format("{0}{1}\\{2}.key.pem", _pathApp, _nomEmpresa, _nomKey)))
                    File.Delete(string.Format("{0}{1}\\{2}.key.pem", _pathApp, _nomEmpresa, _nomKey));
                if (File.Exists(string.Format("{0}{1}\\{2}.cer.pem", _pathApp, _nomEmpresa, _nomCer)))
                    File.Delete(string.Format("{0}{1}\\{2}.cer.pem", _pathApp, _nomEmpresa, _nomCer));
            }
            catch
            {
            }
        }
        #endregion

        #region Certificado

        /// <summary>
        /// Método para obtener el número y el certificado para el CFD
        /// </summary>
        /// <returns>Array con número de serie y certificado</returns>
        string[] Certificado()
        {
            string strNoCert = string.Empty;
            string newStrNoCert = string.Empty;
            string strValAscii = string.Empty;
            string[] retorno = null;
            X509Certificate x509 = null;

            try
            {
                // E.g. "C:\App\" + "Empresa1" + "\" + "cert1" + ".cer". GetSerialNumberString
                // returns the serial number as hex text.
                x509 = new X509Certificate(_pathApp + _nomEmpresa + @"\" + _nomCer + ".cer");
                strNoCert = x509.GetSerialNumberString();

                // Obtenemos las fechas de expedición, inicio de vigencia y fin de vigencia
                DateTime fechaExp = Convert.ToDateTime(_fechaExp);
                // _fechaExp must already be set by ObtenerFechaExp; an empty value makes
                // Convert.ToDateTime throw and ends in the general catch as ERRBUSCER. The
                // certificate date strings are formatted in the current culture, and
                // Convert.ToDateTime reads them back with that culture.
                DateTime fechaFin = Convert.ToDateTime(x509.GetExpirationDateString());
                DateTime fechaIni = Convert.ToDateTime(x509.GetEffectiveDateString());

                // CompareTo > -1 means greater than or equal. The certificate must have started by
                // now, while its end is checked against the document's issue date, not against the
                // current time.
                if (DateTime.Now.CompareTo(fechaIni) > -1)
                {
                    // comFe is 0 or 1 when the certificate ends at or after the issue date; e.g.
                    // an end of 2021-05-01 with an issue date of 2021-04-30 passes.
                    int comFe = fechaFin.CompareTo(fechaExp);
                    if (comFe > -1)
                    {
                        // Each pair of hex digits becomes one character; e.g. serial "3330303031"
                        // turns into "30001".
                        while (strNoCert.Length > 0)
                        {
                            strValAscii = Convert.ToChar(Convert.ToUInt32(
                                strNoCert.Substring(0, 2), 16)).ToString();
                            newStrNoCert = newStrNoCert + strValAscii;
                            strNoCert = strNoCert.Substring(2, strNoCert.Length - 2);
                        }
                        // These are the two values HacerCFDs writes into the XML: the certificate
                        // number text and the DER certificate in base64.
                        retorno = new string[] { newStrNoCert, Convert.ToBase64String(
                            x509.GetRawCertData()) };
                    }
                    else
                    {
                        /*
                        Inicio Mensaje de Certificado vencido
                         */
                        UtilityClass util =
                            new UtilityClass(_pathSalidaLog);
                        // Expired relative to the issue date: logs ERRCERVEN, writes the output
                        // record and returns null, which stops HacerCFDs.
                        util.GuardarLog(string.Format("El certificado {0} esta vencido, " +
                            "fecha de vencimiento: {1}", _nomCer,
                            fechaFin.ToShortDateString()), UtilityClass.ERRORES.ERRCERVEN.ToString(),
                        (int)UtilityClass.ERRORES.ERRCERVEN, true, true);
                        string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCERVEN),
                        UtilityClass.ERRORES.ERRCERVEN.ToString(), string.Empty };
                        util.GuardarSalida(result, null, null);
                        _error = (int)UtilityClass.ERRORES.ERRCERVEN;
                        /*
                        Fin Mensaje de Certificado vencido
                         */
                    }
                }
                else
                {
                    // A certificate that is not active yet also gets ERRCERVEN; only the message
                    // text tells the two cases apart.
                    UtilityClass util =
                        new UtilityClass(_pathSalidaLog);
                    util.GuardarLog(string.Format("El certificado {0} aun no esta activo, " +
                        "fecha de activación: {1}", _nomCer, fechaIni.ToShortDateString()),
                        UtilityClass.ERRORES.ERRCERVEN.ToString(),
                    (int)UtilityClass.ERRORES.ERRCERVEN, true, true);
                    string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRCERVEN),
                        UtilityClass.ERRORES.ERRCERVEN.ToString(), string.Empty };
                    util.GuardarSalida(result, null, null);
                    _error = (int)UtilityClass.ERRORES.ERRCERVEN;
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRBUSCER.ToString(),
                    (int)UtilityClass.ERRORES.ERRBUSCER, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRBUSCER),
                        UtilityClass.ERRORES.ERRBUSCER.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRBUSCER;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRBUSCER.ToString(),
                    (int)UtilityClass.ERRORES.ERRBUSCER, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRBUSCER),
                        UtilityClass.ERRORES.ERRBUSCER.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRBUSCER;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRBUSCER.ToString(),
                    (int)UtilityClass.ERRORES.ERRBUSCER, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRBUSCER),
                        UtilityClass.ERRORES.ERRBUSCER.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRBUSCER;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al leer/hacer certificado {0}, {1}--{2}",
                    _nomCer, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRBUSCER.ToString(),
                    (int)UtilityClass.ERRORES.ERRBUSCER, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRBUSCER),
                        UtilityClass.ERRORES.ERRBUSCER.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRBUSCER;
            }
            finally
            {
                x509 = null;
            }
            // Null on every path except the one that passes both date checks.
            return retorno;
        }
        #endregion

        #region ObtenerCadenaPfx1

        /// <summary>
        /// Returns the .p12's certificate as its hex text followed directly by its base64 text,
        /// building the .p12 through the batch first if it is missing. An empty builder means the
        /// batch could not be written or run, or reading failed. It shows a message box with the
        /// private key's signature algorithm, so it needs an interactive desktop.
        /// </summary>
        public StringBuilder ObtenerCadenaPfx()
        {
            StringBuilder cadRetPfx = new StringBuilder();
            string rutaP12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);
            string rutaP12B64 = string.Format("{0}{1}\\{2}.p12.pem", _pathApp, _nomEmpresa, _nomCer);

            try
            {
                // Verificar si existe el archivo, si no se hace la ejecución del bat
                if (!File.Exists(rutaP12))
                {
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            return cadRetPfx;
                        }
                    }
                    else
                    {
                        return cadRetPfx;
                    }
                }

                //Obtener pfx
                X509Certificate2 x509 = new X509Certificate2(rutaP12, _passKey);
                // RawData is the DER certificate only, not the private key; both appended forms
                // encode these same bytes.
                byte[] bytesRetorno = x509.RawData;
                cadRetPfx.Append(x509.GetRawCertDataString());
                RSACryptoServiceProvider rsa;
                rsa = (RSACryptoServiceProvider)x509.PrivateKey;

                //Crear cripto sha1
                SHA1CryptoServiceProvider objSha1 = new SHA1CryptoServiceProvider();

                byte[] firma = rsa.SignData(bytesRetorno, objSha1);
                cadRetPfx.Append(Convert.ToBase64String(bytesRetorno));
                AsymmetricAlgorithm llave = x509.PrivateKey;
                // Blocks until the user closes the dialog; the builder is returned only after
                // that.
                MessageBox.Show(llave.SignatureAlgorithm);
            }
            catch (DirectoryNotFoundException ex)
            {
                // Each catch logs ERRFIRPRO and returns whatever the builder holds, which can be
                // just the hex text when a later step threw.
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            return cadRetPfx;
        }

        /// <summary>
        /// Makes sure the .p12 exists, then returns the text of otro.txt in the company folder. It
        /// also shows that text in two dialogs: once after a UrlTokenEncode and UrlTokenDecode
        /// round trip, and once decoded from base64. An empty string means the batch could not be
        /// written or run, or the file could not be read.
        /// </summary>
        public string ObtenerCadenaPfx1()
        {
            string cadRetPfx = string.Empty;
            string rutaP12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);
            string rutaP12B64 = string.Format("{0}{1}\\{2}.p12_.pem", _pathApp, _nomEmpresa, _nomCer);

            string archToBase = string.Format("{0}{1}\\{2}", _pathApp, _nomEmpresa, "otro.txt");
            byte[] bytesContent;
            StreamReader sr;

            try
            {
                // Verificar si existe el archivo, si no se hace la ejecución del bat
                if (!File.Exists(rutaP12))
                {
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            return cadRetPfx;
                        }
                    }
                    else
                    {
                        return cadRetPfx;
                    }
                }
                
                // ReadAllBytes runs first, so a missing otro.txt throws FileNotFoundException, an
                // IOException, before the reader is opened, and cadRetPfx stays empty.
                bytesContent = System.IO.File.ReadAllBytes(archToBase);
                sr = new System.IO.StreamReader(archToBase, Encoding.UTF8);
                try
                {
                    cadRetPfx = sr.ReadToEnd();
                }
                finally
                {
                    if (sr != null)
                        sr.Dispose();
                }

                try
                {
                    // The encode and decode round trip gives back the original text, so the first
                    // dialog shows the file content unchanged.
                    string textB64 = HttpServerUtility.UrlTokenEncode(Encoding.UTF8.GetBytes(cadRetPfx.ToString()));
                    string strPfxDecod = Encoding.UTF8.GetString(HttpServerUtility.UrlTokenDecode(textB64));
                    MessageBox.Show(strPfxDecod);
                    // The file text must be valid base64 here, or FormatException is thrown and
                    // wrapped below.
                    MessageBox.Show(System.Text.Encoding.UTF8.GetString(
                        System.Convert.FromBase64String(cadRetPfx.ToString())));
                }
                catch (FormatException e)
                {
                    // The wrapped exception reaches the general catch and is logged as ERRFIRPRO,
                    // but cadRetPfx already holds the file text and is still returned.
                    throw new Exception("error", e);
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            return cadRetPfx;
        }

        /// <summary>
        /// Returns the raw bytes of the company's .p12, running the batch first when the file is
        /// missing. Returns null when the batch cannot be written or run, or when reading fails.
        /// </summary>
        public byte[] ObtenerCadenaPfx2()
        {
            byte[] cadRetPfx = null;
            string rutaP12 = string.Format("{0}{1}\\{2}.p12", _pathApp, _nomEmpresa, _nomCer);

            try
            {
                // Verificar si existe el archivo, si no se hace la ejecución del bat
                if (!File.Exists(rutaP12))
                {
                    if (HacerBat())
                    {
                        if (!ExecBat())
                        {
                            return cadRetPfx;
                        }
                    }
                    else
                    {
                        return cadRetPfx;
                    }
                }
                // These are the bytes of the password-protected container exactly as the batch
                // exported it.
                cadRetPfx = System.IO.File.ReadAllBytes(rutaP12);
            }
            catch (DirectoryNotFoundException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (IOException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (NullReferenceException ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al obtener el contenido del pfx en B64, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            catch (Exception ex)
            {
                UtilityClass util =
                    new UtilityClass(_pathSalidaLog);
                util.GuardarLog(string.Format("Problema al hacer sello digital, {0}--{1}",
                    ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERRFIRPRO.ToString(),
                    (int)UtilityClass.ERRORES.ERRFIRPRO, true, true);
                string[] result = new string[] {Convert.ToString((int)UtilityClass.ERRORES.ERRFIRPRO),
                        UtilityClass.ERRORES.ERRFIRPRO.ToString(), ex.Message };
                util.GuardarSalida(result, null, null);
                _error = (int)UtilityClass.ERRORES.ERRFIRPRO;
            }
            return cadRetPfx;
        }

        #endregion

        #region VerificarCadena
        /// <summary>
        /// Turns escaped transform output back into plain text: the five XML entities and twelve
        /// letter codes such as "&amp;a;" for "á" and "&amp;ENE;" for "Ñ", then trims. Null or
        /// empty input gives an empty string. E.g. "||3.3|A &amp;amp; B|" becomes "||3.3|A &amp;
        /// B|".
        /// </summary>
        public string VerificarCadena(string strCadena)
        {
            // "&amp;" is replaced first, so "&amp;lt;" ends up as "<" after the later
            // replacements.
            if (string.IsNullOrEmpty(strCadena))
                return string.Empty;
            else
            {            
                // Limpia la cadena original cambiando la codificación de los caracteres
                if (strCadena.Contains("&amp;"))
                    strCadena = strCadena.Replace("&amp;", "&");
                // Each Contains check only skips a Replace that would change nothing; what matters
                // is the order of the replacements.
                if (strCadena.Contains("&quot;"))
                    strCadena = strCadena.Replace("&quot;", "\"");
                if (strCadena.Contains("&lt;"))
                    strCadena = strCadena.Replace("&lt;", "<");
                if (strCadena.Contains("&gt;"))
                    strCadena = strCadena.Replace("&gt;", ">");
                // "&apos;" is turned into a backtick, not an apostrophe, and that character is
                // what gets signed.
                if (strCadena.Contains("&apos;"))
                    strCadena = strCadena.Replace("&apos;", "`");
                // The letter codes are not XML entities. They are matched case-sensitively, so
                // "&A;" gives "Á" and "&a;" gives "á".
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
                if (strCadena.Contains("&ENE;"))
                    strCadena = strCadena.Replace("&ENE;", "Ñ");
                if (strCadena.Contains("&ene;"))
                    strCadena = strCadena.Replace("&ene;", "ñ");

                // Trim removes leading and trailing whitespace, such as a line break from the
                // transform output, which would otherwise become part of the signed text.
                strCadena = strCadena.Trim();
                return strCadena;
            }
        }
        #endregion

        #endregion
    }
}
