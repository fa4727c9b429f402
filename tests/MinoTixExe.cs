using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace MinoTix.Tests {
    // The jobs run as the ERP starts them: MinoTix.exe from its own folder, which is these tests' output folder
    // (the exe with MinoTix.exe.config, its XSLT/XSD sheets, the servidores.config that points it at the local
    // stand-ins, csd\ and datos\). The company folder with the test CSD set up here is shared by the job tests.
    static class MinoTixExe {
        internal const string Usuario = "DEMO700101XXX", Password = "Pruebas.2025", Rfc = "AAA010101AAA";
        internal const string Cer = "30001000000500000001", Key = "CSD_PRUEBA", PassCsd = "12345678a";
        internal static readonly string App = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        // Company folder {app}\{empresa} with the test CSD (.cer, .key and the .p12 the sealing opens) and SALIDA
        internal static readonly string Empresa = NuevaEmpresa("emp_", true);

        internal static string NuevaEmpresa(string prefijo, bool conP12) {
            string empresa = prefijo + Guid.NewGuid().ToString("N").Substring(0, 8), dir = Path.Combine(App, empresa);
            Directory.CreateDirectory(Path.Combine(dir, "SALIDA"));
            foreach (string f in conP12 ? new[] { Cer + ".cer", Key + ".key", Cer + ".p12" } : new[] { Cer + ".cer", Key + ".key" })
                File.Copy(Path.Combine(App, "csd", f), Path.Combine(dir, f));
            // The Base64 copy of the PKCS#12 that the company's openssl batch also leaves (read by the retention cancel)
            if (conP12) File.WriteAllText(Path.Combine(dir, Cer + ".pfx.pem"), Convert.ToBase64String(File.ReadAllBytes(Path.Combine(dir, Cer + ".p12"))));
            return empresa;
        }

        /// <summary>Corre MinoTix.exe con los argumentos y regresa lo que escribe en la consola.</summary>
        internal static string Correr(params string[] args) { return Correr(120, () => false, args); }

        /// <summary>Corre MinoTix.exe hasta que termina, se cumple <paramref name="listo"/> o pasan los segundos dados (entonces lo termina).</summary>
        internal static string Correr(int segundos, Func<bool> listo, params string[] args) {
            return Correr("MinoTix.exe", segundos, listo, args);
        }

        /// <summary>
        /// Copia MinoTix.exe como <paramref name="programa"/> con su propio .config, que toma las claves de appSettings
        /// dadas en lugar de servidores.config; regresa el nombre de la copia.
        /// </summary>
        internal static string Copia(string programa, string appSettings) {
            string claves = Path.GetFileNameWithoutExtension(programa) + ".appSettings.config";
            File.Copy(Path.Combine(App, "MinoTix.exe"), Path.Combine(App, programa), true);
            File.WriteAllText(Path.Combine(App, programa + ".config"),
                File.ReadAllText(Path.Combine(App, "MinoTix.exe.config")).Replace("servidores.config", claves));
            File.WriteAllText(Path.Combine(App, claves), "<appSettings>" + appSettings + "</appSettings>");
            return programa;
        }

        /// <summary>Lo mismo con otro ejecutable de la carpeta (una copia de MinoTix.exe con su propio .config).</summary>
        internal static string Correr(string programa, int segundos, Func<bool> listo, params string[] args) {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(App, programa), linea = string.Join(" ", args.Select(a => "\"" + a + "\""));
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + linea : linea) {
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = App };
            using (Process p = Process.Start(psi)) {
                Task<string> salida = p.StandardOutput.ReadToEndAsync();
                for (int i = 0; i < segundos * 10 && !p.WaitForExit(100) && !listo(); i++) { }
                if (!p.HasExited) { p.Kill(); p.WaitForExit(); }
                return salida.Result;
            }
        }

        /// <summary>Corre una consulta o cancelación y regresa el texto del archivo que deja en la carpeta de la empresa.</summary>
        internal static string Resultado(string archivo, params string[] args) {
            Correr(args);
            return File.ReadAllText(Path.Combine(App, Empresa, archivo));
        }

        /// <summary>Ruta de un archivo dado como lo junta el programa (relativo a su carpeta, con '\').</summary>
        internal static string Ruta(string ruta) {
            return Path.Combine(App, ruta.Replace('\\', Path.DirectorySeparatorChar));
        }

        internal static string Leer(string ruta) { return File.ReadAllText(Ruta(ruta)); }

        internal static string[] Ini(string ruta) { return File.ReadAllLines(Ruta(ruta)); }

        static int _folios;
        internal static string Folio() {
            return DateTime.Now.ToString("HHmmssfff") + System.Threading.Interlocked.Increment(ref _folios);
        }

        /// <summary>Lista (de UUID a cancelar, de RFC) en la carpeta de la empresa; regresa su ruta.</summary>
        internal static string Lista(string nombre, string contenido) {
            File.WriteAllText(Path.Combine(App, Empresa, nombre), contenido);
            return Path.Combine(App, Empresa, nombre);
        }

        /// <summary>
        /// Verifica el selloSat del .ini sobre su cadenaTimbre con el certificado con que firma el servidor
        /// local (stubs/ServidorTimbrado/certs/sat.pem, que hace su iniciar.sh): SHA-256 en el timbre 1.1, SHA-1 en el 1.0.
        /// </summary>
        internal static bool SelloSatVerifica(string[] ini) {
            string[] pem = File.ReadAllLines(Path.Combine(App, "..", "..", "..", "..", "stubs", "ServidorTimbrado", "certs", "sat.pem"));
            X509Certificate2 sat = new X509Certificate2(Convert.FromBase64String(string.Concat(pem.Where(l => !l.StartsWith("-----")))));
            return sat.GetRSAPublicKey().VerifyData(Encoding.UTF8.GetBytes(Valor(ini, "cadenaTimbre")),
                Convert.FromBase64String(Valor(ini, "selloSat")),
                Valor(ini, "versionCertificacion") == "1.1" ? HashAlgorithmName.SHA256 : HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
        }

        internal static string Valor(string[] ini, string clave) {
            string linea = ini.FirstOrDefault(l => l.StartsWith(clave + "="));
            return linea == null ? null : linea.Substring(clave.Length + 1);
        }
    }
}
