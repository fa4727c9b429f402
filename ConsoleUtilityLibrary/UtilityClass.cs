/*
 * Provides file, text, hash, date and image helpers for console programs, all sharing one base
 * path, _path, set by the constructor: either the executable's folder or a caller-given file path
 * without extension, with _isFullPath recording which. GuardarLog appends timestamped entries to a
 * .log file derived from that path, and most output and file-reading methods report their failures
 * through it instead of throwing. The GuardarSalida overloads build key=value INI sections that
 * end in an Error= line, with codes from the nested ERRORES enum, then write them under or beside
 * _path. One GuardarSalida overload reassigns _path, so calls made after it resolve files and logs
 * against the new value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Globalization;
using System.IO.Ports;
using Ionic.Zip;

namespace ConsoleUtilityLibrary {
    
    /// <summary>
    /// Under code access security this link demand requires each immediate caller of the class to
    /// hold unrestricted security permission, thread control included, checked at link time rather
    /// than on every call.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true, ControlThread = true)]
    public class UtilityClass {

        ///<Summary>
        ///Operaciones genéricas de las aplicaciones de consola
        ///</Summary>
        #region Variables
        public const string Ascii = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!@#$%&*()-_+/?\"\\: ,";
        /// <summary>
        /// Substitution alphabet paired with Ascii by CodingDecodingTexByCode: a character at index
        /// n of Ascii encodes to the character at a day-shifted index of this string, and decoding
        /// looks characters up here and maps them back into Ascii. Changing either string changes
        /// every encoded text and breaks decoding of text made before.
        /// </summary>
        public const string CodigoOriginal = "¡¢£¤¥§¨©ª«¬®¯°±µ¶·¸º»¼½¾¿ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏĞÒÓÔÕÖ×ØÙÚÛÜİŞßàâãäåæçèêëìîïğòôõö÷øùíóñÑ"; 
  
        /// <summary>
        /// Base path of the instance. Depending on the constructor, it is either the executable's
        /// directory or a full file path without extension. The GuardarSalida overload that takes
        /// two StringBuilders and a file name overwrites it.
        /// </summary>
        string _path = string.Empty;
        string _fileLog = string.Empty;
        /// <summary>
        /// True only after the one-parameter constructor. In that case _path names a complete file
        /// base, so logs go to _path.log and file helpers use a given name unchanged. When false,
        /// _path is a folder and names are joined under it with a backslash.
        /// </summary>
        bool _isFullPath = false;

        #endregion

        #region Constructores
        /// <summary>
        /// Constructor con 1 parámetro que asignara el path en caso que que quiera guardar los errores locales en un proceso externo donde no hay referencia de la aplicación
        /// </summary>
        /// <param name="path"></param>
        public UtilityClass(string path) {
            // The path is stored as given with no check, and later methods append .log or .ini to
            // it, so it is expected without an extension: D:\work\f gives D:\work\f.ini and
            // D:\work\f.log.
            _path = path;
            _isFullPath = true;
        }

        /// <summary>
        /// Constructor default que asigna el directorio del .EXE donde se ejecuta local la aplicación
        /// </summary>
        public UtilityClass() {
            // Takes the folder of the running executable from Windows Forms; _isFullPath stays
            // false, so file names are joined under this folder.
            _path = Application.StartupPath.ToString();
            // Asserts write access on that folder under code access security, for the stack frame
            // of this constructor.
            FileIOPermission fp = new FileIOPermission(FileIOPermissionAccess.Write, this._path);
            fp.Assert();
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Métodos para guardar logs
        /// </summary>
        /// <param name="pMsj"></param>
        /// <param name="tipoError"></param>
        /// <param name="tipoErrorNum"></param>
        /// <param name="pIsError"></param>
        /// <param name="isFullPath"></param>
        public void GuardarLog(string pMsj, string tipoError, int tipoErrorNum, bool pIsError, bool isFullPath) {
            // Guarda el log de errores en el mismo path
            try {
                // isFullPath picks the log file: true writes to _path.log, false to Errores.log
                // inside _path. For example _path D:\app gives D:\app.log or D:\app\Errores.log.
                string path = _path;
                if (!isFullPath) {
                    path = string.Format("{0}\\Errores", this._path);
                }
                // Append mode creates the file if missing and adds to its end, so entries build up
                // across runs; the using block disposes the writer even if a write throws.
                using (StreamWriter sw = new StreamWriter(path + ".log", true)) {
                    // Each entry starts with a line of asterisks and then the local time, so the
                    // separator line splits entries apart.
                    sw.WriteLine("*******************************");
                    sw.WriteLine(DateTime.Now);
                    if (pIsError) {
                        // Error entries carry the numeric code, its name, the log base path and
                        // the message; for example code -32 with LEYENDO_ARCHIVO and base D:\app
                        // gives "Error -32: LEYENDO_ARCHIVO D:\app, text".
                        sw.WriteLine(string.Format("Error {0}: {1} {2}, {3}", tipoErrorNum, tipoError, path, pMsj));
                    }
                    else {
                        // Non-error entries carry only the category text and the message; the code
                        // is not written.
                        sw.WriteLine(string.Format("{0}, {1}", tipoError, pMsj.ToString()));
                    }
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (UnauthorizedAccessException ex) {
                // Any failure to write the log is printed to the console and swallowed, so logging
                // never throws back into the caller, including the calls made from catch blocks
                // elsewhere in the class.
                Console.WriteLine(ex.Message);
            }
            catch (FormatException fex) {
                Console.WriteLine(fex.Message);
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Traza de modo prueba: el mismo registro que GuardarLog(pMsj, tipoError, 0, false, true).
        /// </summary>
        public void GuardarLog(string pMsj, string tipoError) {
            // With isFullPath true the entry goes to _path.log, and the code 0 is not written
            // because pIsError is false.
            GuardarLog(pMsj, tipoError, 0, false, true);
        }

        /// <summary>
        /// Same log layout and file choice as the int overload, but the code is written exactly as
        /// the caller's text, so a non-numeric code such as A12 can be logged; a null code prints
        /// as empty.
        /// </summary>
        public void GuardarLog(string pMsj, string tipoError, string tipoErrorNum, bool pIsError, bool isFullPath) {
            // Guarda el log de errores en el mismo path
            try {
                string path = _path;
                if (!isFullPath) {
                    path = string.Format("{0}\\Errores", this._path);
                }
                using (StreamWriter sw = new StreamWriter(path + ".log", true)) {
                    sw.WriteLine("*******************************");
                    sw.WriteLine(DateTime.Now);
                    if (pIsError) {
                        sw.WriteLine(string.Format("Error {0}: {1} {2}, {3}", tipoErrorNum, tipoError, path, pMsj));
                    }
                    else {
                        sw.WriteLine(string.Format("{0}, {1}", tipoError, pMsj.ToString()));
                    }
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (UnauthorizedAccessException ex) {
                Console.WriteLine(ex.Message);
            }
            catch (FormatException fex) {
                Console.WriteLine(fex.Message);
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds the result INI and writes it over _path.ini. pIsTimbrado true writes a [CFDI]
        /// section from the service reply in pResultado and local data in pResultadoLocal; false
        /// writes a [CFD] section from pResultado alone. A non-empty value in the first entries of
        /// pResultado selects an error line; otherwise the success fields are written. Each section
        /// ends with an Error= line, where 0 means success.
        /// </summary>
        public void GuardarSalida(string[] pResultado, bool pIsTimbrado, string[] pResultadoLocal, StringBuilder pReferencia) {
            Console.WriteLine("Generando archivo de salida");
            StringBuilder sbContenidoArchivo = new StringBuilder();
            // Error code reported for a successful [CFDI] result; stays 0 unless entry 12 of the
            // reply carries one.
            string retError = "0";
            try {
                if (pIsTimbrado) {
                    // CFDI
                    sbContenidoArchivo.AppendLine("[CFDI]");
                    // The [CFDI] section puts the local time right after the header; the [CFD]
                    // section has no time line.
                    sbContenidoArchivo.AppendLine(System.DateTime.Now.ToString());
                    // Any non-empty entry among 0, 1 and 2 takes the error path and skips every
                    // success field.
                    if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1]) || !String.IsNullOrEmpty(pResultado[2])) {
                        if (!String.IsNullOrEmpty(pResultado[0])) {
                            // With entry 0 set, all three are joined: {"301","bad","x"} gives
                            // Error=301,bad--x.
                            sbContenidoArchivo.AppendLine(string.Format("Error={0},{1}--{2}", pResultado[0], pResultado[1], pResultado[2]));
                        }
                        else {
                            // Reached only with entry 0 empty, so the outcome rests on entry 1:
                            // non-empty gives Error=<1>,<2>, otherwise only entry 2 was set and
                            // the fixed code is written.
                            if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1])) {
                                sbContenidoArchivo.AppendLine(string.Format("Error={0},{1}", pResultado[1], pResultado[2]));
                            }
                            else {
                                // RESPUESTA_WS casts to -3, so this line reads Error=-3.
                                sbContenidoArchivo.AppendLine("Error=" + ((int)ERRORES.RESPUESTA_WS).ToString());
                            }
                        }
                    }
                    else {
                        // The success path reads pResultadoLocal up to index 5 and pResultado up
                        // to index 12, so shorter arrays raise IndexOutOfRangeException; the catch
                        // below logs it and the lines built so far are still written out.
                        sbContenidoArchivo.AppendLine("sello=" + pResultadoLocal[4]);
                        sbContenidoArchivo.AppendLine("cadena=" + pResultadoLocal[2]);
                        sbContenidoArchivo.AppendLine("cadenaTimbre=" + pResultado[4]);
                        sbContenidoArchivo.AppendLine("certNumber=" + pResultado[9]);
                        sbContenidoArchivo.AppendLine("folioFiscal=" + pResultado[0]);
                        sbContenidoArchivo.AppendLine("fechaTimbrado=" + pResultado[7]);
                        sbContenidoArchivo.AppendLine("selloSat=" + pResultado[10]);
                        sbContenidoArchivo.AppendLine("serie=" + pResultado[0]);
                        sbContenidoArchivo.AppendLine("UUID=" + pResultado[6]);
                        sbContenidoArchivo.AppendLine("cadenaNomina=" + pResultado[11]);
                        sbContenidoArchivo.AppendLine("versionCertificacion=" + pResultado[5]);
                        sbContenidoArchivo.AppendLine("certificado=" + pResultadoLocal[5]);
                        // pReferencia must not be null; its whole text is written as one value.
                        sbContenidoArchivo.AppendLine("referencia=" + pReferencia.ToString());
                        // A non-empty entry 12 replaces the 0 code, so a stamped result can still
                        // report a code on its Error line.
                        if (!String.IsNullOrEmpty(pResultado[12]))
                            retError = pResultado[12];
                        sbContenidoArchivo.AppendLine("Error=" + retError);
                    }
                }
                else {
                    // CFD
                    sbContenidoArchivo.AppendLine("[CFD]");
                    // In the [CFD] branch only entries 0 and 1 decide the error path.
                    if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1])) {
                        if (!String.IsNullOrEmpty(pResultado[0])) {
                            // When entry 0 is set the line carries entry 1 as its value, not entry
                            // 0.
                            sbContenidoArchivo.AppendLine(string.Format("Error={0}", pResultado[1]));
                        }
                        else {
                            // Entry 0 empty but entry 1 set writes GENERANDO_ARCHIVO, which reads
                            // Error=-4.
                            sbContenidoArchivo.AppendLine("Error=" + ((int)ERRORES.GENERANDO_ARCHIVO).ToString());
                        }
                    }
                    else {
                        // The success path reads pResultado up to index 5.
                        sbContenidoArchivo.AppendLine("sello=" + pResultado[4]);
                        sbContenidoArchivo.AppendLine("cadena=" + pResultado[2]);
                        sbContenidoArchivo.AppendLine("certificado=" + pResultado[3]);
                        sbContenidoArchivo.AppendLine("noCertificado=" + pResultado[5]);
                        sbContenidoArchivo.AppendLine("Error=0");
                    }
                }
            }
            catch (UnauthorizedAccessException) {
            }
            catch (IOException ex) {
                // Build failures are logged to _path.log whatever the constructor, because
                // isFullPath is passed as true; an UnauthorizedAccessException above is dropped
                // with no log.
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI, true, true);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI, true, true);
            }
            // Runs even when building failed, so the written file may hold a partial section.
            try {
                Console.WriteLine("Guardando archivo de salida");
                // Append false overwrites any earlier _path.ini; Encoding.Default writes in the
                // system ANSI code page, so how accented characters are stored depends on the
                // machine's settings.
                using (StreamWriter sw = new StreamWriter(_path + ".ini", false, Encoding.Default)) {
                    sw.Write(sbContenidoArchivo.ToString());
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (UnauthorizedAccessException) {
            }
            catch (IOException ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_INI.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_INI, true, true);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_INI.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_INI, true, true);
            }
        }

        /// <summary>
        /// Writes a [DERIP] section to _path.ini with the same error rules as the [CFDI] branch
        /// above, but with no payroll string line, and its success Error line is always 0 because
        /// entry 12 is never read. UnauthorizedAccessException is not singled out here, so the
        /// general catch logs it.
        /// </summary>
        public void GuardarSalida(string[] pResultado, string[] pResultadoLocal, StringBuilder pReferencia) {
            StringBuilder sbContenidoArchivo = new StringBuilder();
            string retError = "0";
            try {
                sbContenidoArchivo.AppendLine("[DERIP]");
                sbContenidoArchivo.AppendLine(System.DateTime.Now.ToString());
                // Any of entries 0 to 2 non-empty selects the error path: entry 0 set writes all
                // three, entry 1 set writes entries 1 and 2, and only entry 2 set writes Error=-3.
                if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1]) || !String.IsNullOrEmpty(pResultado[2])) {
                    if (!String.IsNullOrEmpty(pResultado[0])) {
                        sbContenidoArchivo.AppendLine(string.Format("Error={0},{1}--{2}", pResultado[0], pResultado[1], pResultado[2]));
                    }
                    else {
                        if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1])) {
                            sbContenidoArchivo.AppendLine(string.Format("Error={0},{1}", pResultado[1], pResultado[2]));
                        }
                        else {
                            sbContenidoArchivo.AppendLine("Error=" + ((int)ERRORES.RESPUESTA_WS).ToString());
                        }
                    }
                }
                else {
                    // The success path needs pResultado with at least 11 entries and
                    // pResultadoLocal with at least 6.
                    sbContenidoArchivo.AppendLine("sello=" + pResultadoLocal[4]);
                    sbContenidoArchivo.AppendLine("cadena=" + pResultadoLocal[2]);
                    sbContenidoArchivo.AppendLine("cadenaTimbre=" + pResultado[4]);
                    sbContenidoArchivo.AppendLine("certNumber=" + pResultado[9]);
                    sbContenidoArchivo.AppendLine("folioFiscal=" + pResultado[0]);
                    sbContenidoArchivo.AppendLine("fechaTimbrado=" + pResultado[7]);
                    sbContenidoArchivo.AppendLine("selloSat=" + pResultado[10]);
                    sbContenidoArchivo.AppendLine("serie=" + pResultado[0]);
                    sbContenidoArchivo.AppendLine("UUID=" + pResultado[6]);
                    sbContenidoArchivo.AppendLine("versionCertificacion=" + pResultado[5]);
                    sbContenidoArchivo.AppendLine("certificado=" + pResultadoLocal[5]);
                    sbContenidoArchivo.AppendLine("referencia=" + pReferencia.ToString());
                    sbContenidoArchivo.AppendLine("Error=" + retError);
                }
            }
            catch (IOException ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI, true, true);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA_INI, true, true);
            }
            try {
                // Overwrites _path.ini in the system ANSI code page, even after a failed build.
                using (StreamWriter sw = new StreamWriter(_path + ".ini", false, Encoding.Default)) {
                    sw.Write(sbContenidoArchivo.ToString());
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (IOException ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_INI.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_INI, true, true);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_INI.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_INI, true, true);
            }
        }

        /// <summary>
        /// Writes a section named after nombreArchivo in upper case, holding either an error line
        /// or the caller's prepared content followed by Error=0. isPathCompleto chooses both the
        /// output file and the log file used for failures.
        /// </summary>
        public void GuardarSalida(string[] pResultado, StringBuilder sbContenidoArchivo, string nombreArchivo, bool isPathCompleto) {
            StringBuilder sbContenidoSalida = new StringBuilder();
            try {
                // For example nombreArchivo salida.ini gives the header [SALIDA.INI]; a null name
                // throws here and the general catch logs it.
                sbContenidoSalida.AppendLine(string.Format("[{0}]", nombreArchivo.ToUpper()));
                sbContenidoSalida.AppendLine(System.DateTime.Now.ToString());
                // Two reply styles are told apart by entry 0: any non-empty value other than
                // FALSE, in any case, writes Error=<0>,<1>--<2>; exactly FALSE writes Error=<1>,
                // so {"false","-5",""} gives Error=-5; an empty or null entry 0 with entry 1 or 2
                // set writes Error=-3.
                if (!String.IsNullOrEmpty(pResultado[0]) || !String.IsNullOrEmpty(pResultado[1]) || !String.IsNullOrEmpty(pResultado[2])) {
                    //Valores que devuelve una funcion en c#
                    if (!String.IsNullOrEmpty(pResultado[0]) && pResultado[0].ToUpper() != "FALSE")
                        sbContenidoSalida.AppendLine(string.Format("Error={0},{1}--{2}", pResultado[0], pResultado[1], pResultado[2]));
                    else {
                        //Valores que devuelve una funcion en foxpro
                        if (pResultado[0] != null && pResultado[0].ToUpper() == "FALSE")
                            sbContenidoSalida.AppendLine("Error=" + pResultado[1]);
                        else
                            sbContenidoSalida.AppendLine("Error=" + ((int)ERRORES.RESPUESTA_WS).ToString());
                    }
                }
                else {
                    // The caller's builder is copied as is, so it should already end with a line
                    // break, or Error=0 is joined onto its last line.
                    sbContenidoSalida.Append(sbContenidoArchivo.ToString());
                    sbContenidoSalida.AppendLine("Error=0");
                }
            }
            catch (UnauthorizedAccessException) {
            }
            catch (IOException ex) {
                // Logging uses isPathCompleto as the mode, so entries go to _path.log when true
                // and to Errores.log under _path when false.
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA, true, isPathCompleto);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA.ToString(), (int)ERRORES.GENERANDO_STRINGBUILDER_PARA_SALIDA, true, isPathCompleto);
            }
            try {
                // The file's path is kept apart from _path, so later calls and logs use the same base.
                string pathSalida;
                // True writes _path.ini; false writes nombreArchivo inside the _path folder with
                // no extension added, so D:\app and salida.ini give D:\app\salida.ini.
                if (isPathCompleto)
                    pathSalida = string.Format("{0}.ini", _path);
                else
                    pathSalida = string.Format("{0}\\{1}", _path, nombreArchivo);
                // Overwrites the target file in the system ANSI code page.
                using (StreamWriter sw = new StreamWriter(pathSalida, false, Encoding.Default)) {
                    sw.Write(sbContenidoSalida.ToString());
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (UnauthorizedAccessException) {
            }
            catch (IOException ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_SALIDA.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_SALIDA, true, isPathCompleto);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_SALIDA.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_SALIDA, true, isPathCompleto);
            }
        }

        /// <summary>
        /// Writes or appends raw builder text to a file derived from _path and nombreArchivo,
        /// keeping the result in _path. isAppend false overwrites the file with sbContenidoArchivo
        /// followed by sbContenidoAñadir; isAppend true appends only sbContenidoAñadir.
        /// </summary>
        public void GuardarSalida(StringBuilder sbContenidoAñadir, StringBuilder sbContenidoArchivo, string nombreArchivo, bool isAppend) {
            // Unlike the overload above, this reassigns _path. In directory mode, repeated calls
            // nest the file name again.
            if (_isFullPath) //Buscar: Path completo (indica cuando al generar el archivo, en la entrada ya viene especificada la ruta del archivo)
                _path = string.Format("{0}", _path);
            else
                _path = string.Format("{0}\\{1}", _path, nombreArchivo);
            try {
                // A StreamWriter opened without an encoding writes UTF-8 without a byte order
                // mark, unlike the .ini writers above.
                using (StreamWriter sw = new StreamWriter(_path, isAppend)) {
                    if (!isAppend)
                        sw.Write(string.Format("{0}", sbContenidoArchivo.ToString()));
                    // Both builders are written with no separator, so any line breaks must already
                    // be in their text.
                    sw.Write(string.Format("{0}", sbContenidoAñadir.ToString()));
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (UnauthorizedAccessException ex) {
                // Access denied is shown in a message box with the stack trace instead of being
                // logged; the dialog blocks this thread until it is closed.
                string msjErr = string.Format("Error al generar el archivo de salida. {0} -- {1}", ex.Message, ex.StackTrace);
                MessageBox.Show(msjErr, "Alrizo - AlrizoPlugIns");
            }
            catch (IOException ioe) {
                // Other failures are logged with _isFullPath as the mode, against the _path just
                // reassigned.
                GuardarLog(ioe.Message, ERRORES.GENERANDO_ARCHIVO_SALIDA.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_SALIDA, true, _isFullPath);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message, ERRORES.GENERANDO_ARCHIVO_SALIDA.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_SALIDA, true, _isFullPath);
            }
        }

        /// <summary>
        /// Returns five strings in a fixed order that callers index into: 0 machine name, 1 user
        /// domain, 2 user name, 3 OS version text, 4 logical processor count.
        /// </summary>
        public List<string> GetDataUserStation() {
            List<string> lDatosUsuarioEstacion = new List<string>();
            lDatosUsuarioEstacion.Add(Environment.MachineName); //Nombre de la estación
            lDatosUsuarioEstacion.Add(Environment.UserDomainName); //Dominio de usuario
            lDatosUsuarioEstacion.Add(Environment.UserName); //Nombre del usuario que accede
            lDatosUsuarioEstacion.Add(Environment.OSVersion.ToString());
            lDatosUsuarioEstacion.Add(Environment.ProcessorCount.ToString());
            return lDatosUsuarioEstacion;
        }

        /// <summary>
        /// Substitution cipher keyed by the current day of the month. Each character found in Ascii
        /// is replaced by the CodigoOriginal character at its Ascii index plus the day minus 1,
        /// wrapped once by CodigoOriginal's length, and decoding undoes the shift. Characters in
        /// neither alphabet pass through unchanged. Because the key is DateTime.Now.Day, text
        /// decodes correctly only on a day with the same number as the day it was encoded.
        /// </summary>
        public StringBuilder CodingDecodingTexByCode(bool isCodificar, StringBuilder sbTexto) {
            StringBuilder sbReturn = new StringBuilder();
            char cLetra;
            int idxValGeneral = 0, idxValAux = 0;
            int auxCodificado = 0, auxDecodificado = 0;
            // The day, 1 to 31, sets the shift; day 1 gives a shift of 0, so Ascii index n maps to
            // CodigoOriginal index n.
            int aux = DateTime.Now.Day;
            if (isCodificar) {
                for (int i = 0; i < sbTexto.Length; i++) {
                    cLetra = sbTexto.ToString()[i];
                    idxValGeneral = Ascii.IndexOf(cLetra);
                    if (idxValGeneral > (-1)) {
                        // Example on day 5: 'A' at Ascii index 0 becomes 0 + 5 - 1 = 4, so
                        // CodigoOriginal[4] is written.
                        idxValAux = idxValGeneral + aux - 1;
                        // Only one subtraction is done, so the wrap holds while index plus shift
                        // stays below twice CodigoOriginal's length.
                        if (idxValAux >= (CodigoOriginal.Length)) {
                            idxValAux -= CodigoOriginal.Length;
                        }
                        sbReturn.Append(CodigoOriginal[idxValAux]);
                    }
                    else {
                        sbReturn.Append(cLetra);
                    }
                }
            }
            else {
                for (int i = 0; i < sbTexto.Length; i++) {
                    cLetra = sbTexto.ToString()[i];
                    auxDecodificado = CodigoOriginal.IndexOf(cLetra);
                    if (auxDecodificado > (-1)) {
                        auxCodificado = auxDecodificado - aux + 1;
                        if (auxCodificado < 0) {
                            // A negative result is wrapped by adding CodigoOriginal's length,
                            // mirroring the wrap used in encoding.
                            auxCodificado = CodigoOriginal.Length - (-auxCodificado);
                        }
                        // Example on day 5: CodigoOriginal[4] gives 4 - 5 + 1 = 0, so Ascii[0],
                        // 'A', is restored.
                        sbReturn.Append(Ascii[auxCodificado]);
                    }
                    else {
                        sbReturn.Append(cLetra);
                    }
                }
            }
            return sbReturn;
        }

        /// <summary>
        /// Converts text to and from hexadecimal character codes. Encoding writes each character's
        /// UTF-16 code in upper-case hex with no padding or separator; decoding reads fixed
        /// two-digit pairs, so a round trip holds only for codes 0x10 to 0xFF, each written as
        /// exactly two digits.
        /// </summary>
        public StringBuilder CodingDecodingTexHex(bool isCodificar, StringBuilder sbTexto) {
            StringBuilder sbReturn = new StringBuilder();
            char[] cArreglo = null;
            string subValor;
            // The raw two-character CR LF pair, so line breaks inside the hex text can be skipped
            // while decoding.
            string strSkip = char.ConvertFromUtf32(13) + char.ConvertFromUtf32(10);
            int iValorAsc = 0;
            int aux = DateTime.Now.Day;
            if (isCodificar) {
                cArreglo = sbTexto.ToString().ToCharArray();
                foreach (char item in cArreglo) {
                    iValorAsc = Convert.ToInt32(item);
                    // For example 'A' (65) gives 41 and 'ñ' (241) gives F1, so "Añ" becomes 41F1.
                    sbReturn.Append(string.Format("{0:X}", iValorAsc));
                }
            }
            else {
                // Stepping by 2 means an odd-length input makes the last Substring throw
                // ArgumentOutOfRangeException, which this method does not catch.
                for (int i = 0; i < sbTexto.Length; i += 2) {
                    subValor = sbTexto.ToString().Substring(i, 2);
                    // A line break is skipped only when it starts at an even offset: "41\r\n42"
                    // decodes to "AB".
                    if (subValor != strSkip) { //Excluye el enter | LF (13 y 10 en Ascii) y CR | LF "\r\n".
                        // A pair that is not valid hex throws FormatException to the caller.
                        iValorAsc = Convert.ToInt32(subValor, 16);
                        sbReturn.Append(((char)iValorAsc));
                    }
                }
            }
            return sbReturn;
        }

        /// <summary>
        /// Reads every line of a file into a list. Returns null, after logging, when the file is
        /// missing or a read fails. isSMTP true keeps blank lines; false removes them.
        /// </summary>
        public List<string> ReadDataFileToList(string path, bool isSMTP) {
            List<string> lineas = null;
            StringBuilder sb = new StringBuilder();
            try {
                if(File.Exists(path)) {
                    // File.ReadAllLines detects a byte order mark and otherwise reads UTF-8.
                    lineas = File.ReadAllLines(path).ToList();
                    if(!isSMTP) {
                        for(int i = 0; i < lineas.Count; i++) {
                            if(String.IsNullOrEmpty(lineas[i])) {
                                // Stepping i back after RemoveAt checks again the line that moved
                                // into slot i, so runs of blanks are all removed: {"a","","","b"}
                                // becomes {"a","b"}. Lines holding only spaces are kept, since
                                // only empty strings match.
                                lineas.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
                else
                    GuardarLog(string.Format("El archivo {0} no existe", path), ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            catch(NullReferenceException ex) {
                // Failures add the stack trace to the message and use _isFullPath as the log mode.
                GuardarLog(ex.Message + ", " + ex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            catch(IOException ioex) {
                GuardarLog(ioex.Message + ", " + ioex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            catch(Exception ex) {
                GuardarLog(ex.Message + ", " + ex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            return lineas;
        }

        /// <summary>
        /// Reads a whole file as text. Unlike ReadDataFileToList, a missing file or read failure
        /// returns an empty builder, not null, so callers tell it from an empty file only through
        /// the log.
        /// </summary>
        public StringBuilder ReadDataFile(string path) {
            StringBuilder sb = new StringBuilder();
            try {
                if (File.Exists(path)) {
                    // StreamReader detects a byte order mark and defaults to UTF-8 otherwise.
                    using(StreamReader sr = new StreamReader(path)) {
                        sb.Append(sr.ReadToEnd());
                        sr.Close();
                    }
                }
                else {
                    GuardarLog(string.Format("El archivo {0} no existe", path), ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
                }
            }
            catch (NullReferenceException ex) {
                GuardarLog(ex.Message + ", " + ex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            catch (IOException ioex) {
                GuardarLog(ioex.Message + ", " + ioex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            catch (Exception ex) {
                GuardarLog(ex.Message + ", " + ex.StackTrace, ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            return sb;
        }

        /// <summary>
        /// Appends one empty line for each i from numLineas + 1 to 14: numLineas 10 gives 4 blank
        /// lines, 13 gives 1, 14 or more gives none, and a negative count gives more than 14.
        /// </summary>
        public StringBuilder MakeLinesEmpty(int numLineas) {
            StringBuilder lineasVacias = new StringBuilder();
            for (int i = (numLineas + 1); i < 15; i++) //El max de lineas es hasta 15
            {
                lineasVacias.AppendLine(string.Empty);
            }
            return lineasVacias;
        }

        /// <summary>
        /// Decodes pairs of hex digits into characters with codes 0 to 255. The loop stops when
        /// fewer than two digits remain, so an odd trailing digit is ignored: "414" gives "A". On
        /// an invalid pair or a null input a message box is shown and the characters decoded so far
        /// are returned.
        /// </summary>
        public string HexString2Ascii(string hexString) {
            StringBuilder sbAscii = new StringBuilder();
            try {
                for (int i = 0; i <= hexString.Length - 2; i += 2) {
                    sbAscii.Append(Convert.ToString(Convert.ToChar(int.Parse(hexString.Substring(i, 2), NumberStyles.HexNumber))));
                }
            }
            catch (Exception) {
                MessageBox.Show("Error: Hexadecimal");
            }
            return sbAscii.ToString();
        }

        /// <summary>
        /// Encodes UTF-8 text with HttpServerUtility.UrlTokenEncode, or decodes it back. That form
        /// is base64 with '-' and '_' in place of '+' and '/', and the padding replaced by one
        /// digit giving how many '=' were removed: "Hi" is SGk= in base64 and SGk1 here. Empty
        /// input and any failure, such as a malformed token, return an empty builder.
        /// </summary>
        public StringBuilder CodingDecodingTexBase64(bool isCodificar, StringBuilder sbTexto) {
            StringBuilder sbReturn = new StringBuilder();
            if (!string.IsNullOrEmpty(sbTexto.ToString())) {
                try {
                    if (isCodificar) { //Encode
                        sbReturn.Append(HttpServerUtility.UrlTokenEncode(Encoding.UTF8.GetBytes(sbTexto.ToString())));
                    }
                    else { //Decode
                        sbReturn.Append(Encoding.UTF8.GetString(HttpServerUtility.UrlTokenDecode(sbTexto.ToString())));
                    }
                }
                catch (Exception) {
                }
            }
            return sbReturn;
        }

        /// <summary>
        /// Compresses a file into a zip beside it, or extracts that zip, naming the archive by
        /// replacing extFile in pathFile with zip: D:\x\f.xml with xml gives D:\x\f.zip. Returns
        /// true only when the save or extraction finishes; every exception is swallowed with no log
        /// and gives false.
        /// </summary>
        public bool ZipFile(bool isExtraction, string pathFile, string extFile) { //zip |unzip | (C)ompress |(D)ecompress       
            bool exito = false;
            if (!isExtraction) {
                try {
                    using (Ionic.Zip.ZipFile archivozip = new Ionic.Zip.ZipFile()) {
                        // The file is read from its full path, and the entry is stored without folders.
                        archivozip.AddFile(pathFile, string.Empty);
                        archivozip.Save(string.Format("{0}", pathFile.Replace(extFile, "zip")));
                        exito = true;
                    }
                }
                catch (Exception) {
                }
            }
            else {
                try {
                    using (Ionic.Zip.ZipFile archivozip = Ionic.Zip.ZipFile.Read(string.Format("{0}", pathFile.Replace(extFile, "zip")))) {
                        // Entries go under _path, so the target depends on the constructor: the
                        // executable's folder, or the full path given to the one-parameter
                        // constructor.
                        archivozip.ExtractAll(this._path);
                        exito = true;
                    }
                }
                catch (Exception) {
                }
            }
            return exito;
        }

        /// <summary>
        /// Reads a file into a byte array through a FileStream. With _isFullPath, pFileName is used
        /// as the whole path; otherwise it is joined under _path. A missing file is logged and
        /// gives null, while exceptions from opening or reading are not caught and reach the
        /// caller.
        /// </summary>
        public byte[] CreateFileToArrayStream(StringBuilder pPathAdicional, string pFileName) {
            StringBuilder sbPathFile = new StringBuilder();
            byte[] datos = null;
            if (_isFullPath) { //Buscar: Path completo (indica cuando al generar el archivo, en la entrada ya viene especificada la ruta del archivo)
                // Both branches produce the same text, since the first runs only when pFileName
                // equals _path.
                if (pFileName == _path)
                    sbPathFile.AppendFormat("{0}", _path);
                else
                    sbPathFile.AppendFormat("{0}", pFileName);
            }
            else
                sbPathFile.AppendFormat("{0}\\{1}", _path, pFileName);
            if (File.Exists(sbPathFile.ToString())) {
                using (FileStream fs = new FileStream(sbPathFile.ToString(), FileMode.Open, FileAccess.Read)) {
                    // Convert.ToInt32 throws OverflowException for files of 2 GiB or more.
                    var tamañoArchivo = Convert.ToInt32(fs.Length);
                    datos = new byte[tamañoArchivo];
                    fs.Read(datos, 0, tamañoArchivo);
                    fs.Close();
                }
            }
            else {
                GuardarLog(string.Format("Error: No se creo el archivo de bytes de {0} al no existir el archivo/ruta. ", sbPathFile.ToString()),
                   ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            return datos;
        }

        /// <summary>
        /// Crea un arreglo de bytes para un archivo
        /// No usar StreaReader tiene problemas con codificación en archivos png, jpeg por ej.
        /// </summary>
        /// <param name="pPathAdicional"></param>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        public byte[] CreateFileToArray(StringBuilder pPathAdicional, string pFileName) {
            // Same path resolution as CreateFileToArrayStream, but File.ReadAllBytes reads the
            // whole file, and read failures are logged as LEYENDO_BYTES (-59) and give null.
            StringBuilder sbPathFile = new StringBuilder();
            byte[] datos = null;
            if (_isFullPath) { //Buscar: Path completo (indica cuando al generar el archivo, en la entrada ya viene especificada la ruta del archivo)
                if (pFileName == _path)
                    sbPathFile.AppendFormat("{0}", _path);
                else
                    sbPathFile.AppendFormat("{0}", pFileName);
            }
            else
                sbPathFile.AppendFormat("{0}\\{1}", _path, pFileName);
            // The file can still vanish between this check and the read; that case lands in the
            // FileNotFoundException catch.
            if (File.Exists(sbPathFile.ToString())) {
                try {
                    datos = File.ReadAllBytes(sbPathFile.ToString());
                }
                catch (FileLoadException ex) {
                    GuardarLog(string.Format("Error: leyendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                       ERRORES.LEYENDO_BYTES.ToString(), (int)ERRORES.LEYENDO_BYTES, true, _isFullPath);
                }
                catch (FileNotFoundException ex) {
                    GuardarLog(string.Format("Error: leyendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                       ERRORES.LEYENDO_BYTES.ToString(), (int)ERRORES.LEYENDO_BYTES, true, _isFullPath);
                }
                catch (Exception ex) {
                    GuardarLog(string.Format("Error: leyendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                       ERRORES.LEYENDO_BYTES.ToString(), (int)ERRORES.LEYENDO_BYTES, true, _isFullPath);
                }
            }
            else {
                // A missing file logs LEYENDO_ARCHIVO (-32) and returns null.
                GuardarLog(string.Format("Error: No se creo el archivo de bytes de {0} al no existir el archivo/ruta. ", sbPathFile.ToString()),
                   ERRORES.LEYENDO_ARCHIVO.ToString(), (int)ERRORES.LEYENDO_ARCHIVO, true, _isFullPath);
            }
            return datos;
        }

        /// <summary>
        /// Crea un archivo a partir de un arreglo de bytes
        /// </summary>
        /// <param name="pPathAdicional"></param>
        /// <param name="pFileName"></param>
        /// <param name="fileArray"></param>
        /// <returns></returns>
        public bool CreateFileFromArray(StringBuilder pPathAdicional, string pFileName, byte[] fileArray) {
            // Writes fileArray to the resolved path, creating or overwriting the file; the folder
            // must already exist. Returns true only if the write completes, and a null array or
            // missing folder is logged as ESCRIBIENDO_BYTES (-60) and gives false.
            StringBuilder sbPathFile = new StringBuilder();
            bool exito = false;
            if (_isFullPath) { //Buscar: Path completo (indica cuando al generar el archivo, en la entrada ya viene especificada la ruta del archivo)
                if (pFileName == _path)
                    sbPathFile.AppendFormat("{0}", _path);
                else
                    sbPathFile.AppendFormat("{0}", pFileName);
            }
            else
                sbPathFile.AppendFormat("{0}\\{1}", _path, pFileName);
            try {
                File.WriteAllBytes(sbPathFile.ToString(), fileArray);
                exito = true;
            }
            catch (FileLoadException ex) {
                GuardarLog(string.Format("Error: escribiendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                   ERRORES.ESCRIBIENDO_BYTES.ToString(), (int)ERRORES.ESCRIBIENDO_BYTES, true, _isFullPath);
            }
            catch (FileNotFoundException ex) {
                GuardarLog(string.Format("Error: escribiendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                   ERRORES.ESCRIBIENDO_BYTES.ToString(), (int)ERRORES.ESCRIBIENDO_BYTES, true, _isFullPath);
            }
            catch (Exception ex) {
                GuardarLog(string.Format("Error: escribiendo bytes de {0}.\r\n {1}--{2} ", sbPathFile.ToString(), ex.Message, ex.StackTrace),
                   ERRORES.ESCRIBIENDO_BYTES.ToString(), (int)ERRORES.ESCRIBIENDO_BYTES, true, _isFullPath);
            }
            return exito;
        }

        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes of data as 32 lower-case hex digits; a null
        /// data throws ArgumentNullException to the caller.
        /// </summary>
        public StringBuilder MD5Hash(string data) {
            /*Genera un Sello MD5 con la cadena recibida*/
            MD5 md5 = MD5.Create("MD5");
            // ComputeHash also stores the digest in the Hash property, which the next line reads.
            md5.ComputeHash(Encoding.UTF8.GetBytes(data));
            byte[] bMD5 = md5.Hash;
            StringBuilder sbMD5 = new StringBuilder();
            foreach (byte item in bMD5) {
                // Format x2 pads each byte to two digits, so 0x0A gives 0a and the length stays
                // fixed.
                sbMD5.Append(item.ToString("x2"));
            }
            return sbMD5;
        }

        /// <summary>
        /// Works like MD5Hash with SHA-1, giving 40 lower-case hex digits.
        /// </summary>
        public StringBuilder Sha1Hash(string data) {
            /*Genera un Sello SHA1 con la cadena recibida*/
            SHA1 sha1 = SHA1.Create("SHA1");
            sha1.ComputeHash(Encoding.UTF8.GetBytes(data));
            byte[] bSHA1 = sha1.Hash;
            StringBuilder sbSHA1 = new StringBuilder();
            foreach (byte item in bSHA1) {
                sbSHA1.Append(item.ToString("x2"));
            }
            return sbSHA1;
        }

        /// <summary>
        /// Today's date as year, month, day with the month and day zero-padded to two digits, for
        /// example day 5 of month 3 gives "05" and "03". conGuiones true gives hyphen separators.
        /// False gives digits only.
        /// </summary>
        public string ConvFecha(bool conGuiones) {
            DateTime fechaSistemaTemp = DateTime.Now;
            string diaTemp, mesTemp;
            // Only days 1 to 9 are padded; 10 to 31 are already two digits.
            if ((fechaSistemaTemp.Day < 10) && (fechaSistemaTemp.Day > 0))
                diaTemp = "0" + fechaSistemaTemp.Day.ToString();
            else
                diaTemp = fechaSistemaTemp.Day.ToString();
            if ((fechaSistemaTemp.Month < 10) && (fechaSistemaTemp.Month > 0))
                mesTemp = "0" + fechaSistemaTemp.Month.ToString();
            else
                mesTemp = fechaSistemaTemp.Month.ToString();
            if (conGuiones)
                return string.Format("{0}-{1}-{2}", fechaSistemaTemp.Year.ToString(), mesTemp, diaTemp);
            else
                return string.Format("{0}{1}{2}", fechaSistemaTemp.Year.ToString(), mesTemp, diaTemp);
        }

        /// <summary>
        /// Formats the given date as year-month-day with hyphens and a two-digit month and day, so
        /// day 7 of month 11 gives the year followed by -11-07; the time part is ignored.
        /// </summary>
        public string ConvFecha(DateTime pFechaPick) {
            DateTime fechaSistemaTemp = pFechaPick;
            string diaTemp, mesTemp, fechaRet;
            if ((fechaSistemaTemp.Day < 10) && (fechaSistemaTemp.Day > 0))
                diaTemp = "0" + fechaSistemaTemp.Day.ToString();
            else
                diaTemp = fechaSistemaTemp.Day.ToString();
            if ((fechaSistemaTemp.Month < 10) && (fechaSistemaTemp.Month > 0))
                mesTemp = "0" + fechaSistemaTemp.Month.ToString();
            else
                mesTemp = fechaSistemaTemp.Month.ToString();
            fechaRet = fechaSistemaTemp.Year.ToString() + "-" + mesTemp + "-" + diaTemp;
            return fechaRet;
        }

        /// <summary>
        /// Returns the current local time as hour, minute and second joined by separator, with no
        /// zero padding: 9 h 5 min 3 s with ':' gives 9:5:3, so the length varies and the text does
        /// not sort by time.
        /// </summary>
        public string ConvHora(char separator) {
            DateTime fechaHoraSistemaTemp = DateTime.Now;
            return string.Format("{1}{0}{2}{0}{3}", separator, fechaHoraSistemaTemp.Hour.ToString(), fechaHoraSistemaTemp.Minute.ToString(), fechaHoraSistemaTemp.Second.ToString());
        }

        /// <summary>
        /// Ensures a folder exists, creating it and any missing parents. In folder mode path is
        /// taken relative to _path, so Salida under D:\app becomes D:\app\Salida; with _isFullPath
        /// it is used as given. Returns false for null or empty input or when creation fails, and
        /// true when the folder existed or was created.
        /// </summary>
        public bool ValidaPath(string path) {
            if (!string.IsNullOrEmpty(path)) {
                if(!_isFullPath)
                    path = string.Format("{0}\\{1}", this._path, path);
                try {
                    if(!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                catch {
                    // Any failure, such as an invalid name or denied access, becomes false with no
                    // log.
                    return false;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Redimensiona la imagen recibida en el tamaño y alto deseado
        /// y regresa un objeto tipo Image/Bitmap
        /// </summary>
        /// <param name="Imagen"></param>
        /// <param name="ancho"></param>
        /// <param name="alto"></param>
        /// <returns></returns>
        public Image RedimensionarImagen(Image Imagen, int ancho, int alto) {
            // Scales the whole image to exactly ancho by alto pixels, without keeping the aspect
            // ratio, and returns a new JPEG-backed image. The input image is disposed on both the
            // success and the failure path, so callers must use only the returned one; on failure
            // the error is logged and null is returned.
            try {
                // The horizontal DPI, truncated to an integer, is applied to both axes of the new
                // bitmap.
                int tasaDpi = Convert.ToInt32(Imagen.HorizontalResolution);
                // A 32-bit RGB format with no alpha channel, so transparent areas are not kept.
                using (Bitmap bmp = new Bitmap(ancho, alto, PixelFormat.Format32bppRgb)) {
                    bmp.SetResolution(tasaDpi, tasaDpi);
                    using (Graphics gfx = Graphics.FromImage(bmp)) {
                        gfx.SmoothingMode = SmoothingMode.AntiAlias;
                        gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        // The full source rectangle is stretched onto the full target rectangle.
                        gfx.DrawImage(Imagen, new Rectangle(0, 0, ancho, alto), new Rectangle(0, 0, Imagen.Width, Imagen.Height), GraphicsUnit.Pixel);
                        // The stream is left open because an image created with Image.FromStream
                        // needs its stream for its whole lifetime.
                        MemoryStream ms = new MemoryStream();
                        // Saving as JPEG re-encodes with lossy compression before the bitmap is
                        // disposed.
                        bmp.Save(ms, ImageFormat.Jpeg);
                        Imagen.Dispose();
                        Imagen = Image.FromStream(ms);
                    }
                }
            }
            catch (Exception ex) {
                GuardarLog(string.Format("Error redimensionando imagen. {0}--{1} ", ex.Message, ex.StackTrace), ERRORES.GENERANDO_ARCHIVO_IMAGEN.ToString(), (int)ERRORES.GENERANDO_ARCHIVO_IMAGEN, true, _isFullPath);
                // The input is disposed here as well, so the caller's reference is unusable after
                // a failure too.
                Imagen.Dispose();
                Imagen = null;
            }
            return Imagen;
        }
        #endregion

        #region Enums
        /// <summary>
        /// Error codes written into output files and logs: the int value goes to Error= lines and
        /// log numbers, and the member name goes to log text through ToString, so renaming a member
        /// changes logged text and renumbering changes what readers of the files see. Values run
        /// from -1 to -220, one per member; 0, used for success in the output files, is not among
        /// them.
        /// </summary>
        public enum ERRORES {
            WEB_SERVICE = -1,
            PARAMETROS = -2,
            /// <summary>
            /// Written as Error=-3 by GuardarSalida when the reply signals an error only through
            /// its later entries.
            /// </summary>
            RESPUESTA_WS = -3,
            /// <summary>
            /// Written as Error=-4 when a [CFD] result has entry 1 set but entry 0 empty.
            /// </summary>
            GENERANDO_ARCHIVO = -4,
            LEYENDO = -5,
            GENERANDO_ARCHIVO_INI = -6,
            GENERANDO_ARCHIVO_XML = -7,
            GENERANDO_ARCHIVO_IMAGEN = -8,
            GENERANDO_CADENA_ORIGINAL = -9,
            GENERANDO_SELLO = -10,
            GENERANDO_LLAVE_CER = -11,
            GENERANDO_BAT = -12,
            EJECUTANDO_BAT = -13,
            LEYENDO_OBTENIENDO_CERTIFICADO = -14,
            CAMPOS_XML = -15,
            FORMANDO_CBB = -16,
            FORMANDO_REFERENCIA = -17,
            OBTENIENDO_FECHA = -18,
            LEYENDO_XML_TIMBRADO = -19,
            GENERANDO_XML_PARA_CADENA_TIMBRADO = -20,
            ELIMINADO_XML_PARA_CADENA_TIMBRADO = -21,
            /// <summary>
            /// Logged when building an .ini section throws.
            /// </summary>
            GENERANDO_STRINGBUILDER_PARA_SALIDA_INI = -22,
            CERTIFICADO_FUERA_DE_VIGENCIA = -23,
            LEYENDO_LISTAS_UIID_CANCELAR = -24,
            CANCELANDO = -25,
            /// <summary>
            /// Logged by the file-name overload of GuardarSalida when building its section throws.
            /// </summary>
            GENERANDO_STRINGBUILDER_PARA_SALIDA = -26,
            GENERANDO_ARCHIVO_SALIDA = -27,
            OBTENIENDO_DATOS_CER = -28,
            OBTENIENDO_PKS_B64 = -29,
            LEYENDO_ESCRIBIENDO_ARCHIVO_MASK = -30,
            CARGANDO_TEMPLATES = -31,
            /// <summary>
            /// Logged by the file readers and byte helpers for missing files and read errors.
            /// </summary>
            LEYENDO_ARCHIVO = -32,
            FORMANDO_EMAIL = -33,
            RECIBIENDO_EMAIL = -34,
            ENVIANDO_EMAIL = -35,
            PARIDAD_PUERTO = -36,
            BITS_PARADA = -37,
            ABRIENDO_PUERTO = -38,
            LEYENDO_PARAMETROS_DEL_PUERTO = -39,
            ASIGNANDO_PARAMETROS_AL_PUERTO = -40,
            BITS_DATOS = -41,
            BAUDIOS = -42,
            PUERTO = -43,
            LONGITUD_RENGLONES_ARCHIVO = -44,
            LLENANDO_DATOS_DE_ARCHIVO = -45,
            CERRANDO_PUERTO = -46,
            VALOR_HEXADECIMAL = -47,
            RECIBIR_DATOS_PUERTO = -48,
            ESCRIBIR_PUERTO = -49,
            OBTENIENDO_ACUSE = -50,
            GUARDANDO_ACUSE_RECUPERADO = -51,
            OBTENIENDO_PROXY = -52,
            VALIDANDO_PROXY = -53,
            AUTENTIFICANDO_PROXY = -54,
            VALIDANDO_URI_PROXY = -55,
            OBTENIENDO_IMPRESORAS = -56,
            HACIENDO_ZIP = -57,
            EXTRAYENDO_ZIP = -58,
            LEYENDO_BYTES = -59,
            ESCRIBIENDO_BYTES = -60,
            OBTENIENDO_HORA_INTERNET = -61,
            OBTENIENDO_INFO_ZONA_HORARIA = -62,
            CONVIRTIENDO_HORA = -63,
            INSERTANDO_COMPLEMENTOS = -64,
            INDEX_COMPLEMENTO = -65,
            REEMPLAZANDO_CABECERA_XML = -66,
            ESTADO_COMPROBANTE = -67,
            LLENANDO_DATOS_DE_LISTA = -68,
            OBTENIENDO_CORREOS_X_ASUNTO = -69,
            LOGUEANDOSE_SERVIDOR_POP = -70,
            VALIDANDO_PATH = -71,
            CONSULTANDO_CREDITOS = -72,
            GENERARANDO_USUARIOS_ZKTECO = -73,
            CONECTANDO_DISPOSITIVO_ZKTECO = -74,
            DESCARGANDO_USUARIOS_ZKTECO = -75,
            CARGANDO_USUARIOS_ZKTECO = -76,
            LEYENDO_ARCHIVO_DAT_LECTURAS_ZKTECO = -77,
            DESCARGANDO_LECTURAS_ZKTECO = -78,
            OBTENIENDO_INFORMACION_DISPOSITIVO_ZKTECO = -79,
            ESTABLECIENDO_INFORMACION_DISPOSITIVO_ZKTECO = -80,
            BORRANDO_USUARIOS_ZKTECO = -81,
            LEYENDO_ARCHIVO_DAT_USUARIOS_ZKTECO = -82,
            LEYENDO_ARCHIVO_DAT_ROSTROS_ZKTECO = -83,
            ENVIANDO_ARCHIVO_FTP = -84,
            VALIDANDO_RFC = -85,
            DEPURANDO_ARCHIVOS_FTP = -86,
            ADDS_ERROR_AL_GUARDAR_EN_DISCO = -87,
            ADDS_ERROR_DERIP_REFERENCIA = -88,
            ADDS_PROBLEMAS_EN_WS = -89,
            ADDS_PROBLEMAS_RETENCION = -90,
            BYTE_OUT_RANGE = -91,
            C2LDERIPRefallida_0x19 = -92,
            C2LSinTimbres_0x48 = -93,
            CANCELACION = -94,
            CANCELACION_ERROR = -95,
            CANT_GET_PRINTERS = -96,
            CONSULTA_CFDI = -97,
            D2LGenericErrorEnMetodo_0x1 = -98,
            DPFPDDError_01 = -99,
            DPFPDDError_02 = -100,
            ERRBUSCER = -101,
            ERRCADORI = -102,
            ERRCERVEN = -103,
            ERRCNFPGLB = -104,
            ERRELCFD = -105,
            ERRFIRPRO = -106,
            ERRHACBAT = -107,
            ERROR_CANCELACION = -108,
            ERROR_CREANDO_XML_DATOS_TIMBRE = -109,
            ERROR_GENERAL = -110,
            ERROR_LEER_XML = -111,
            ERROR_LEYENDO_XML_FAC_TIMBRADA = -112,
            ERROR_TIMBRADO = -113,
            ERROR_TIMBRE_NO_INFO = -114,
            ERROR_TRANSFORMACION = -115,
            ERROR_WEBSERVICE = -116,
            ERRREGBAT = -117,
            ERR_GETTIME_ERRORCONV = -118,
            ERR_GETTIME_ERRORSERV = -119,
            ERR_GETTIME_ERRORZONE = -120,
            ERR_MAIL_CAMPOVACIO = -121,
            ERR_MAIL_ERRSALIDA = -122,
            ERR_MAIL_LEERHEADER = -123,
            ERR_MAIL_LOGIN = -124,
            ERR_PACON_ERROR = -125,
            ERR_PACON_NOEXISTE = -126,
            ERR_ZIP_ERRORCOMP = -127,
            ERR_ZIP_ERRORDECOMP = -128,
            ERR_ZIP_NULLDATA = -129,
            EXCEPCION_NO_CONTROLADA = -130,
            E_CANCELAR = -131,
            E_GUARDAR_CFD = -132,
            Err00001 = -133,
            Err00002 = -134,
            Err00003 = -135,
            Err00004 = -136,
            Err00005 = -137,
            Err00007 = -138,
            Err00015 = -139,
            Err00017 = -140,
            Err00064 = -141,
            Err00065 = -142,
            Err00066 = -143,
            ErrorAlCancelar = -144,
            ErrorAlGenerarCb = -145,
            ErrorEnCertificado = -146,
            ErrorEnLlaveKey = -147,
            Error_AbriendoPuerto = -148,
            Error_Baudios = -149,
            Error_BitsParada = -150,
            Error_CFD = -151,
            Error_Cancelacion = -152,
            Error_CerrandoPuerto = -153,
            Error_ConvertirXML = -154,
            Error_DatoHexadecimal = -155,
            Error_DatoVacio = -156,
            Error_EscribiendoPuerto = -157,
            Error_General = -158,
            Error_Generico = -159,
            Error_Guardar_Archivo = -160,
            Error_InesperadoWS = -161,
            Error_ObtenerAcuse = -162,
            Error_Parametros = -163,
            Error_ParametrosFuera = -164,
            Error_ParametrosTipo = -165,
            Error_PuertoSerial = -166,
            Error_Sellado_XML = -167,
            Error_Timbrar_XML = -168,
            Error_Validacion_Estructura_XML = -169,
            Error_obtenerFolio_XML = -170,
            Excepcion = -171,
            ExcepcionNoControlada = -172,
            GET_COMM_STATE_ERR = -173,
            IO = -174,
            LIBRERIA = -175,
            MSG_CANCELAR_INVALIDO = -176,
            MSG_ERROR_AL_DATOS_RETORNO = -177,
            MSG_ERROR_CANCELAR = -178,
            MSG_ERROR_FORMAR_CFD = -179,
            MSG_ERROR_GRAL = -180,
            MSG_ERROR_TIMBRADO = -181,
            MSG_FALLO_EST_XML = -182,
            MSG_FALTAN_DAT_PRUEBAS = -183,
            MSG_FORMACION_CFDI = -184,
            MSG_NO_ATRI_REF = -185,
            NON_EXISTING_PARITY = -186,
            NO_CONTROLADO = -187,
            NO_FILE_HANDLER = -188,
            ProblemaConArchivo = -189,
            RFC_NO_VALIDO = -190,
            SET_COMM_STATE_ERR = -191,
            TIMBRADO = -192,
            VARIABLE_FILLING_ERR = -193,
            WRNFALLBAT = -194,
            WRNFECNOCR = -195,
            WRNSELDOC = -196,
            WRONG_BAUDS_VALUE = -197,
            WRONG_PORT_FORMAT = -198,
            WRONG_STOPBIT_FORMAT = -199,
            WS = -200,
            XML = -201,
            cERROR_B64_PFX = -202,
            cERROR_CADENA_ORIGINAL = -203,
            cERROR_CERTIFICADO = -204,
            cERROR_CERT_VENCIDO = -205,
            cERROR_EJEC_BAT = -206,
            cERROR_EN_XML_ADDENDA = -207,
            cERROR_EN_XSLT = -208,
            cERROR_FECHA_EXP = -209,
            cERROR_HACER_BAT = -210,
            cERROR_SELLO_DIGITAL = -211,
            crear_acceso_desautorizado = -212,
            error_al_encontrar_version = -213,
            error_al_enviar_email = -214,
            error_al_llenar_parametros_mensaje = -215,
            error_al_validar_con_xsd = -216,
            error_numero_de_renglones = -217,
            http_error = -218,
            no_se_pudo_realizar_la_transformasion_del_xml = -219,
            no_se_puede_convierte_el_puerto_a_entero = -220
        }
        #endregion
    }
}
