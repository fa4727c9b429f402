/*
 * Runs MinoTix.exe end to end for each Almelia job and checks the .ini it writes next to its
 * output. Timbrar prepares a sample with a fresh folio, runs one of the stamping operations and
 * returns the .ini lines, which the tests read by key with Valor. The other tests build argument
 * lists by hand for cancelling, queries by reference, credits, acknowledgements and RFC checks.
 * Timbrado stamps one CFDI 3.3 lazily and shares its values with every query test, so whichever of
 * those runs first pays for that stamp.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ConsoleUtilityLibrary;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // The Almelia jobs run as MinoTix.exe against the local stand-in of the stamping services
    // (stubs/ServidorTimbrado, started by its iniciar.sh); servidores.config, merged by MinoTix.exe.config,
    // points the clients at it.
    public class AlmeliaTests {
        /// <summary>
        /// Copia la muestra con un folio nuevo y corre el trabajo de timbrado (la salida queda en
        /// {empresa}\SALIDA\{folio}.xml); regresa las líneas de su .ini. La muestra puede ser otro archivo de
        /// la empresa (la retención ya timbrada con completa = "0") y llevar un reemplazo (de → a).
        /// </summary>
        internal static string[] Timbrar(string operacion, string muestra, string folio, string password = Password,
            string cancelacion = "false", string pruebas = "0", string completa = "1", string de = "", string a = "",
            string programa = "MinoTix.exe", string passCsd = PassCsd) {
            // The sample comes from App\datos, which may also hold a file a test copied there,
            // such as the stamped retention.
            string xml = File.ReadAllText(Path.Combine(App, "datos", muestra));
            // Every attribute named folio, Folio, folioInt or FolioInt that follows a space gets
            // the new value, so each run has its own folio. For example, ` Folio="A1"` becomes `
            // Folio="` + folio + `"`. An attribute with any other name keeps its value.
            xml = Regex.Replace(xml, "( [Ff]olio(Int)?=\")[^\"]*\"", "${1}" + folio + "\"");
            string entrada = Path.Combine(App, Empresa, folio + ".xml");
            // The replacement runs after the folio rewrite, so a `de` that names the folio must
            // use the new one. An empty `de` skips Replace entirely.
            File.WriteAllText(entrada, de == "" ? xml : xml.Replace(de, a));
            // The output path is relative and uses backslashes; the tests that read it join it to
            // App.
            string salida = Empresa + "\\SALIDA\\" + folio + ".xml";
            // The retention operation takes its own argument layout. Only this layout receives
            // passCsd and completa, while cancelacion reaches only the other layout, which always
            // sends PassCsd.
            if (operacion == "OperacionCompletaTimbrarSellarRetencionAlmelia2015")
                Correr(programa, 120, () => false, operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, Cer, Key, passCsd, Empresa, pruebas, "0", "", "", "", "1", completa);
            else
                Correr(programa, 120, () => false, operacion, Usuario, password, entrada, salida, salida + ".png", salida, Rfc, "true", Cer, Key, PassCsd, Empresa,
                    "true", cancelacion, pruebas, "0", "", "", "", "true", "", "0");
            // The .ini sits next to the output, named salida + ".ini".
            return Ini(salida + ".ini");
        }

        // One stamped CFDI 3.3 shared by the queries: UUID and reference
        static readonly Lazy<string[]> Timbrado = new Lazy<string[]>(() => {
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio());
            return new[] { Valor(ini, "UUID"), Valor(ini, "referencia"), Valor(ini, "fechaTimbrado"), Valor(ini, "sello") };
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
            // The UUID must be 36 characters of uppercase hex digits and hyphens, so a lowercase
            // GUID would fail.
            Assert.Matches("^[0-9A-F-]{36}$", Valor(ini, "UUID"));
            // The stamp version follows the sample: 1.1 for the 3.3 and 1.0 for the 3.2, as each
            // InlineData row pairs them.
            Assert.Equal(versionTimbre, Valor(ini, "versionCertificacion"));
            Assert.True(SelloSatVerifica(ini));
            // The stamped XML is read from App\Empresa\SALIDA, which is where the relative salida
            // given to Timbrar points.
            Assert.Contains("UUID=\"" + Valor(ini, "UUID") + "\"", File.ReadAllText(Path.Combine(App, Empresa, "SALIDA", folio + ".xml")));
        }

        [Theory]
        [InlineData("OperacionCompletaTimbrarSellarAlmelia2015")]
        [InlineData("OperacionCompletaTimbrarSellar")]
        public void Timbrar_SinTimbrarNiXmlTimbradoEnLaSalida(string operacion) {
            // args[13] = "false": the stamp data is read from the output, which does not exist yet
            string folio = Folio(), entrada = Path.Combine(App, Empresa, folio + ".xml"), salida = Empresa + "\\SALIDA\\" + folio + ".xml";
            // The sample is copied as it is, without the folio rewrite; Folio() here only makes
            // the file names unique.
            File.Copy(Path.Combine(App, "datos", "cfdi33.xml"), entrada);
            // These arguments follow the non-retention layout of Timbrar, except that index 13 is
            // "false".
            Correr(operacion, Usuario, Password, entrada, salida, salida + ".png", salida, Rfc, "true", Cer, Key, PassCsd, Empresa,
                "false", "false", "0", "0", "", "", "", "true", "", "0");
            // The whole Error value must be exactly "false," followed by the code and "--".
            Assert.Equal("false," + (int)UtilityClass.ERRORES.ERROR_LEYENDO_XML_FAC_TIMBRADA + "--", Valor(Ini(salida + ".ini"), "Error"));
        }

        [Fact]
        public void TimbrarRetencion_AgregaElTimbreDelServicio() {
            string folio = Folio();
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", folio);
            // The first line of the .ini must be the retention section header.
            Assert.Equal("[DERIP]", ini[0]);
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.Matches("^[0-9A-F-]{36}$", Valor(ini, "UUID"));
            // Without the service (args[18] = "0") the stamp is read from the stamped retention itself
            File.Copy(Path.Combine(App, Empresa, "SALIDA", folio + ".xml"), Path.Combine(App, "datos", folio + "_timbrada.xml"));
            string otro = Folio();
            // With completa "0" the service is not called, so the UUID and selloSat must match the
            // first run exactly.
            string[] leido = Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", folio + "_timbrada.xml", otro, completa: "0");
            Assert.Equal("0", Valor(leido, "Error"));
            Assert.Equal(Valor(ini, "UUID"), Valor(leido, "UUID"));
            Assert.Equal(Valor(ini, "selloSat"), Valor(leido, "selloSat"));
            // The QR is still written even without the service, named salida + ".png", that is
            // {folio}.xml.png.
            Assert.True(File.Exists(Path.Combine(App, Empresa, "SALIDA", otro + ".xml.png")));
        }

        [Fact]
        public void TimbrarRetencion_SinSello() {
            // The key's password is wrong, so the retention cannot be sealed: the output says so
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", Folio(), passCsd: "otra");
            // Only the retention layout passes passCsd, so "otra" reaches the key here. The test
            // checks only the "false," prefix.
            Assert.StartsWith("false,", Valor(ini, "Error"));
        }

        [Fact]
        public void TimbrarRetencion_ReceptorExtranjero() {
            // The QR takes the foreign receptor's NumRegIdTrib
            string folio = Folio();
            // Only the opening of the national receptor tag is swapped for a foreign one; the rest
            // of the element stays as in the sample.
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", folio,
                de: "<retenciones:Nacional RFCRecep=\"XAXX010101000\"", a: "<retenciones:Extranjero NumRegIdTrib=\"123456789\"");
            Assert.Equal("0", Valor(ini, "Error"));
            Assert.True(File.Exists(Path.Combine(App, Empresa, "SALIDA", folio + ".xml.png")));
            // That receptor has no RFC: an empty RFC is none the service has stamped for
            string archivo = Lista("rfcvacio.txt", "\r\n");
            // The code must be followed by a comma, so a longer code that merely starts with the
            // same digits does not match.
            Assert.Contains("Error=" + (int)UtilityClass.ERRORES.RFC_NO_VALIDO + ",", Resultado("rfcvacio.txt.ini", "ValidarRFC", Usuario, Password, archivo));
        }

        [Fact]
        public void TimbrarTelveRex_DosCfdi33DeLaMismaEmpresa() {
            // The reference takes the capitalised Serie and Folio of a 3.3
            string[] primero = Timbrar("OperacionCompletaTimbrarSellar", "cfdi33.xml", Folio());
            // Both runs use the same sample with different folios. The second must still succeed
            // and receive a different UUID.
            string[] segundo = Timbrar("OperacionCompletaTimbrarSellar", "cfdi33.xml", Folio());
            Assert.Equal("0", Valor(segundo, "Error"));
            Assert.NotEqual(Valor(primero, "UUID"), Valor(segundo, "UUID"));
        }

        [Fact]
        public void TimbrarTelveRex_SinFolioNoHayReferencia() {
            string folio = Folio();
            // After the rewrite the attribute reads exactly ` Folio="{folio}"`, so replacing it
            // with "" removes Folio from the 3.3.
            string[] ini = Timbrar("OperacionCompletaTimbrarSellar", "cfdi33.xml", folio, de: " Folio=\"" + folio + "\"", a: "");
            Assert.StartsWith((int)UtilityClass.ERRORES.MSG_NO_ATRI_REF + ",", Valor(ini, "Error"));
        }

        [Fact]
        public void TimbrarTelveRex_BanderaDeCancelacion() {
            // The cancellation flag is sent with pruebas "1"; the test checks only that the code
            // appears somewhere in Error.
            string[] ini = Timbrar("OperacionCompletaTimbrarSellar", "cfdi33.xml", Folio(), cancelacion: "true", pruebas: "1");
            Assert.Contains(((int)UtilityClass.ERRORES.MSG_CANCELAR_INVALIDO).ToString(), Valor(ini, "Error"));
        }

        [Theory]
        [InlineData("1", "|3.3")]
        [InlineData("0", "")]
        public void CancelarAlmelia_CancelaElUuidTimbrado(string almelia2015, string version) {
            // The 2015 client reads "UUID|version" lines; the older one sends the lines as they are.
            string uuid = Valor(Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio()), "UUID");
            // The 2015 client gets "UUID|3.3" and the older one gets the bare UUID. The flag is
            // part of the file name, so the two theory cases never share a file.
            string lista = Lista("cancelar" + almelia2015 + ".txt", uuid + version);
            // The last argument picks the client, matching almelia2015 in the list format.
            string ini = Resultado("cancelar" + almelia2015 + ".txt.ini", "CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", almelia2015);
            // The result must contain a line for this UUID carrying 201.
            Assert.Contains(uuid + "|201|", ini);
        }

        [Fact]
        public void CancelarAlmelia_UuidDesconocido() {
            // A fresh uppercase GUID was never stamped, so the expected line carries 205 instead
            // of 201.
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
            // Retention cancellations are expected to carry 1201 after the UUID.
            Assert.Contains(uuid + "|1201|", ini);
        }

        [Theory]
        [InlineData("1")]
        [InlineData("0")]
        public void ConsultaCreditos_DaLosCreditosRestantes(string almelia2015) {
            // Each flag writes to its own file, creditos0.txt or creditos1.txt, which is also the
            // file read back.
            string ini = Resultado("creditos" + almelia2015 + ".txt", "ConsultaCreditos", Usuario, Password, Empresa + "\\creditos" + almelia2015 + ".txt", "0", "", "", "", almelia2015);
            // The count must be positive with no leading zero, followed directly by CRLF and
            // Error=0.
            Assert.Matches("creditosRestantes=[1-9][0-9]*\r\nError=0", ini);
        }

        [Fact]
        public void ConsultaPorReferencia_DaElTimbreDeLaReferencia() {
            // All 22 arguments start as "0" and only the positions this query uses are set.
            // Reference and output go at 4 and 5, and args[21] is "1".
            string[] args = Enumerable.Repeat("0", 22).ToArray();
            args[0] = "ConsultaPorReferencia"; args[1] = Usuario; args[2] = Password; args[3] = Rfc; args[4] = Timbrado.Value[1];
            args[5] = Empresa + "\\referencia.txt"; args[21] = "1";
            string ini = Resultado("referencia.txt", args);
            // Each value must equal what was saved at stamping and be followed by CRLF, so a
            // longer value would not match.
            Assert.Contains("UUID=" + Timbrado.Value[0] + "\r\n", ini);
            // The version is 1.1 because the shared stamp is of a CFDI 3.3.
            Assert.Contains("versionCertificacion=1.1\r\n", ini);
            Assert.Contains("fechaTimbrado=" + Timbrado.Value[2] + "\r\n", ini);
            Assert.Contains("sello=" + Timbrado.Value[3] + "\r\n", ini);
        }

        [Fact]
        public void ConsultaPorReferencia_GuardaElXmlYSuQrConExtensionEnMayusculas() {
            // args[6] = "1": the XML goes to the given name and its QR to the same name with .png, whatever the case of .xml
            string[] args = Enumerable.Repeat("0", 22).ToArray();
            // The output name ends in an uppercase .XML to test how the QR name is derived.
            string salida = Empresa + "\\SALIDA\\ref" + Folio() + ".XML";
            args[0] = "ConsultaPorReferencia"; args[1] = Usuario; args[2] = Password; args[3] = Rfc; args[4] = Timbrado.Value[1];
            args[5] = salida; args[6] = "1"; args[21] = "1";
            Correr(args);
            Assert.Contains("UUID=\"" + Timbrado.Value[0] + "\"", Leer(salida));
            // Path.ChangeExtension replaces ".XML", so ref7.XML gives ref7.png. Timbrar instead
            // appends ".png" to the full name.
            Assert.True(File.Exists(Ruta(Path.ChangeExtension(salida, ".png"))));
        }

        [Fact]
        public void ConsultaPorReferencia_ServicioAnteriorGuardaElXmlConUnSello() {
            // The reference comes from a stamp made with the older operation,
            // OperacionCompletaTimbrarSellar.
            string referencia = Valor(Timbrar("OperacionCompletaTimbrarSellar", "cfdi33.xml", Folio()), "referencia");
            string salida = Empresa + "\\SALIDA\\ref" + Folio() + ".xml";
            // args[6] = "1": save the XML and QR, then seal it (args[8] = "0": seal only)
            Correr("ConsultaPorReferencia", Usuario, Password, Rfc, referencia, salida, "1", "0", "0", Cer, Key, PassCsd, Empresa,
                "0", "0", "0", "0", "", "", "", "true", "0");
            string xml = Leer(salida);
            string[] ini = Ini(salida + ".ini");
            // The last line of the .ini must be Error=0.
            Assert.Equal("Error=0", ini.Last());
            Assert.Contains(" Sello=\"" + Valor(ini, "sello") + "\"", xml);
            Assert.Contains(" Certificado=\"" + Valor(ini, "certificado") + "\"", xml);
            // The seal must verify against the chain from the .ini using SHA256.
            Assert.True(SelladoTests.Verifica(Valor(ini, "cadena"), Valor(ini, "sello"), "SHA256"));
        }

        [Fact]
        public void ObtenerAcuse_GuardaElAcuseDelUuid() {
            Correr("ObtenerAcuse", Usuario, Password, Rfc, Timbrado.Value[0], Empresa + "\\acuse.xml", "1", "0", "", "", "", "1");
            // Both the output name passed as an argument and the path read back are under Empresa,
            // resolved against App when reading.
            Assert.Contains("UUID=\"" + Timbrado.Value[0] + "\"", File.ReadAllText(Path.Combine(App, Empresa, "acuse.xml")));
        }

        [Fact]
        public void ValidarRFC_LocalizaElRfcDeLosComprobantesTimbrados() {
            // Reading Timbrado forces the shared stamp to exist before the RFC query runs.
            Assert.NotNull(Timbrado.Value[0]);
            string archivo = Lista("rfc.txt", "XAXX010101000");
            // The pattern accepts both LF and CRLF between the two lines.
            Assert.Matches("Estado=VALIDO\\r?\\nRFC=XAXX010101000", Resultado("rfc.txt.ini", "ValidarRFC", Usuario, Password, archivo));
        }

        [Fact]
        public void Timbrar_PasswordIncorrecto() {
            // The fourth argument is the service password, here the wrong value "otra".
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio(), "otra");
            // Only the "802," prefix of Error is checked.
            Assert.StartsWith("802,", Valor(ini, "Error"));
        }

        [Theory]
        [InlineData("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", UtilityClass.ERRORES.ERROR_TIMBRADO)]
        [InlineData("OperacionCompletaTimbrarSellarRetencionAlmelia2015", "retenciones10.xml", UtilityClass.ERRORES.D2LGenericErrorEnMetodo_0x1)]
        public void Timbrar_ServicioInalcanzable(string operacion, string muestra, UtilityClass.ERRORES error) {
            // A copy of MinoTix.exe whose appSettings point the 3.3 and retention services at a closed port
            string programa = Copia("MinoTixSinAlmelia.exe", "<add key=\"urlWSCFDI33\" value=\"https://localhost:1/WSCFDI33.svc\" />"
                + "<add key=\"urlWSRetencion\" value=\"https://localhost:1/WSRetencion.svc\" />");
            // Only the program differs from a normal run.
            string[] ini = Timbrar(operacion, muestra, Folio(), programa: programa);
            // Error must be the bare code for each operation, with nothing after it.
            Assert.Equal(((int)error).ToString(), Valor(ini, "Error"));
        }

        [Fact]
        public void Timbrar_ReferenciaRepetidaRecuperaElTimbreGuardado() {
            // The service refuses the used reference (801); for the same document the client takes the stamp kept under it.
            string folio = Folio();
            // Both runs use the same folio; the second run overwrites the input file written by
            // the first.
            string primero = Valor(Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi32.xml", folio), "UUID");
            string[] ini = Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi32.xml", folio);
            Assert.Equal("0", Valor(ini, "Error"));
            // The second run must return the first stamp's UUID without an error.
            Assert.Equal(primero, Valor(ini, "UUID"));
        }
    }
}
