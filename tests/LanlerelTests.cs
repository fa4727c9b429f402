using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ConsoleUtilityLibrary;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // The Lanlerel jobs run as MinoTix.exe against the local stand-in of the stamping services
    // (stubs/ServidorTimbrado, started by its iniciar.sh); servidores.config points the clients at it.
    // The cancellation is written in the program's folder.
    public class LanlerelTests {
        /// <summary>
        /// Copia la muestra a la carpeta de la empresa y corre el trabajo de timbrado en modo de pruebas;
        /// regresa el nombre de salida (relativo a la aplicación).
        /// </summary>
        static string Timbrar(string operacion, string muestra, string password = Password, string nombre = null, string programa = "MinoTix.exe", string minutos = "1", string passCsd = PassCsd) {
            nombre = nombre ?? Guid.NewGuid().ToString("N");
            string entrada = Path.Combine(App, Empresa, nombre + ".xml");
            File.Copy(Path.Combine(App, "datos", muestra), entrada);
            string salida = Empresa + "\\SALIDA\\" + nombre + ".xml";
            Correr(programa, 180, () => false, operacion, Usuario, password, entrada, salida, salida + ".png", Rfc, Cer, Key, passCsd, Empresa,
                "1", "0", "", "", "", "1", minutos);
            return salida;
        }

        /// <summary>
        /// Timbra la muestra; regresa el .ini de salida, después de ver el XML timbrado y el código QR.
        /// </summary>
        static string[] TimbrarCfdi(string muestra) {
            string salida = Timbrar("OperacionCompletaTimbrarSellarLanlerel", muestra);
            string[] ini = Ini(salida + ".ini");
            Assert.Equal("Error=0", ini.Last());
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", Leer(salida));
            Assert.True(File.Exists(Ruta(salida + ".png")));
            Assert.True(SelloSatVerifica(ini));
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
        public void OperacionCompletaTimbrarSellarLanlerel_EsperaLosMinutosDados() {
            // A service that takes the connection and never answers: the job waits the 2 minutes it is given (args[17])
            TcpListener mudo = new TcpListener(IPAddress.Loopback, 0);
            mudo.Start();
            string programa = Copia("MinoTixLento.exe", "<add key=\"urlLanlerel33Pruebas\" value=\"https://localhost:" +
                ((IPEndPoint)mudo.LocalEndpoint).Port + "/Pruebas/WSTimbradoSOAP.svc\" />");
            Stopwatch reloj = Stopwatch.StartNew();
            string[] ini = Ini(Timbrar("OperacionCompletaTimbrarSellarLanlerel", "cfdi33.xml", programa: programa, minutos: "2") + ".ini");
            mudo.Stop();
            Assert.Equal("false," + (int)UtilityClass.ERRORES.TIMBRADO + "--", Valor(ini, "Error"));
            Assert.True(reloj.Elapsed > TimeSpan.FromSeconds(100), reloj.Elapsed.ToString());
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
        public void OperacionCompletaTimbrarSellarRetencionLanlerel_SinSello() {
            // The key's password is wrong, so the retention cannot be sealed: the output says so
            string[] ini = Ini(Timbrar("OperacionCompletaTimbrarSellarRetencionLanlerel", "retenciones10.xml", passCsd: "otra") + ".ini");
            Assert.StartsWith("false,", Valor(ini, "Error"));
        }

        [Theory]
        [InlineData("OperacionCompletaTimbrarSellarLanlerel", "cfdi33.xml", UtilityClass.ERRORES.IO)]
        [InlineData("OperacionCompletaTimbrarSellarRetencionLanlerel", "retenciones10.xml", UtilityClass.ERRORES.ADDS_ERROR_AL_GUARDAR_EN_DISCO)]
        public void OperacionCompletaTimbrarSellarLanlerel_XmlTimbradoNoSeGuarda(string operacion, string muestra, UtilityClass.ERRORES error) {
            // A folder already has the output's name, so the stamped XML cannot be saved: the .ini gives the error
            string nombre = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Ruta(Empresa + "\\SALIDA\\" + nombre + ".xml"));
            string[] ini = Ini(Timbrar(operacion, muestra, nombre: nombre) + ".ini");
            Assert.StartsWith((int)error + ",", Valor(ini, "Error"));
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
        public void ConsultaCreditosLanlerel_ServicioInalcanzable() {
            // A copy of MinoTix.exe whose appSettings point urlLanlerel at a closed port
            string programa = Copia("MinoTixSinServicio.exe", "<add key=\"urlLanlerel\" value=\"https://localhost:1/ServiceFacturacion.svc\" />");
            string salida = Empresa + "\\sinservicio.ini";
            Correr(programa, 120, () => false, "ConsultaCreditosLanlerel", Usuario, Password, salida);
            Assert.Equal("Error=" + (int)UtilityClass.ERRORES.TIMBRADO, Ini(salida).Last());
        }

        [Theory]
        [InlineData("cfdi33.xml")]
        [InlineData("cfdi32.xml")]
        public void ConsultaFolioFiscalLanlerel(string muestra) {
            // The query gives the same stamp data as the stamping did
            string[] timbre = TimbrarCfdi(muestra);
            string nombre = Empresa + "\\" + Guid.NewGuid().ToString("N");
            File.Copy(Path.Combine(App, "datos", muestra), Ruta(nombre + ".xml"));
            Correr("ConsultaFolioFiscalLanlerel", Usuario, Password, Valor(timbre, "UUID"), nombre + ".xml", nombre + "_t.xml", nombre + ".png",
                Cer, Key, PassCsd, Empresa, "1", "cfdi");
            string[] ini = Ini(nombre + "_t.xml.ini");
            Assert.Equal("Error=0", ini.Last());
            foreach (string clave in new[] { "UUID", "versionCertificacion", "selloSat", "certNumber", "cadenaTimbre" })
                Assert.Equal(Valor(timbre, clave), Valor(ini, clave));
            Assert.True(File.Exists(Ruta(nombre + ".png")));
        }
    }
}
