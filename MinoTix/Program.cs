/*
 * Runs one operation per process: the first command-line argument picks an operation class, which
 * is built from the raw args array plus, for most, the executable's folder and a WebProxy, and
 * then its single work method is called. Each class reads its own argument positions, so the proxy
 * index passed here must match where that class expects the proxy block. Nothing is returned; an
 * unknown or missing name only prints a message to the console.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace MinoTix
{
    /// <summary>
    /// Punto de entrada: args[0] nombra la operación (el nombre de su clase sin "Class") y el resto
    /// son los argumentos que lee esa clase. El resultado queda en los archivos de salida de cada una.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string app = Application.StartupPath;
            // With no arguments the switch sees an empty string and falls to the default case, so
            // args[0] is never indexed out of range.
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                // Arguments are evaluated before the constructor runs, so the proxy is built, and
                // any proxy error logged, before the operation class sees args.
                case "OperacionCompletaTimbrarSellar": new OperacionCompletaTimbrarSellarClass(args, Proxy(args, 16)).HacerCfdi(); break;
                case "OperacionCompletaTimbrarSellarAlmelia2015": new OperacionCompletaTimbrarSellarAlmelia2015Class(args, Proxy(args, 16)).HacerCfdi(); break;
                // Constructor argument order differs between classes (args, app, proxy here; app,
                // args, proxy for the consultas; args, proxy, app for retention cancellation) and
                // this work method is HacerCFDI, so new cases must follow each class's own
                // signature.
                case "OperacionCompletaTimbrarSellarLanlerel": new OperacionCompletaTimbrarSellarLanlerelClass(args, app, Proxy(args, 12)).HacerCFDI(); break;
                case "OperacionCompletaTimbrarSellarMinovio": new OperacionCompletaTimbrarSellarMinovioClass(args, Proxy(args, 12)).HacerCfdi(); break;
                case "OperacionCompletaTimbrarSellarRetencionAlmelia2015": new OperacionCompletaTimbrarSellarRetencionAlmelia2015Class(args, app, Proxy(args, 13)).HacerDERIP(); break;
                case "OperacionCompletaTimbrarSellarRetencionLanlerel": new OperacionCompletaTimbrarSellarRetencionLanlerelClass(args, app, Proxy(args, 12)).HacerDERIP(); break;
                case "CancelarMinovio": new CancelarMinovioClass(args, Proxy(args, 10)).CancelarCfdi(); break;
                case "CancelarAlmelia": new CancelarAlmeliaClass(args, Proxy(args, 10)).CancelarCfdi(); break;
                case "CancelarLanlerel": new CancelarLanlerelClass(args, Proxy(args, 11)).Cancelar(); break;
                case "CancelarRetencionesAlmelia": new CancelarRetencionesAlmeliaClass(args, Proxy(args, 10), app).CancelarDerips(); break;
                case "ConsultaCreditos": new ConsultaCreditosClass(app, args, Proxy(args, 4)).ConsultaCreditos(); break;
                // Estas dos consultas no leen argumentos de proxy.
                case "ConsultaCreditosLanlerel": new ConsultaCreditosLanlerelClass(args, null).ConsultaCreditos(); break;
                case "ConsultaFolioFiscalLanlerel": new ConsultaFolioFiscalLanlerelClass(app, args, null).ConsultarUUID(); break;
                case "ConsultaPorReferencia": new ConsultaPorReferenciaClass(app, args, Proxy(args, 16)).ConsultarTimbrePorReferencia(); break;
                case "ObtenerAcuse": new ObtenerAcuseClass(app, args, Proxy(args, 7)).ObtenerAcuseEnvio(); break;
                // These cases index args directly, so a command line shorter than the highest
                // index used throws IndexOutOfRangeException out of Main.
                case "ValidarRFC": new ValidarRFCClass(args[1], args[2], args[3]).ValidarRFCFEL(); break;
                case "ConsultaCfdiSat": new ConsultaCfdiSatClass(app, args, Proxy(args, 7)).ConsultarCfdi(); break;
                case "Cer": new CerClass(app, args[1], args[2], args[3]).ObtenerInfoCertificado(); break;
                case "DatosCfdiNomina": new DatosCfdiNominaClass(args[1], args[2]).ObtenerDatosXmlNomina(); break;
                // Three or more arguments select the two-parameter constructor; with exactly two,
                // args[2] is never read.
                case "GetWorldTime": (args.Length > 2 ? new GetWorldTimeClass(args[1], args[2]) : new GetWorldTimeClass(args[1])).GetRealTime(); break;
                case "Licencing": new LicencingClass(args[1], args[2]).MakeLicence(); break;
                case "Ports": new PortsClass(args[1]).OpenPort(); break;
                case "PortsIO": new PortsIOClass(args[1], args[2], args[3]).InitPort(); break;
                case "Printers": new PrintersClass(args[1]).ViewPrinters(); break;
                case "ReciveEmail": new ReciveEmailClass(args[1], args[2]).ReciveEmail("HEADER"); break;
                case "SendEmail": new SendEmailClass(args[1]).SendEmail(); break;
                case "Zip": new ZipClass(args[1], args[2]).ZipFile(); break;
                default: Console.WriteLine("Operacion desconocida: {0}", args.Length > 0 ? args[0] : string.Empty); break;
            }
        }

        /// <summary>
        /// Proxy armado con args[i] (bandera, "0" = sin proxy), args[i + 1] (dirección), args[i + 2]
        /// (usuario) y args[i + 3] (contraseña); "_" en usuario o contraseña = sin credenciales.
        /// Los errores al armarlo van a Errores.log/Errores.ini junto al ejecutable.
        /// </summary>
        private static WebProxy Proxy(string[] args, int i)
        {
            // Because the conditional evaluates only one branch, a flag of "0" needs just args[i];
            // for example Proxy(args, 4) with args[4] == "0" reads nothing past index 4, while any
            // other flag reads args[5] to args[7].
            return args[i] == "0" ? null : new ProxyClass(args[i + 1], Application.StartupPath + "\\Errores", true).ObtenerProxy(args[i + 2], args[i + 3]);
        }
    }
}
