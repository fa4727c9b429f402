/*
 * Validates CFD XML files against XSD files kept in the application folder, and repairs
 * entity-style placeholders for accented Spanish letters. HacerValidacionXml picks the main schema
 * file by name from the XML text and stores it in _strXsd. ValidarShema then loads that schema,
 * adds the complement schemas for versions 3.2 and 3.3, and reads the file through a validating
 * reader. The event handler collects every schema error in _sbResultMessage. Any collected text is
 * then logged and written as an output record carrying the validation error code.
 * BuscarDatosIncorrectos works on its own and rewrites a file in place.
 */
namespace MinoTix
{
    #region USING
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using ConsoleUtilityLibrary;
    using System.Security.Permissions;
    #endregion

    public class ValidarXmlClass
    {
        #region VARIABLES
        private XmlTextReader Reader = null;
        /// <summary>
        /// Cleared by ReaderValidationEventHandler while the file is being read; ValidarShema
        /// returns it.
        /// </summary>
        private bool _IsValid = false;
        /// <summary>
        /// Recreated at the start of each validation run, so it only ever holds messages from the
        /// latest run.
        /// </summary>
        private StringBuilder _sbResultMessage = null;
        private string _path = string.Empty;
        /// <summary>
        /// Always ends in a backslash, so schema file names are appended to it directly.
        /// </summary>
        private string _pathApp = string.Empty;
        private string _strXsd = string.Empty;
        #endregion

        #region CONSTRUCTORES

        /// <summary>
        /// Takes the folder of the running executable as the schema folder.
        /// </summary>
        public ValidarXmlClass(string path)
        {
            this._pathApp = System.Windows.Forms.Application.StartupPath.ToString() + "\\";
            this._path = path;

            // Complemento	
            FileIOPermission fPermission = new FileIOPermission(FileIOPermissionAccess.Write, this._path);
            fPermission.Assert();

        }       

        /// <summary>
        /// Uses the folder given by the caller as the schema folder instead of the executable's
        /// folder.
        /// </summary>
        public ValidarXmlClass(string pathSalida, string appPath)
        {
            this._pathApp =  appPath + "\\";
            this._path = pathSalida;

            // Complemento	
            FileIOPermission fPermission = new FileIOPermission(FileIOPermissionAccess.Write, this._path);
            fPermission.Assert();

        }     
        #endregion

        #region METODOS PUBLICOS

        /// <summary>
        /// Only xmlData is searched for the version, while the file at XMLPath is what gets
        /// validated, so both must describe the same document. The names are checked in order and
        /// the first one found wins. If none matches, the error is logged and false is returned
        /// without any validation.
        /// </summary>
        public bool HacerValidacionXml(StringBuilder xmlData, string XMLPath)
        {
            //VARIABLES
            bool esValido = false;

            string infoXml = xmlData.ToString();
            //encontrar shema del xml
            if (infoXml.Contains("cfdv2.xsd"))
                _strXsd = "cfdv2.xsd";
            else if (infoXml.Contains("cfdv3.xsd"))
                _strXsd = "cfdv3.xsd";
            else if (infoXml.Contains("cfdv22.xsd"))
                _strXsd = "cfdv22.xsd";
            else if (infoXml.Contains("cfdv32.xsd"))      // Versión nueva
                _strXsd = "cfdv32.xsd";
            else if (infoXml.Contains("cfdv33.xsd"))      // Versión nueva
                _strXsd = "cfdv33.xsd";
            else if (infoXml.Contains("retencionpagov1.xsd"))      // Versión nueva
                _strXsd = "retencionpagov1.xsd";            
            else
            {
                //si no se encontro la version del xml unicamente se termina el proceso
                UtilityClass utility = new UtilityClass(this._path);
                utility.GuardarLog("Problema al encontrar versión ", UtilityClass.ERRORES.error_al_encontrar_version.ToString(),
                    (int)UtilityClass.ERRORES.error_al_encontrar_version, true, true);

                string[] salida = new string[]
                {
                    System.Convert.ToString((int)UtilityClass.ERRORES.error_al_encontrar_version),
                    ((int)UtilityClass.ERRORES.error_al_encontrar_version).ToString(),
                    "Problema al encontrar la versión"
                };
                utility.GuardarSalida(salida, null, null);

                return esValido;
            }

            // _strXsd was set above and is read by ValidarShema to pick the schema files.
            esValido = ValidarShema(XMLPath);

            return esValido;
        }

