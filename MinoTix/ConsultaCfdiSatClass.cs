/*
 * Queries the SAT web service for a CFDI's status and records the result through UtilityClass. The
 * constructor reads a positional argument array and keeps the RFCs, total, UUID, output file name
 * and message flag. It also builds a WCF client over HTTPS whose address comes from configuration.
 * ConsultarCfdi optionally warns the user, has CodigoBarrasClass build the query text from those
 * values and passes it to Consultar. Consultar sets up certificate checking and the proxy, calls
 * the service, then writes a log and/or output file for success, rejection, a null reply or an
 * exception.
 */
using System;
using System.Text;
using MinoTix.ConsultaCfdiSatRef;
using ConsoleUtilityLibrary;
using System.Net;
using System.Windows.Forms;

namespace MinoTix
{
    /// <summary>
    /// Clase que implementa la comunicación con los servicios del SAT para consultar la información del cfdi
    /// </summary>
    public class ConsultaCfdiSatClass
    {
        private string _rfcEmisor = string.Empty;
        private string _rfcReceptor = string.Empty;
        private string _total = string.Empty;
        private string _uuid = string.Empty;
        private string _pathApp = string.Empty;
        private string _nomArchivo = string.Empty;
        /// <summary>
        /// Result array passed to GuardarSalida; on failure paths slot 0 holds "false" and slot 1
        /// the numeric error code.
        /// </summary>
        private string[] _respuesta = null;        
        private UtilityClass _utility = null;
        private WebProxy _proxy = null;
        private string _isProxy = string.Empty;
        private string _usuarioProxy = string.Empty;
        private string _passwordProxy = string.Empty;
        private bool _mostrarMsj = false;
        private ConsultaCFDIServiceClient _clientSat = null;
        /// <summary>
        /// Holds the service reply from the Consulta call.
        /// </summary>
        private Acuse _acuse = null;

