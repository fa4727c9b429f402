using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ConsoleUtilityLibrary;
using Xunit;

namespace MinoTix.Tests {
    // The Lanlerel jobs run as MinoTix.exe (copied next to these tests, with its Datos files and the
    // servidores.config that points the clients at the local stand-in of the stamping services,
    // stubs/ServidorTimbrado, started by its iniciar.sh).
    public class LanlerelTests {
        const string Usuario = "DEMO700101XXX", Password = "Pruebas.2025", Rfc = "AAA010101AAA";
        const string Cer = "30001000000500000001", Key = "CSD_PRUEBA", PassCsd = "12345678a";
        static readonly string App = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        // Company folder {app}\{empresa} with the test CSD and a SALIDA folder
        static readonly string Empresa = PrepararEmpresa();

        static string PrepararEmpresa() {
            string empresa = "lan_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(Path.Combine(App, empresa, "SALIDA"));
            foreach (string f in new[] { Cer + ".cer", Key + ".key", Cer + ".p12" })
                File.Copy(Path.Combine(App, "csd", f), Path.Combine(App, empresa, f));
            return empresa;
        }

        // Corre MinoTix.exe en la carpeta de la aplicación (ahí escribe la cancelación)
        static void Correr(params string[] args) {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(App, "MinoTix.exe");
            string linea = string.Join(" ", args.Select(a => "\"" + a + "\""));
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + linea : linea);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.WorkingDirectory = App;
            using (Process p = Process.Start(psi)) { p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
        }

        static string[] Ini(string ruta) {
            return File.ReadAllLines(Path.Combine(App, ruta.Replace('\\', Path.DirectorySeparatorChar)));
        }

        static string Valor(string[] ini, string clave) {
            string linea = ini.FirstOrDefault(l => l.StartsWith(clave + "="));
            return linea == null ? null : linea.Substring(clave.Length + 1);
        }

        /// <summary>
        /// Copia la muestra a la carpeta de la empresa y corre el trabajo de timbrado en modo de pruebas;
        /// regresa el nombre de salida (relativo a la aplicación).
        /// </summary>
        static string Timbrar(string operacion, string muestra, string password = Password) {
            string nombre = Guid.NewGuid().ToString("N");
            string entrada = Path.Combine(App, Empresa, nombre + ".xml");
            File.Copy(Path.Combine(App, "datos", muestra), entrada);
            string salida = Empresa + "\\SALIDA\\" + nombre + ".xml";
            Correr(operacion, Usuario, password, entrada, salida, salida + ".png", Rfc, Cer, Key, PassCsd, Empresa,
                "1", "0", "", "", "", "1", "1");
            return salida;
        }

        /// <summary>
        /// Timbra la muestra; regresa el .ini de salida, después de ver el XML timbrado y el código QR.
        /// </summary>
        static string[] TimbrarCfdi(string muestra) {
            string salida = Timbrar("OperacionCompletaTimbrarSellarLanlerel", muestra);
            string[] ini = Ini(salida + ".ini");
            Assert.Equal("Error=0", ini.Last());
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", File.ReadAllText(Path.Combine(App, salida.Replace('\\', Path.DirectorySeparatorChar))));
            Assert.True(File.Exists(Path.Combine(App, (salida + ".png").Replace('\\', Path.DirectorySeparatorChar))));
            return ini;
        }

        static string[] Cancelar(string uuid, string pruebas) {
            Correr("CancelarLanlerel", Usuario, Password, uuid, Rfc, Cer, Key, PassCsd, Empresa, "0", pruebas, "0", "", "", "", "3.3");
            return Ini(uuid + ".ini");
        }

        [Fact]
        public void OperacionCompletaTimbrarSellarLanlerel_Cfdi33YCfdi32() {
            Assert.Equal("1.1", Valor(TimbrarCfdi("cfdi33.xml"), "versionCertificacion"));
            Assert.Equal("1.0", Valor(TimbrarCfdi("cfdi32.xml"), "versionCertificacion"));
        }

        [Fact]
        public void OperacionCompletaTimbrarSellarLanlerel_PasswordIncorrecto() {
            string[] ini = Ini(Timbrar("OperacionCompletaTimbrarSellarLanlerel", "cfdi33.xml", "mala") + ".ini");
            Assert.StartsWith("Error=101,", ini.Last());
        }

        [Fact]
        public void OperacionCompletaTimbrarSellarRetencionLanlerel() {
            string salida = Timbrar("OperacionCompletaTimbrarSellarRetencionLanlerel", "retenciones10.xml");
            string[] ini = Ini(salida + ".ini");
            Assert.Equal("[DERIP]", ini[0]);
            Assert.Equal("Error=0", ini.Last());
            Assert.Matches("^[0-9A-F-]{36}$", Valor(ini, "UUID"));
        }

        [Fact]
        public void CancelarLanlerel() {
            string uuid = Valor(TimbrarCfdi("cfdi33.xml"), "UUID");
            Assert.Equal(uuid + "|201|Comprobante cancelado exitosamente", Cancelar(uuid, "0").Last());
            string[] otraVez = Cancelar(uuid, "0");
            Assert.Equal("Error=" + (int)UtilityClass.ERRORES.CANCELACION + ",--", otraVez[2]);
            Assert.StartsWith(uuid + "|202|", otraVez.Last());
        }

        [Fact]
        public void CancelarLanlerel_UuidDesconocido() {
            string uuid = Guid.NewGuid().ToString().ToUpper();
            Assert.StartsWith(uuid + "|205|", Cancelar(uuid, "0").Last());
            // En pruebas el cliente da el 205 del proveedor por cancelado
            Assert.Equal("Error=0,--", Cancelar(uuid, "1")[2]);
        }

        [Fact]
        public void ConsultaCreditosLanlerel() {
            string salida = Empresa + "\\creditos.ini";
            Correr("ConsultaCreditosLanlerel", Usuario, Password, salida);
            Assert.True(int.Parse(Valor(Ini(salida), "creditosRestantes")) > 0);
        }

        [Fact]
        public void ConsultaFolioFiscalLanlerel() {
            string uuid = Valor(TimbrarCfdi("cfdi32.xml"), "UUID");
            string nombre = Empresa + "\\" + Guid.NewGuid().ToString("N");
            File.Copy(Path.Combine(App, "datos", "cfdi32.xml"), Path.Combine(App, (nombre + ".xml").Replace('\\', Path.DirectorySeparatorChar)));
            Correr("ConsultaFolioFiscalLanlerel", Usuario, Password, uuid, nombre + ".xml", nombre + "_t.xml", nombre + ".png",
                Cer, Key, PassCsd, Empresa, "1", "cfdi");
            string[] ini = Ini(nombre + "_t.xml.ini");
            Assert.Equal("Error=0", ini.Last());
            Assert.Equal(uuid, Valor(ini, "UUID"));
            Assert.True(File.Exists(Path.Combine(App, (nombre + ".png").Replace('\\', Path.DirectorySeparatorChar))));
        }
    }
}