        /// <summary>
        /// Metodo que regresa true si el CFD es correcto en base a validación
        /// del schema
        /// </summary>
        /// <param name="pathXml">path del documento a validar</param>
        /// <returns></returns>
        public bool ValidarShema(string pathXml)
        {
            // This method can be called directly, but _strXsd then keeps whatever
            // HacerValidacionXml last set, which is empty on a new instance (no schema file is then
            // found and the file is reported invalid).
            _IsValid = true;

            try
            {
                _sbResultMessage = new StringBuilder();

                // A missing file skips validation. The message set here then flows into the
                // logging block at the end.
                if (!File.Exists(pathXml))
                {
                    _sbResultMessage.AppendFormat("Archivo '{0}' no existe.", pathXml);
                    _IsValid = false;
                }
                else
                {
                    string infoXml = File.ReadAllText(pathXml, Encoding.UTF8);

                    // Picks between the two payroll complement schemas for version 3.2. Version
                    // 3.3 always uses nomina12.xsd.
                    bool isPayroll12 = infoXml.Contains("nomina12.xsd");

                    // Each Schemas.Add loads and compiles its XSD file immediately. A missing or
                    // invalid schema file throws, and the catch below reports that as a validation
                    // error.
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // The document's own schema (cfdv32.xsd, cfdv33.xsd...) from the application folder.
                    settings.Schemas.Add(null, string.Format(@"{0}{1}", this._pathApp, _strXsd));

                    #region esquema 3.2
                    // For versions other than 3.2 and 3.3 no complement schema is added, so only
                    // the document's own schema applies.
                    if (_strXsd == "cfdv32.xsd" & _IsValid)
                    {
                        ///detallista.xsd
                        settings.Schemas.Add(null, string.Format(@"{0}detallista.xsd", this._pathApp));


                        settings.Schemas.Add(null, string.Format(@"{0}implocal.xsd", this._pathApp));
                        settings.Schemas.Add(null, string.Format(@"{0}iedu.xsd", this._pathApp));
                        if (isPayroll12)
                            settings.Schemas.Add(null, string.Format(@"{0}nomina12.xsd", this._pathApp));
                        else
                            settings.Schemas.Add(null, string.Format(@"{0}nomina11.xsd", this._pathApp));
                        settings.Schemas.Add(null, string.Format(@"{0}ComercioExterior10.xsd", this._pathApp));

                    }                    
                    #endregion

                    #region esquema 3.3
                    else if (_strXsd == "cfdv33.xsd" & _IsValid)      // Versión nueva
                    {
                        settings.Schemas.Add(null, string.Format(@"{0}implocal.xsd", this._pathApp));
                        settings.Schemas.Add(null, string.Format(@"{0}nomina12.xsd", this._pathApp));

                        settings.Schemas.Add(null, string.Format(@"{0}ComercioExterior11.xsd", this._pathApp));

                        settings.Schemas.Add(null, string.Format(@"{0}iedu.xsd", this._pathApp));
                        settings.Schemas.Add(null, string.Format(@"{0}Pagos10.xsd", this._pathApp));
                    }        
                    #endregion

                    // With a handler attached, schema violations go to
                    // ReaderValidationEventHandler and reading carries on, so every error in the
                    // file is collected rather than only the first.
                    settings.ValidationType = ValidationType.Schema;
                    settings.ValidationEventHandler +=
                        new System.Xml.Schema.ValidationEventHandler(
                        ReaderValidationEventHandler);

                    //comienza validación
                    XmlReader reader = XmlReader.Create(pathXml, settings);

                    // Validation happens only as nodes are read, so the whole document has to be
                    // read through. Malformed XML throws here and is caught below.
                    while (reader.Read()) { }
                    reader.Close();

                    if (string.IsNullOrEmpty(_sbResultMessage.ToString()))
                        _IsValid = true;
                }
            }
            catch (Exception ex)
            {
                // Replaces any messages already collected, so the log shows only the exception.
                _sbResultMessage = new StringBuilder("Error al validar el XML:" + ex.ToString());
                _IsValid = false;
            }

            // Runs for a missing file, schema errors and exceptions alike, and writes one log
            // entry and one output record.
            if (!string.IsNullOrEmpty(_sbResultMessage.ToString()))
            {
                UtilityClass utility = new UtilityClass(this._path);
                utility.GuardarLog(_sbResultMessage.ToString(), UtilityClass.ERRORES.error_al_validar_con_xsd.ToString(),
                    (int)UtilityClass.ERRORES.error_al_validar_con_xsd, true, true);

                string[] salida = new string[]
                {
                    Convert.ToString((int)UtilityClass.ERRORES.error_al_validar_con_xsd),
                    UtilityClass.ERRORES.error_al_validar_con_xsd.ToString(),
                    _sbResultMessage.ToString()
                };
                utility.GuardarSalida(salida, null, null);
            }

            return _IsValid;
        }

