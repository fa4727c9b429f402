/*
 * Validates one RFC, read from a file, by calling Timbrado2015Class.ValidarRFCNomina with a PAC
 * account and password, and writes the answer or an error code through UtilityClass. The
 * constructor reads the RFC and ValidarRFCFEL runs the query; a failed read is logged and leaves
 * _rfcValidar empty.
 */
using System;
using ConsoleUtilityLibrary;
using System.Text;
using EvdaTra;

namespace MinoTix
{
    public class ValidarRFCClass
    {
        #region Variables globales

        private string _cuentaPac = string.Empty, _passPac = string.Empty, _rfcValidar = string.Empty;
        private UtilityClass _utility = null;
        private string _pathRFC = string.Empty;
                
        #endregion

        #region Constructor

        public ValidarRFCClass(string cuentaPac, string passPac, string pathRFC)
        {
            _utility = new UtilityClass(pathRFC);

            _cuentaPac = cuentaPac;

            _passPac = passPac;

            _pathRFC = pathRFC;

            // A missing file, a null list or an empty list all throw here and are logged as
            // ERR_PACON_NOEXISTE.
            try
            {
                _rfcValidar = _utility.ReadDataFileToList(pathRFC, false)[0]; //Solo se toma de la lista la posicion cero, debido a que solo hay un dato, que es el rfc a validar.
            }
            catch (Exception) {
                _utility.GuardarLog("Error al leer el RFC a validar", UtilityClass.ERRORES.ERR_PACON_NOEXISTE.ToString(), (int)UtilityClass.ERRORES.ERR_PACON_NOEXISTE, true, true);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// On success the whole returned array is passed on, with slot 3 as the body. On any
        /// exception, slot 0 gets the error number, slot 1 its name and slot 2 the message, with no
        /// body. Slot 3 then holds null, or the returned value if the query had already answered.
        /// </summary>
        public void ValidarRFCFEL() {
            string[] respuesta = new string[4];
            try
            {
                Timbrado2015Class timbradoALMELIA = new Timbrado2015Class(_cuentaPac, _passPac, null, false);
                respuesta = timbradoALMELIA.ValidarRFCNomina(_rfcValidar); //se hace la consulta.
                StringBuilder sbFactura = new StringBuilder();
                
                sbFactura.AppendLine(respuesta[3]);

                _utility.GuardarSalida(respuesta, sbFactura, _pathRFC, true);
            }
            catch (Exception ex)
            {
                _utility.GuardarLog(string.Format("Error al consultar el RFC con el PAC ALMELIA. {0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_PACON_ERROR.ToString(), (int)UtilityClass.ERRORES.ERR_PACON_ERROR, true, true);
                respuesta[0] = ((int)UtilityClass.ERRORES.ERR_PACON_ERROR).ToString();
                respuesta[1] = UtilityClass.ERRORES.ERR_PACON_ERROR.ToString();
                respuesta[2] = ex.Message;
                _utility.GuardarSalida(respuesta, null, _pathRFC, true);
            }
        }
        #endregion
    }
}
