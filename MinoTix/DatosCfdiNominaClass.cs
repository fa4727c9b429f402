/*
 * Reads a CFDI payroll file as text, cuts out the opening tag of its nomina12:Nomina or
 * nomina:Nomina element, and saves that tag as a self-closed element in a small XML document at a
 * second path. ObtenerDatosXmlNomina runs the two private steps in order: LeerDatosXml fills
 * _sbFacNomina with the whole file, then GuardarXmlTmpDatosNomina trims that same builder in place
 * and builds _sbNomina from it. The version value found in the tag is exposed through
 * RespuestaNomina[0]. EliminarXmlTmpDatosNomina deletes the saved file, and every step reports
 * failure as false rather than throwing.
 */
namespace MinoTix
{
    #region Referencias
    using System;
    using System.Text;
    using System.Xml;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    #endregion

    public class DatosCfdiNominaClass
    {
        #region Campos
        private string _pathCfdi = string.Empty;
        private string _pathXml = string.Empty;
        /// <summary>
        /// Filled by LeerDatosXml and then cut down in place by GuardarXmlTmpDatosNomina, so after
        /// a run it holds only the payroll tag's text without its closing "&gt;".
        /// </summary>
        private StringBuilder _sbFacNomina = null;
        private StringBuilder _sbNomina = null;
        private string[] _respuesta = { "false", "" };
        /// <summary>
        /// Null until GuardarXmlTmpDatosNomina runs; it then has five slots, of which only index 0
        /// (the version) is ever set.
        /// </summary>
        private string[] _respuestaNomina = null;        
        #endregion

        public DatosCfdiNominaClass(string pathCfdi, string pathXml)
        {
            _pathCfdi = pathCfdi;
            _pathXml = pathXml;
        }

        #region Propiedades
        public StringBuilder SbNomina
        {
            get { return _sbNomina; }
        }
        public string[] RespuestaNomina
        {
            get { return _respuestaNomina; }
        }
        #endregion

        #region Metodos Privados
        private bool LeerDatosXml()
        {
            bool respuesta = false;

            try
            {
                _sbFacNomina = new StringBuilder();
                using (StreamReader sR = new StreamReader(_pathCfdi))
                {
                    _sbFacNomina.Append(sR.ReadToEnd());
                    sR.Close();
                    sR.Dispose();
                }
                respuesta = true;
            }
            catch (IOException)
            {
            }
            catch (Exception)
            {
            }

            return respuesta;         
        }

        private bool GuardarXmlTmpDatosNomina()
        {
            bool respuesta = false;

            try
            {
                _sbNomina = new StringBuilder();
                _respuestaNomina = new string[5];

                // The nomina12 prefix wins when present; if neither tag exists, IndexOf gives -1
                // and Remove(0, -1) throws, so the method returns false.
                string etiqueta = _sbFacNomina.ToString().Contains("<nomina12:Nomina") ? "<nomina12:Nomina" : "<nomina:Nomina";
                int posIni = _sbFacNomina.ToString().IndexOf(etiqueta);
                _sbFacNomina.Remove(0, posIni);

                // Keeps the element's own opening tag up to its ">" and drops the rest (the child
                // nodes); the tag is written back closed with "/>".
                int posFin = _sbFacNomina.ToString().IndexOf(">");
                // For text starting with <nomina12:Nomina Version="1.2"
                // ...><nomina12:Percepciones>, this leaves <nomina12:Nomina Version="1.2" ... with
                // no ">".
                _sbFacNomina.Remove(posFin, (_sbFacNomina.Length - posFin));

                int intVersion = _sbFacNomina.ToString().ToLower().IndexOf("version=");
                // Searches in lower case so "Version=" matches, then skips the equals sign's
                // following quote and takes three characters, giving "1.2" from Version="1.2".
                string strVersion = _sbFacNomina.ToString().Substring(intVersion).Substring("version=".Length + 1, 3);
                
                _sbNomina.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                _sbNomina.AppendLine("<nomina:Nomina");
                _sbNomina.AppendLine("xmlns:nomina=\"http://www.sat.gob.mx/nomina\"");
                _sbNomina.AppendLine("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"");
                // Only "1.1" selects the nomina11 schema; any other version text falls to the
                // nomina12 schema.
                switch (strVersion)
                {
                    case "1.1":
                        _sbNomina.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/nomina http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina11.xsd\"");
                        break;
                    default:
                        _sbNomina.AppendLine("xsi:schemaLocation=\"http://www.sat.gob.mx/nomina http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd\"");
                        break;
                }

                // Dropping the original element name leaves just the attributes, and TrimEnd('/')
                // prevents a doubled slash when the source tag was already self-closing.
                _sbNomina.AppendLine(_sbFacNomina.ToString().Substring(etiqueta.Length).TrimEnd('/') + "/>");

                _respuestaNomina[0] = strVersion;

                XmlDocument xDoc = new XmlDocument();
                // Parsing first means malformed text throws XmlException before anything is
                // written, though _respuestaNomina[0] has already been set.
                xDoc.LoadXml(_sbNomina.ToString());
                xDoc.Save(_pathXml);
                
                respuesta = true;
            }
            catch (XmlException)
            {
            }
            catch (Exception)
            {
            }

            return respuesta;
        }
        #endregion

        #region Metodos Publicos
        public bool EliminarXmlTmpDatosNomina()
        {
            bool respuesta = false;

            try
            {
                File.Delete(_pathXml);

                respuesta = true;
            }
            catch (IOException)
            {
            }
            catch (Exception)
            {
            }

            return respuesta;
        }

        public bool ObtenerDatosXmlNomina()
        {
            bool respuesta = false;

            if (LeerDatosXml())
            {
                // Runs only after a successful read, because it depends on _sbFacNomina holding
                // the file's text.
                if (GuardarXmlTmpDatosNomina())
                {
                    return true;
                }
                else
                    return respuesta;
            }
            else
                return respuesta;
        }
        #endregion
    }
}