        /// <summary>
        /// Called for each validation problem the reader reports. Any call appends its message and
        /// makes ValidarShema return false.
        /// </summary>
        private void ReaderValidationEventHandler(object sender,
                                              System.Xml.Schema.ValidationEventArgs e)
        {
            _sbResultMessage.AppendLine(e.Message);
            _IsValid = false;
        }

        /// <summary>
        /// Reads the file as UTF-8 before the try, so a missing file throws to the caller. When any
        /// pattern is found, every placeholder is replaced, for example "Espa&amp;ene;a" becomes
        /// "España", and the file is written back as UTF-8. A plain Ñ or ñ also counts as a match
        /// and triggers the rewrite, so the method returns true even though those letters come out
        /// unchanged. With no match the file is left untouched and the result is false.
        /// </summary>
        public bool BuscarDatosIncorrectos(string path)
        {
            bool reemplazado = false;
            string infoXml = string.Empty;

            string minorX = "&ene;", majorX = "&ENE;";
            string minorC1 = "Ñ", minorC2 = "ñ";

            string minusAcent = "&A;", minusAcent2 = "&a;";
            string minusE = "&E;", minusE2 = "&e;";
            string minusI = "&I;", minusI2 = "&i;";
            string minusO = "&O;", minusO2 = "&o;";
            string minusU = "&U;", minusU2 = "&u;";

            string minusUDierisis = "&Udieresis;", minusUDierisis2 = "&udieresis;";

            StringBuilder dataBuilder = new StringBuilder(File.ReadAllText(path, Encoding.UTF8));

            try
            {
                infoXml = dataBuilder.ToString();

                if (infoXml.Contains(minorX) | infoXml.Contains(majorX) | infoXml.Contains(minorC1) | infoXml.Contains(minorC2) | infoXml.Contains(minusAcent)
                    | infoXml.Contains(minusAcent2) | infoXml.Contains(minusE) | infoXml.Contains(minusE2) | infoXml.Contains(minusI) | infoXml.Contains(minusI2) | infoXml.Contains(minusO)
                    | infoXml.Contains(minusO2) | infoXml.Contains(minusU) | infoXml.Contains(minusU2) | infoXml.Contains(minusUDierisis) | infoXml.Contains(minusUDierisis2))
                {
                    dataBuilder.Replace(minorX, "ñ");
                    dataBuilder.Replace(majorX, "Ñ");
                    dataBuilder.Replace(minorC1, "Ñ");
                    dataBuilder.Replace(minorC2, "ñ");

                    dataBuilder.Replace(minusAcent, "Á");
                    dataBuilder.Replace(minusAcent2, "á");

                    dataBuilder.Replace(minusE, "É");
                    dataBuilder.Replace(minusE2, "é");

                    dataBuilder.Replace(minusI, "Í");
                    dataBuilder.Replace(minusI2, "í");

                    dataBuilder.Replace(minusO, "Ó");
                    dataBuilder.Replace(minusO2, "ó");

                    dataBuilder.Replace(minusU, "Ú");
                    dataBuilder.Replace(minusU2, "ú");

                    dataBuilder.Replace(minusUDierisis, "Ü");
                    dataBuilder.Replace(minusUDierisis2, "ü");

                    File.WriteAllText(path, dataBuilder.ToString(), Encoding.UTF8);

                    reemplazado = true;
                }
            }
            catch (Exception ex)
            {
                // A failed write or replacement is logged with the transformation error code, and
                // the method returns false.
                string message = String.Format("{0}--{1}", ex.Message, ex.StackTrace);
                UtilityClass utility = new UtilityClass(this._path);
                utility.GuardarLog(message, UtilityClass.ERRORES.no_se_pudo_realizar_la_transformasion_del_xml.ToString(),
                    (int)UtilityClass.ERRORES.no_se_pudo_realizar_la_transformasion_del_xml, true, true);

                string[] salida = new string[]
                {
                    Convert.ToString((int)UtilityClass.ERRORES.error_al_validar_con_xsd),
                    ((int)UtilityClass.ERRORES.no_se_pudo_realizar_la_transformasion_del_xml).ToString(),
                    message
                };
                utility.GuardarSalida(salida, null, null);
            }

            return reemplazado;
        }
        #endregion
    }
}
