using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // The Almelia jobs run as MinoTix.exe against the local stand-in of the stamping services
    // (stubs/ServidorTimbrado, started by its iniciar.sh); servidores.config, merged by MinoTix.exe.config,
    // points the clients at it.
    public class AlmeliaTests {
        /// <summary>
        /// Copia la muestra con un folio nuevo y corre el trabajo de timbrado (la salida queda en
        /// {empresa}\SALIDA\{folio}.xml); regresa las líneas de su .ini.
        /// </summary>
        internal static string[] Timbrar(string operacion, string muestra, string folio, string password = Password) {
            string xml = File.ReadAllText(Path.Combine(App, "datos", muestra));
            xml = Regex.Replace(xml, "( [Ff]olio(Int)?=\")[^\"]*\"", "${1}" + folio + "\"");
            string entrada = Path.Combine(App, Empresa, folio + ".xml");
            File.WriteAllText(entrada, xml);
            string salida = Empresa + "\\SALIDA\\" + folio + ".xml";
            if (operacion == "OperacionCompletaTimbrarSellarRetencionAlmelia2015")
                Correr(operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", "1", "1");
            else
                Correr(operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, "true", Cer, Key, PassCsd, Empresa,
                    "true", "false", "0", "0", "", "", "", "true", "", "0");
            return Ini(salida + ".ini");
        }

        // One stamped CFDI 3.3 shared by the queries: UUID and reference
        static readonly Lazy<string[]> Timbrado = new Lazy<string[]>(() => {
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio());
            return new[] { Valor(ini, "UUID"), Valor(ini, "referencia") };
        });

        [Theory]
        [InlineData("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", "1.1")]
        [InlineData("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi32.xml", "1.0")]
        [InlineData("OperacionCompletaTimbrarSellar", "cfdi33.xml", "1.1")]
        [InlineData("OperacionCompletaTimbrarSellar", "cfdi32.xml", "1.0")]
        public void Timbrar_AgregaElTimbreDelServicio(string operacion, string muestra, string versionTimbre) {
            string folio = Folio();
            string[] ini = Timbrar(operacion, muestra, folio);
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.Matches("^[0-9A-F-]{36}$", Valor(ini, "UUID"));
            Assert.Equal(versionTimbre, Valor(ini, "versionCertificacion"));
            Assert.True(SelloSatVerifica(ini));
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", File.ReadAllText(Path.Combine(App, Empresa, "SALIDA", folio + ".xml")));
        }

        [Fact]
        public void TimbrarRetencion_AgregaElTimbreDelServicio() {
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", Folio());
            Assert.Equal("[DERIP]", ini[0]);
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.Matches("^[0-9A-F-]{36}$", Valor(ini, "UUID"));
        }

        [Theory]
        [InlineData("1", "|3.3")]
        [InlineData("0", "")]
        public void CancelarAlmelia_CancelaElUuidTimbrado(string almelia2015, string version) {
            // The 2015 client reads "UUID|version" lines; the older one sends the lines as they are.
            string uuid = Valor(Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio()), "UUID");
            string lista = Lista("cancelar" + almelia2015 + ".txt", uuid + version);
            string ini = Resultado("cancelar" + almelia2015 + ".txt.ini", "CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", almelia2015);
            Assert.Contains(uuid + "|201|", ini);
        }

        [Fact]
        public void CancelarAlmelia_UuidDesconocido() {
            string uuid = Guid.NewGuid().ToString().ToUpper();
            string lista = Lista("desconocido.txt", uuid + "|3.3");
            string ini = Resultado("desconocido.txt.ini", "CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", "1");
            Assert.Contains(uuid + "|205|", ini);
        }

        [Fact]
        public void CancelarRetencionesAlmelia_CancelaLaRetencion() {
            string uuid = Valor(Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", Folio()), "UUID");
            string lista = Lista("retenciones.txt", uuid);
            string ini = Resultado("retenciones.txt.ini", "CancelarRetencionesAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "");
            Assert.Contains(uuid + "|1201|", ini);
        }

        [Theory]
        [InlineData("1")]
        [InlineData("0")]
        public void ConsultaCreditos_DaLosCreditosRestantes(string almelia2015) {
            string ini = Resultado("creditos" + almelia2015 + ".txt", "ConsultaCreditos", Usuario, Password, Empresa + "\\creditos" + almelia2015 + ".txt", "0", "", "", "", almelia2015);
            Assert.Matches("creditosRestantes=[1-9][0-9]*\r\nError=0", ini);
        }

        [Fact]
        public void ConsultaPorReferencia_DaElTimbreDeLaReferencia() {
            string[] args = Enumerable.Repeat("0", 22).ToArray();
            args[0] = "ConsultaPorReferencia"; args[1] = Usuario; args[2] = Password; args[3] = Rfc; args[4] = Timbrado.Value[1];
            args[5] = Empresa + "\\referencia.txt"; args[21] = "1";
            Assert.Contains("UUID=" + Timbrado.Value[0] + "\r\n", Resultado("referencia.txt", args));
        }

        [Fact]
        public void ObtenerAcuse_GuardaElAcuseDelUuid() {
            Correr("ObtenerAcuse", Usuario, Password, Rfc, Timbrado.Value[0], Empresa + "\\acuse.xml", "1", "0", "", "", "", "1");
            Assert.Contains("UUID=\"" + Timbrado.Value[0] + "\"", File.ReadAllText(Path.Combine(App, Empresa, "acuse.xml")));
        }

        [Fact]
        public void ValidarRFC_LocalizaElRfcDeLosComprobantesTimbrados() {
            Assert.NotNull(Timbrado.Value[0]);
            string archivo = Lista("rfc.txt", "XAXX010101000");
            Assert.Matches("Estado=VALIDO\\r?\\nRFC=XAXX010101000", Resultado("rfc.txt.ini", "ValidarRFC", Usuario, Password, archivo));
        }

        [Fact]
        public void Timbrar_PasswordIncorrecto() {
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio(), "otra");
            Assert.StartsWith("802,", Valor(ini, "Error"));
        }

        [Fact]
        public void Timbrar_ReferenciaRepetidaRecuperaElTimbreGuardado() {
            // The service refuses the used reference (801); for the same document the client takes the stamp kept under it.
            string folio = Folio();
            string primero = Valor(Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi32.xml", folio), "UUID");
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi32.xml", folio);
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.Equal(primero, Valor(ini, "UUID"));
        }
    }
}
