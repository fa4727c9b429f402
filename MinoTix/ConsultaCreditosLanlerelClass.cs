using System;
using System.Text;
using DaldeLor;
using ConsoleUtilityLibrary;
namespace MinoTix
{
    /// <summary>
    /// Same credit query against the Lanlerel service, but without a try/catch, so any exception
    /// reaches the caller and no output file is written.
    /// </summary>
    public class ConsultaCreditosLanlerelClass
    {
        private System.Net.WebProxy _proxy;

        private string _cuentaPac = string.Empty;
        private string _passPac = string.Empty;
        private string _nomArchivo = string.Empty;
        /// <summary>
        /// Constructor de la clase ConsultaCreditosLanlerelClass.
        /// </summary>
        /// <param name="args">Arreglo que contiene los parámetros 
        /// recibidos en la ejecución: Cuenta PAC, Password y Archivo de salida</param>
        /// <param name="proxy">En caso de estar configurado en el balanceador se envía el objeto configurado para el proxy.</param>
        public ConsultaCreditosLanlerelClass(string[] args, System.Net.WebProxy proxy)
        {
            // Positions 1 to 3 are the PAC account, its password and the output file; a shorter
            // array throws.
            _cuentaPac = args[1];
            _passPac = args[2];
            _nomArchivo = args[3];
            _proxy = proxy;
        }
        /// <summary>
        /// Método para consultar los créditos del usuario.
        /// </summary>
        public void ConsultaCreditos()
        {
            StringBuilder sb = new StringBuilder();
            UtilityClass utility = new UtilityClass();
            TimbradoLanlerelClass timbrado = new TimbradoLanlerelClass(_cuentaPac, _passPac, _proxy);
            string[] respuesta = timbrado.ConsultarCreditos();
            if (respuesta != null)
            {
                // A success needs slots 0 to 2 empty, and slot 3 then holds the remaining credits.
                if (string.IsNullOrEmpty(respuesta[0]) &
                    string.IsNullOrEmpty(respuesta[1]) &
                    string.IsNullOrEmpty(respuesta[2]))
                    sb.AppendFormat("creditosRestantes={0}\r\n", respuesta[3]);
                else
                    utility.GuardarLog(respuesta[1] + "--" + respuesta[2],
                        UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), respuesta[0], true, false);
            }
            else
            {
                respuesta = new string[4];
                utility.GuardarLog("El WS no responde un error concreto."
                    , UtilityClass.ERRORES.ERROR_WEBSERVICE.ToString(), (int)UtilityClass.ERRORES.ERROR_WEBSERVICE, true, false);
            }
            utility.GuardarSalida(respuesta, sb, _nomArchivo,false);
        }
    }
}
