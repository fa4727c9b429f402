/*
 * Either packs a list of files into a .ZIP next to a parameter file or extracts an archive, using
 * Ionic.Zip, depending on a flag given at construction. ZipFile reads the list from the path,
 * checks it and calls Comprimir or DesComprimir. Those two write and log their own error codes.
 * ZipFile writes the empty-status result on success, or ERR_ZIP_NULLDATA when the list cannot be
 * read. _respuesta is shared by all methods and goes to GuardarSalida with "ZIP" in every case.
 */
using System;
using System.Collections.Generic;
using ConsoleUtilityLibrary;
using System.Text;
using System.IO.Compression;
using Ionic.Zip;

namespace MinoTix
{
    public class ZipClass
    {
        #region Varibales globales

        private int _port = 0;

        private string _host = string.Empty;

        /// <summary>
        /// True only for the text "1"; any other value selects extraction.
        /// </summary>
        private bool _siComprimir = false;

        private string _path = string.Empty;

        private List<string> _lstDatos = null;

        private UtilityClass _utility = null;

        /// <summary>
        /// On failure slot 0 is "false" and slot 1 the numeric error code; on success slots 0 to 2
        /// are emptied.
        /// </summary>
        private string[] _respuesta = new string[4];
        #endregion

        #region Constructor

        public ZipClass(string pathFile, string siComprimir)
        {
            _path = pathFile;

            _siComprimir = siComprimir == "1" ? true : false;

            _utility = new UtilityClass(_path);
        }

        #endregion

        #region Metodos

        /// <summary>
        /// A null list writes ERR_ZIP_NULLDATA, while an empty list writes nothing and does
        /// nothing. In extraction mode the list is only checked for content, not used.
        /// </summary>
        public void ZipFile() {
            bool res = false;
            _lstDatos = _utility.ReadDataFileToList(_path, false);

            if (_lstDatos != null)
            {
                if (_lstDatos.Count > 0)
                {
                    _respuesta[0] = string.Empty;
                    _respuesta[1] = string.Empty;
                    _respuesta[2] = string.Empty;
                    

                    if (_siComprimir)
                    {
                        if (Comprimir()) {
                            _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
                            res = true;
                        }
                    }
                    else
                    {
                        if (DesComprimir())
                        {
                            _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
                            res = true;
                        }
                    }
                }
            }
            else {
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_ZIP_NULLDATA).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
            }
        }

        private bool Comprimir()
        {
            bool res = false;
            try
            {
                #region Zip con la libreria Ionic.Zip
                // Each listed file is stored at the root of the archive, without its folders.
                using (ZipFile zip = new ZipFile()) {
                    foreach (var fileComp in _lstDatos)
                    {
                        zip.AddFile(fileComp, string.Empty);
                    }
                    // The archive is saved beside the parameter file and named from its
                    // upper-cased file name with .TXT replaced, so lista.txt becomes LISTA.ZIP; a
                    // name without .TXT keeps its extension.
                    zip.Save(string.Format("{0}", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(_path), System.IO.Path.GetFileName(_path).ToUpper().Replace(".TXT", ".ZIP"))));
                    res = true;
                }
                #endregion
            }
            catch (ZipException ex)
            {
                // ZipException and any other exception are reported alike as ERR_ZIP_ERRORCOMP,
                // and the false result keeps ZipFile from writing a success result.
                _utility.GuardarLog(string.Format("Error al comprimir, {0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP.ToString(), (int)UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
            }
            catch (Exception ex)
            {
                _utility.GuardarLog(string.Format("Error al comprimir, {0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP.ToString(), (int)UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_ZIP_ERRORCOMP).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
            }

            return res;
        }

        /// <summary>
        /// Opens _path itself as the archive and extracts it into a folder of the same name without
        /// the extension, so datos.zip goes into datos\, overwriting existing files without asking.
        /// </summary>
        private bool DesComprimir()
        {
            bool res = false;

            try
            {
                #region Unzip con la libreria Ionic.Zip
                using (ZipFile zip = Ionic.Zip.ZipFile.Read(string.Format("{0}", _path)))
                {
                    zip.ExtractAll(System.IO.Path.ChangeExtension(_path, null) + "\\", ExtractExistingFileAction.OverwriteSilently); //ExtractAll(path + especificacion para sobreescribir sin preguntar);
                    res = true;
                }
                #endregion
            }
            catch (ZipException ex)
            {
                // Both catches report ERR_ZIP_ERRORDECOMP and return false, so ZipFile writes
                // nothing more.
                _utility.GuardarLog(string.Format("Error al descomprimir, {0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP.ToString(), (int)UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
            }
            catch (Exception ex)
            {
                _utility.GuardarLog(string.Format("Error al descomprimir, {0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP.ToString(), (int)UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_ZIP_ERRORDECOMP).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), "ZIP", true);
            }

            return res;
        }
        #endregion
    }
}
