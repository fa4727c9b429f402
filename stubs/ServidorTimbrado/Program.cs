// Stand-in for the stamping providers' web services (their servers cannot be reached here): a local
// server that answers their SOAP operations doing the real work — accounts, seal checks, stamping
// with a test key, a store of the stamped documents. Reads its settings (ServidorTimbrado.exe.config),
// starts one https and one http listener and registers each provider's handlers by URL path.
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ServidorTimbrado
{
    public static class Program
    {
        /// <summary>RFC que la validación de RFC reporta como cancelados (setting rfcCancelados).</summary>
        public static string[] RfcCancelados = new string[0];

        public static void Main(string[] args)
        {
            string Ajuste(string clave) { return ConfigurationManager.AppSettings[clave]; }

            RfcCancelados = (Ajuste("rfcCancelados") ?? string.Empty).ToUpper().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            X509Certificate2 certificadoServidor = new X509Certificate2(Path.GetFullPath(Ajuste("certificadoServidor")), Ajuste("passwordCertificadoServidor"));
            X509Certificate2 certificadoSat = new X509Certificate2(Path.GetFullPath(Ajuste("certificadoSat")), Ajuste("passwordCertificadoSat"), X509KeyStorageFlags.Exportable);

            Almacen almacen = new Almacen(Ajuste("cuentas"));
            Sellos sellos = new Sellos(Path.GetFullPath(Ajuste("rutaXslt")), certificadoSat, Ajuste("rfcProveedor"));

            Servidor servidor = new Servidor();
            // Un archivo por proveedor registra sus rutas; todos comparten el almacén y los sellos.
            new Almelia(almacen, sellos).Registrar(servidor);
            new Lanlerel(almacen, sellos).Registrar(servidor);
            new Minovio(almacen, sellos).Registrar(servidor);
            new Sat(almacen).Registrar(servidor);

            int puertoHttps = int.Parse(Ajuste("puertoHttps"));
            int puertoHttp = int.Parse(Ajuste("puertoHttp"));
            servidor.Escuchar(puertoHttps, certificadoServidor);
            servidor.Escuchar(puertoHttp, null);
            Console.WriteLine("Servidor de timbrado escuchando: https {0}, http {1}; certificado SAT {2}", puertoHttps, puertoHttp, sellos.NoCertificadoSat);

            Thread.Sleep(Timeout.Infinite);
        }
    }
}