        /// <summary>
        /// parametros needs at least 11 entries, and a shorter array throws
        /// IndexOutOfRangeException here; indexes 0 and 8 are not read.
        /// </summary>
        public ConsultaCfdiSatClass(string pathApp, string[] parametros, WebProxy proxy)
        {
            _proxy = proxy;
            _pathApp = pathApp;
            _rfcEmisor = parametros[1];
            _rfcReceptor = parametros[2];
            _total = parametros[3];
            _uuid = parametros[4];
            _nomArchivo = parametros[5];

            // Any value other than exactly "0" gives true, so "1", "" or "no" all enable messages;
            // the normalized text is also written back into the caller's array.
            parametros[6] = ((parametros[6] == "0") ? "false" : "true");
            _mostrarMsj = Convert.ToBoolean(parametros[6]);

            _isProxy = parametros[7];
            _usuarioProxy = parametros[9];
            _passwordProxy = parametros[10];

            _utility = new UtilityClass(_nomArchivo);

            System.ServiceModel.BasicHttpSecurityMode bsecMode = System.ServiceModel.BasicHttpSecurityMode.Transport;
            System.ServiceModel.BasicHttpBinding basicHttpB = new System.ServiceModel.BasicHttpBinding(bsecMode);
            // Raising both limits to the maximum removes WCF's default message size cap; in
            // buffered mode the two values must be equal.
            basicHttpB.MaxReceivedMessageSize = System.Int32.MaxValue;
            basicHttpB.MaxBufferSize = System.Int32.MaxValue;            

            // When the urlConsultaCfdiSat app setting is missing, the built-in HTTPS address is
            // used instead.
            _clientSat = new ConsultaCFDIServiceClient(basicHttpB, new System.ServiceModel.EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlConsultaCfdiSat"] ?? "https://consultaqr.facturaelectronica.sat.gob.mx/ConsultaCFDIService.svc"));
        }

        /// <summary>
        /// UTILERÍA QUE CONSULTA ALGUNOS DATOS (ESTATUS) DEL CFDI CON LOS SERVICIOS DEL SAT
        /// </summary>
        public void ConsultarCfdi()
        {
            if (_mostrarMsj)
                MessageBox.Show("Esta utileria consulta datos con servicios directos del SAT, cualquier cambio en los mismos puede afectar su comportamiento. \r\nPelnevex no tiene control sobre los mismos, por ello no garantiza los resultados obtenidos en ella.", "AVISO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            // The file path is pathApp joined to the output file name with a backslash.
            CodigoBarrasClass cb = new CodigoBarrasClass(_pathApp + "\\" + _nomArchivo, _pathApp);
            StringBuilder sbQr = cb.CBData(_rfcEmisor, _rfcReceptor, _total, _uuid);
            // A null result skips the query, so this class then writes no output or log at all.
            if(sbQr != null)
                Consultar(sbQr);
        }

        /// <summary>
        /// Consultar los datos del CFDI a partir de la url del QR generado en el PAC
        /// </summary>
        private bool Consultar(StringBuilder sbQr)
        {
            bool res = false;
            StringBuilder sbClaves = new StringBuilder();
                       
            try
            {
                // Process-wide setting applied before the call; it accepts the server certificate
                // only when the framework reported no SSL policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = ValidarCertificado;
                // The binding uses the default web proxy, so the configured proxy (with its credentials) goes there.
                if (_proxy != null)
                    WebRequest.DefaultWebProxy = _proxy;
                _acuse = _clientSat.Consulta(sbQr.ToString());
                if (_acuse != null)
                {
                    // The message is built before the status check so both branches, and the
                    // exception path, can reuse it.
                    sbClaves.AppendFormat("El estado del documento con UUID {0} es:\r\n {1}", _uuid, _acuse.Estado.ToUpper());
                    // The check is case-insensitive through ToUpper, so a code starting with "s"
                    // counts the same as one starting with "S".
                    if (_acuse.CodigoEstatus.ToUpper().StartsWith("S"))
                    {
                        if (_mostrarMsj)
                            MessageBox.Show(sbClaves.ToString(), "ESTADO DOCUMENTO", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        
                        // Success output has ten slots, the first three empty and the rest null,
                        // plus the Estado line in upper case.
                        _respuesta = new string[10];
                        _respuesta[0] = string.Empty;
                        _respuesta[1] = string.Empty;
                        _respuesta[2] = string.Empty;

                        _utility.GuardarSalida(_respuesta, new StringBuilder(string.Format("Estado={0}\r\n", _acuse.Estado.ToUpper())), _nomArchivo, true);
                    }
                    else
                    {                        
                        if (_mostrarMsj)
                            MessageBox.Show(sbClaves.ToString(), "ESTADO DOCUMENTO", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        
                        _utility.GuardarLog(sbClaves.ToString(), UtilityClass.ERRORES.CONSULTA_CFDI.ToString(), (int)UtilityClass.ERRORES.CONSULTA_CFDI, true, true);

                        // The three-slot default is created only when no result array exists yet;
                        // slots 0 and 1 are overwritten either way.
                        if (_respuesta == null)
                            _respuesta = new string[3] { "false", "", "" };

                        _respuesta[0] = "false";
                        _respuesta[1] = ((int)UtilityClass.ERRORES.CONSULTA_CFDI).ToString();

                        _utility.GuardarSalida(_respuesta, new StringBuilder(string.Format("Estado={0}\r\n", _acuse.Estado.ToUpper())), _nomArchivo, true);
                    }
                }
                else
                {
                    // sbClaves is still empty here, so the output file gets only the result array.
                    _utility.GuardarLog("Acuse del SAT nulo", UtilityClass.ERRORES.NO_CONTROLADO.ToString(), (int)UtilityClass.ERRORES.NO_CONTROLADO, true, true);
                    if (_respuesta == null)
                        _respuesta = new string[3] { "false", "", "" };

                    _respuesta[0] = "false";
                    _respuesta[1] = ((int)UtilityClass.ERRORES.NO_CONTROLADO).ToString();

                    _utility.GuardarSalida(_respuesta, sbClaves, _nomArchivo, true);
                }
            }
            catch (Exception ex)
            {
                // If the exception is raised after the state message was built, for example
                // because CodigoEstatus is null and ToUpper throws, the output still carries that
                // message.
                _utility.GuardarLog(ex.Message, UtilityClass.ERRORES.NO_CONTROLADO.ToString(), (int)UtilityClass.ERRORES.NO_CONTROLADO, true, true);
                if (_respuesta == null)
                    _respuesta = new string[3] { "false", "", "" };

                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.NO_CONTROLADO).ToString();

                _utility.GuardarSalida(_respuesta, sbClaves, _nomArchivo, true);
            }
            finally
            {
                // Runs on every path, after logging and output are finished.
                _utility = null;
            }


            return res;
        }

        /// <summary>
        /// Certificate callback for ServicePointManager; the sender, certificate and chain are not
        /// inspected.
        /// </summary>
        private bool ValidarCertificado(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
        }
    }
}
