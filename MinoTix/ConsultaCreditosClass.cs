using System;
using System.Text;
using ConsoleUtilityLibrary;
using TelveRex;
namespace MinoTix
{
    /// <summary>
    /// Clase que ejecuta la lógica para consultar los créditos
    /// disponibles del usuario que hace la petición en el WS.
    /// </summary>
    public class ConsultaCreditosClass
    {
        /// <summary>
        /// The fields hold the command-line values taken in the constructor; the proxy flag and the
        /// proxy user and password are stored here but never read by the methods in this class.
        /// </summary>
        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        private string _nomArchivo = string.Empty;
        private string[] _respuesta = null;
        UtilityClass utility = null;
        System.Net.WebProxy _proxy = null;
        private string _isProxy = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private bool _isAlmelia2015 = false;

        /// <summary>
        /// Constructor de la clase ConsultaCreditosClass.
        /// </summary>
        /// <param name="pathApp">Ruta de la ejecución del programa.</param>
        /// <param name="parametros">Arreglo que contiene los parámetros 
        /// recibidos en la ejecución: Usuario, Password y Archivo de salida</param>
        /// <param name="proxy">En caso de estar configurado en el balanceador se envía el objeto configurado para el proxy.</param>
        public ConsultaCreditosClass(string pathApp, string[] parametros, System.Net.WebProxy proxy)
        {
            // Fixed argument positions: 1 user, 2 password, 3 output file, 4 proxy flag, 6 and 7
            // proxy credentials, 8 the 2015 switch. Index 5 is skipped, and an array shorter than
            // nine items throws here.
            _proxy = proxy;
            _pathApp = pathApp;
            _usuario = parametros[1];
            _password = parametros[2];
            _nomArchivo = parametros[3];
            _isProxy = parametros[4];
            _usuarioProxy = parametros[6];
            _passwordProxy = parametros[7];
            // Only the exact text "1" selects the 2015 service; any other value falls back to the
            // older proxy.
            _isAlmelia2015 = parametros[8] == "1" ? true : false;
        }

        /// <summary>
        /// Método para consultar los créditos del usuario.
        /// </summary>
        public void ConsultaCreditos()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                utility = new UtilityClass();
                if (_isAlmelia2015)
                {
                    EvdaTra.Timbrado2015Class timbrado = new EvdaTra.Timbrado2015Class(_pathApp, _usuario, _password, _proxy, false);
                    _respuesta = timbrado.ConsultarCreditos();
                }
                else
                {
                    TimbradoClass timbrado = new TimbradoClass(_pathApp, _usuario, _password, _proxy);
                    _respuesta = timbrado.ConsultarCreditos();   
                }

                if (_respuesta != null)
                {
                    // The reply is read as [code, description, detail, credits]. An empty first
                    // three slots means success; the non-short-circuit & still checks all three,
                    // so the array must hold at least three items.
                    if (string.IsNullOrEmpty(_respuesta[0]) &
                        string.IsNullOrEmpty(_respuesta[1]) &
                        string.IsNullOrEmpty(_respuesta[2]))
                        sb.AppendFormat("creditosRestantes={0}\r\n", _respuesta[3]);
                    else
                        utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2],
                            UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), Convert.ToInt32(_respuesta[0]), true, false);
                }
                else
                {
                    // An empty four-slot array keeps GuardarSalida from getting null when the
                    // service returns nothing.
                    _respuesta = new string[4];
                    utility.GuardarLog("El WS no responde un error concreto."
                        , UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), (int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, false);
                }
                // The output file is written on both paths: with the credit line on success, or
                // with the raw reply on a service error.
                utility.GuardarSalida(_respuesta, sb, _nomArchivo, false);
            }
            catch (Exception ex)
            {
                utility.GuardarLog(ex.Message, UtilityClass.ERRORES.ERROR_GENERAL.ToString(), (int)UtilityClass.ERRORES.ERROR_GENERAL, true, false);
                // If the failure happened before any reply was received, a three-slot array is
                // built so the error can still be written to the output file.
                if (_respuesta == null) _respuesta = new string[] { "false", string.Empty, string.Empty };
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERROR_GENERAL).ToString();
                utility.GuardarSalida(_respuesta, sb, _nomArchivo, false);
            }
            finally
            {
                // The helper is created inside the try, so if the exception comes from its
                // constructor the catch above has no instance to use.
                utility = null;
            }
        }
    }
}
