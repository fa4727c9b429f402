using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MinoTix.Tests {
    // The Almelia jobs run through Program.Main against the local stand-in of the stamping services
    // (stubs/ServidorTimbrado, started by its iniciar.sh); servidores.config, merged by App.config, points the
    // clients at it. The company folder and test CSD set up here are shared with the other providers' tests.
    public class AlmeliaTests {
        internal const string Usuario = "DEMO700101XXX", Password = "Pruebas.2025", Rfc = "AAA010101AAA", PassCsd = "12345678a";
        internal static readonly string App = Application.StartupPath;
        internal static string Cer, Key;
        // Company folder {app}\{empresa} with the test CSD (.cer, .key and the .p12 the sealing opens)
        internal static readonly string Empresa = PrepararEmpresa();

        static string PrepararEmpresa() {
            // Under Mono the first ASMX client (TelveRex's) swaps the process's configuration system for the web
            // one, which doesn't read this test assembly's config; the original one is put back once here.
            object configuracion = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Activator.CreateInstance(typeof(TelveRex.TimbradoClass).Assembly.GetType("TelveRex.TimbradoCFDIRef.WS_TFD"));
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { configuracion });

            // In-process the startup folder is the test host's: the jobs read their XSLT and XSD sheets from it.
            string pruebas = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string hoja in Directory.GetFiles(pruebas).Where(f => f.EndsWith(".xslt") || f.EndsWith(".xsd")))
                if (!File.Exists(Path.Combine(App, Path.GetFileName(hoja))))
                    File.Copy(hoja, Path.Combine(App, Path.GetFileName(hoja)));
            string empresa = "alm_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dir = Path.Combine(App, empresa);
            Directory.CreateDirectory(Path.Combine(dir, "SALIDA"));
            foreach (string archivo in Directory.GetFiles(Path.Combine(pruebas, "csd")))
                File.Copy(archivo, Path.Combine(dir, Path.GetFileName(archivo)));
            Cer = Path.GetFileNameWithoutExtension(Directory.GetFiles(dir, "*.cer")[0]);
            Key = Path.GetFileNameWithoutExtension(Directory.GetFiles(dir, "*.key")[0]);
            // The Base64 copy of the PKCS#12 that the company's openssl batch also leaves (read by the retention cancel)
            File.WriteAllText(Path.Combine(dir, Cer + ".pfx.pem"), Convert.ToBase64String(File.ReadAllBytes(Path.Combine(dir, Cer + ".p12"))));
            return empresa;
        }

        /// <summary>
        /// Copia la muestra con un folio nuevo y corre el trabajo de timbrado (la salida queda en
        /// {empresa}\SALIDA\{folio}.xml); regresa las líneas de su .ini.
        /// </summary>
        internal static string[] Timbrar(string operacion, string muestra, string folio, string password = Password) {
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datos", muestra));
            xml = Regex.Replace(xml, "( [Ff]olio(Int)?=\")[^\"]*\"", "${1}" + folio + "\"");
            string entrada = Path.Combine(App, Empresa, folio + ".xml");
            File.WriteAllText(entrada, xml);
            string salida = Empresa + "\\SALIDA\\" + folio + ".xml";
            string[] args;
            if (operacion == "OperacionCompletaTimbrarSellarRetencionAlmelia2015")
                args = new[] { operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", "1", "1" };
            else
                args = new[] { operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, "true", Cer, Key, PassCsd, Empresa,
                    "true", "false", "0", "0", "", "", "", "true", "", "0" };
            Program.Main(args);
            return File.ReadAllLines(Path.Combine(App, Empresa, "SALIDA", folio + ".xml.ini"));
        }

        internal static string Valor(string[] ini, string clave) {
            string linea = ini.FirstOrDefault(l => l.StartsWith(clave + "="));
            return linea == null ? null : linea.Substring(clave.Length + 1);
        }

        static int _folios;
        internal static string Folio() {
            return DateTime.Now.ToString("HHmmssfff") + System.Threading.Interlocked.Increment(ref _folios);
        }

        /// <summary>Corre una consulta o cancelación y regresa el texto del archivo que deja en la carpeta de la empresa.</summary>
        internal static string Correr(string salida, params string[] args) {
            Program.Main(args);
            return File.ReadAllText(Path.Combine(App, Empresa, salida));
        }

        /// <summary>Lista de UUID a cancelar en la carpeta de la empresa; regresa su ruta.</summary>
        internal static string Lista(string nombre, string contenido) {
            File.WriteAllText(Path.Combine(App, Empresa, nombre), contenido);
            return Path.Combine(App, Empresa, nombre);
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
            string ini = Correr("cancelar" + almelia2015 + ".txt.ini", "CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", almelia2015);
            Assert.Contains(uuid + "|201|", ini);
        }

        [Fact]
        public void CancelarAlmelia_UuidDesconocido() {
            string uuid = Guid.NewGuid().ToString().ToUpper();
            string lista = Lista("desconocido.txt", uuid + "|3.3");
            string ini = Correr("desconocido.txt.ini", "CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", "1");
            Assert.Contains(uuid + "|205|", ini);
        }

        [Fact]
        public void CancelarRetencionesAlmelia_CancelaLaRetencion() {
            string uuid = Valor(Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", Folio()), "UUID");
            string lista = Lista("retenciones.txt", uuid);
            string ini = Correr("retenciones.txt.ini", "CancelarRetencionesAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "");
            Assert.Contains(uuid + "|1201|", ini);
        }

        [Theory]
        [InlineData("1")]
        [InlineData("0")]
        public void ConsultaCreditos_DaLosCreditosRestantes(string almelia2015) {
            string ini = Correr("creditos" + almelia2015 + ".txt", "ConsultaCreditos", Usuario, Password, Empresa + "\\creditos" + almelia2015 + ".txt", "0", "", "", "", almelia2015);
            Assert.Matches("creditosRestantes=[1-9][0-9]*\r\nError=0", ini);
        }

        [Fact]
        public void ConsultaPorReferencia_DaElTimbreDeLaReferencia() {
            string[] args = Enumerable.Repeat("0", 22).ToArray();
            args[0] = "ConsultaPorReferencia"; args[1] = Usuario; args[2] = Password; args[3] = Rfc; args[4] = Timbrado.Value[1];
            args[5] = Empresa + "\\referencia.txt"; args[21] = "1";
            Assert.Contains("UUID=" + Timbrado.Value[0] + "\r\n", Correr("referencia.txt", args));
        }

        [Fact]
        public void ObtenerAcuse_GuardaElAcuseDelUuid() {
            Correr("acuse.xml.ini", "ObtenerAcuse", Usuario, Password, Rfc, Timbrado.Value[0], Empresa + "\\acuse.xml", "1", "0", "", "", "", "1");
            Assert.Contains("UUID=\"" + Timbrado.Value[0] + "\"", File.ReadAllText(Path.Combine(App, Empresa, "acuse.xml")));
        }

        [Fact]
        public void ValidarRFC_LocalizaElRfcDeLosComprobantesTimbrados() {
            Assert.NotNull(Timbrado.Value[0]);
            string archivo = Lista("rfc.txt", "XAXX010101000");
            Assert.Matches("Estado=VALIDO\\r?\\nRFC=XAXX010101000", Correr("rfc.txt.ini", "ValidarRFC", Usuario, Password, archivo));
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
