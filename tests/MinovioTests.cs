using System;
using System.IO;
using System.Linq;
using System.Text;
using ConsoleUtilityLibrary;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // The Minovio jobs run as MinoTix.exe against the local stand-in of the stamping services
    // (stubs/ServidorTimbrado); urlMinovio and urlMinovioPruebas in servidores.config point the clients at it.
    public class MinovioTests {
        /// <summary>
        /// Timbra la muestra CFDI 3.3 (pruebas "1" = cliente de pruebas); regresa la ruta de salida (sin .ini).
        /// </summary>
        static string Timbrar(string pruebas, string password = Password, string complementos = "_", string programa = "MinoTix.exe") {
            string folio = Folio();
            // The sealed copy goes next to the input, named as the output: the input path is split at its last '\'.
            string entrada = Path.Combine(App, Empresa) + "\\e" + folio + ".xml";
            File.Copy(Path.Combine(App, "datos", "cfdi33.xml"), entrada);
            string salida = Empresa + "\\SALIDA\\" + folio + ".xml";
            Correr(programa, 120, () => false, "OperacionCompletaTimbrarSellarMinovio", Usuario, password, entrada, salida, salida + ".png",
                Rfc, Cer, Key, PassCsd, Empresa, pruebas, "0", "", "", "", complementos, "false");
            return Path.Combine(App, Empresa, "SALIDA", folio + ".xml");
        }

        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        public void Timbrar_AgregaElTimbreDelServicio(string pruebas) {
            string salida = Timbrar(pruebas);
            string[] ini = File.ReadAllLines(salida + ".ini");
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", File.ReadAllText(salida));
            Assert.True(File.Exists(salida + ".png"));
            Assert.True(SelloSatVerifica(ini));
        }

        [Theory]
        [InlineData("0", "Error=0,--\r\n{0}|0|Cancelado")]
        [InlineData("1", "Error=0")]
        public void CancelarMinovio_CancelaElUuidTimbrado(string pruebas, string esperado) {
            string uuid = Valor(File.ReadAllLines(Timbrar(pruebas) + ".ini"), "UUID");
            string lista = Lista("minovio" + pruebas + ".txt", uuid);
            string ini = Resultado("minovio" + pruebas + ".txt.ini", "CancelarMinovio", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, pruebas, "0", "", "", "");
            Assert.Contains(string.Format(esperado, uuid), ini);
            // The acuse is kept under DOCUMENTOS_ELECTRONICOS\CANCELADOS, named by the second
            string[] acuses = Directory.GetFiles(Path.Combine(App, Empresa, "DOCUMENTOS_ELECTRONICOS", "CANCELADOS"));
            Assert.Contains(acuses, a => File.ReadAllText(a).Contains("<CFDi UUID=\"" + uuid + "\" code=\"201\""));
        }

        [Fact]
        public void Timbrar_ComplementosQueElCfdiNoTrae() {
            // The document has neither nómina nor local taxes: it is stamped and saved, and the .ini gives the check's -1000.
            string salida = Timbrar("0", complementos: "NOMINA-LOCALES");
            string[] ini = File.ReadAllLines(salida + ".ini");
            Assert.Equal("-1000", Valor(ini, "Error"));
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", File.ReadAllText(salida));
        }

        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        public void Timbrar_PasswordIncorrecto(string pruebas) {
            // The whole Description of the refusal, with either client
            Assert.Equal("300,Cuenta--Usuario o contraseña inválidos", Valor(File.ReadAllLines(Timbrar(pruebas, "otra") + ".ini"), "Error"));
        }

        [Fact]
        public void Timbrar_DireccionDelServicioVacia() {
            // A copy of MinoTix.exe whose urlMinovio is left empty: the client is not built, and the .ini says so
            string[] ini = File.ReadAllLines(Timbrar("0", programa: Copia("MinoTixSinMinovio.exe", "<add key=\"urlMinovio\" value=\"\" />")) + ".ini");
            Assert.StartsWith((int)UtilityClass.ERRORES.Err00001 + ",", Valor(ini, "Error"));
        }

        [Fact]
        public void Timbrar_SelloQueNoVerifica() {
            // The sample carries the test CSD's certificate but a seal that is not its signature.
            string xml = File.ReadAllText(Path.Combine(App, "datos", "cfdi33.xml"))
                .Replace(" Sello=\"\"", " Sello=\"" + Convert.ToBase64String(new byte[256]) + "\"")
                .Replace(" Certificado=\"\"", " Certificado=\"" + Convert.ToBase64String(File.ReadAllBytes(Path.Combine(App, Empresa, Cer + ".cer"))) + "\"");
            string[] r = new WelveZo.TimbradoMinovioClass(Path.Combine(App, Empresa, "sello.xml"), Usuario, Password, null).Timbrar(Encoding.UTF8.GetBytes(xml), false);
            Assert.Equal(new[] { "302", "Sello" }, r.Take(2));
            Assert.StartsWith("El sello", r[2]);
        }
    }
}
