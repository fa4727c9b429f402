/*
 * Tests sealing of CFDI 3.2 and 3.3 and of retenciones 1.0, and their schema validation, mostly by
 * calling OperacionesCfdsClass, OperacionesDeripClass and ValidarXmlClass directly and once
 * through MinoTix.exe. Each test makes a company folder with Empresa, copies a sample from
 * App\datos into it (optionally with one piece of text replaced to break it), runs the operation,
 * and checks the original string, the error code or the signature. Verifica checks a seal against
 * the test certificate's public key, so a pass proves both the key and the hash algorithm used.
 * Dispose deletes the folder that the test's Empresa call recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ConsoleUtilityLibrary;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // Sealing reads the XSLT/XSD files and the company folder from the program's folder. MinoTix.exe and
    // its Datos files are copied next to these tests, so that folder is the tests' own.
    public class SelladoTests : IDisposable {
        // The folder as the program joins it: Application.StartupPath + "\\".
        static readonly string Inicio = App + "\\";

        /// <summary>
        /// Set by Empresa; each test calls it once, so Dispose removes exactly that test's folder.
        /// </summary>
        string empresa;

        public void Dispose() {
            // Runs after every test, because xUnit builds and disposes one instance per test.
            Directory.Delete(Path.Combine(App, empresa), true);
        }

        // The test's company folder with the test CSD; with the .p12 when the openssl batch has already run.
        string Empresa(bool conP12) {
            // With conP12 false the folder has no .p12, so sealing has to go through the openssl
            // batch.
            return empresa = NuevaEmpresa("sel_", conP12);
        }

        static string Muestra(string muestra, string empresa, string de = "", string a = "") {
            // A random name lets several samples share one company folder.
            string xml = Path.Combine(App, empresa, Guid.NewGuid().ToString("N") + ".xml");
            string texto = File.ReadAllText(Path.Combine(App, "datos", muestra));
            // An empty de copies the sample unchanged; otherwise every occurrence of de becomes a.
            File.WriteAllText(xml, de == "" ? texto : texto.Replace(de, a));
            return xml;
        }

        static StringBuilder Texto(string xml) {
            // Read as UTF-8 so accented text in the samples reaches the classes intact.
            return new StringBuilder(File.ReadAllText(xml, Encoding.UTF8));
        }

        internal static bool Verifica(string cadena, string sello, string hash) {
            // The public key comes from App\csd\{Cer}.cer.
            RSA rsa = (RSA)new X509Certificate2(Path.Combine(App, "csd", Cer + ".cer")).PublicKey.Key;
            // Checks a PKCS#1 v1.5 signature over the UTF-8 bytes of the original string; hash
            // must name the algorithm sealing used, either SHA256 or SHA1.
            return rsa.VerifyData(Encoding.UTF8.GetBytes(cadena), Convert.FromBase64String(sello),
                new HashAlgorithmName(hash), RSASignaturePadding.Pkcs1);
        }

        [Fact]
        public void OperacionCompletaTimbrarSellar_SinTimbrarSellaElCfdi33() {
            string empresa = Empresa(true);
            // Output paths are relative to the program folder.
            string salida = empresa + "\\A101.xml";
            // args[8] = false: seal only. Argument meanings are listed in the README.
            string[] args = { "OperacionCompletaTimbrarSellar", "_", "_", Muestra("cfdi33.xml", empresa), salida,
                empresa + "\\A101.png", empresa + "\\A101_comprobante.xml", "AAA010101AAA", "false", Cer, Key, PassCsd,
                empresa, "false", "false", "0", "0", "_", "_", "_", "false" };
            Correr(args);

            // The reply starts with [CFD] and carries noCertificado, cadena and sello lines.
            string[] ini = Ini(salida + ".ini");
            Assert.Equal("[CFD]", ini[0]);
            Assert.Equal("Error=0", ini.Last());
            Assert.Contains("noCertificado=" + Cer, ini);
            // Substring(7) drops "cadena=" and Substring(6) below drops "sello=".
            string cadena = ini.First(l => l.StartsWith("cadena=")).Substring(7);
            string sello = ini.First(l => l.StartsWith("sello=")).Substring(6);
            // The CFDI 3.3 original string: fields joined by |, wrapped in ||, with the
            // description's ampersand shown as a plain &.
            Assert.Equal("||3.3|A|101|2026-12-15T10:00:00|01|30001000000500000001|100.00|MXN|118.00|I|PUE|64000|" +
                "AAA010101AAA|EMPRESA DE PRUEBA|601|XAXX010101000|PUBLICO EN GENERAL|G03|" +
                "84111506|1|E48|Servicio|Servicio de facturacion & soporte|100.00|100.00|100.00|002|Tasa|0.160000|16.00|" +
                "002|Tasa|0.160000|16.00|16.00|1.0|0.00|2.00|ISH|2.00|2.00||", cadena);
            // CFDI 3.3 is sealed with SHA-256.
            Assert.True(Verifica(cadena, sello, "SHA256"));
            // The written document carries the same seal in its Sello attribute.
            Assert.Contains("Sello=\"" + sello + "\"", Leer(salida));
        }

        [Fact]
        public void HacerCFDs_Cfdi32SellaConSha1() {
            string empresa = Empresa(true);
            string xml = Muestra("cfdi32.xml", empresa);
            // Inicio is passed with its trailing backslash, as the program joins it.
            OperacionesCfdsClass cfds = new OperacionesCfdsClass(xml, Cer, Key, PassCsd, empresa, Inicio);
            Assert.True(cfds.HacerCFDs(Texto(xml), xml, false));
            // ResultadosCfd[2] holds the original string and [4] the seal.
            Assert.Equal("||3.2|2026-12-15T10:00:00|ingreso|Pago en una sola exhibición|200.00|MXN|232.00|01|Monterrey, Nuevo León|" +
                "AAA010101AAA|EMPRESA DE PRUEBA|Av. Juárez|100|Centro|Monterrey|Nuevo León|México|64000|" +
                "Régimen General de Ley Personas Morales|XAXX010101000|PÚBLICO EN GENERAL|México|" +
                "2|pieza|Artículo de prueba|100.00|200.00|IVA|16.00|32.00|32.00||", cfds.ResultadosCfd[2]);
            // CFDI 3.2 is sealed with SHA-1.
            Assert.True(Verifica(cfds.ResultadosCfd[2], cfds.ResultadosCfd[4], "SHA1"));
            // Sealing also writes the certificate number into the source file.
            Assert.Contains("noCertificado=\"" + Cer + "\"", File.ReadAllText(xml));
        }

        [Fact]
        public void HacerCFDs_TimbreDaSoloSuCadena() {
            string empresa = Empresa(false);
            string xml = Path.Combine(App, empresa, "timbre.xml");
            File.WriteAllText(xml, "<tfd:TimbreFiscalDigital xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.sat.gob.mx/TimbreFiscalDigital " +
                "http://www.sat.gob.mx/sitio_internet/cfd/timbrefiscaldigital/TimbreFiscalDigitalv11.xsd\" Version=\"1.1\" " +
                "UUID=\"FAD21AC2-73D5-432F-9C52-D6DC76D80EB1\" FechaTimbrado=\"2026-12-15T10:01:00\" RfcProvCertif=\"AAA010101AAA\" " +
                "SelloCFD=\"c2VsbG8=\" NoCertificadoSAT=\"30001000000500000002\" SelloSAT=\"c2F0\"/>");
            OperacionesCfdsClass cfds = new OperacionesCfdsClass(xml, Cer, Key, PassCsd, empresa, Inicio);
            Assert.True(cfds.HacerCFDs(Texto(xml), xml, false));
            // A TimbreFiscalDigital alone yields only its own original string.
            Assert.Equal("||1.1|FAD21AC2-73D5-432F-9C52-D6DC76D80EB1|2026-12-15T10:01:00|AAA010101AAA|c2VsbG8=|30001000000500000002||",
                cfds.ResultadosCfd[2]);
            // No seal is produced for a stamp, yet HacerCFDs still returns true.
            Assert.Null(cfds.ResultadosCfd[4]);
        }

        [Fact]
        public void HacerCFDs_VersionSinXsltDaErrorDeConfiguracion() {
            string empresa = Empresa(true);
            // Pointing the schema reference at cfdv40.xsd asks for a version with no XSLT in the
            // program folder.
            string xml = Muestra("cfdi33.xml", empresa, "cfdv33.xsd", "cfdv40.xsd");
            OperacionesCfdsClass cfds = new OperacionesCfdsClass(xml, Cer, Key, PassCsd, empresa, Inicio);
            Assert.False(cfds.HacerCFDs(Texto(xml), xml, false));
            Assert.Equal((int)UtilityClass.ERRORES.ERRCNFPGLB, cfds.Error);
        }

        [Fact]
        public void HacerCFDs_SinP12EscribeElBatDeOpenssl() {
            string empresa = Empresa(false);
            string xml = Muestra("cfdi33.xml", empresa);
            OperacionesCfdsClass cfds = new OperacionesCfdsClass(xml, Cer, Key, PassCsd, empresa, Inicio);
            // The batch cannot make the .p12 here, so nothing is sealed.
            Assert.False(cfds.HacerCFDs(Texto(xml), xml, false));
            // Without a .p12 the result is WRNSELDOC rather than a configuration error.
            Assert.Equal((int)UtilityClass.ERRORES.WRNSELDOC, cfds.Error);

            // The batch is written to App\{Cer}.bat.
            string[] bat = File.ReadAllLines(Path.Combine(App, Cer + ".bat"));
            // Every path is quoted, and openssl is run from the program folder.
            string ssl = "\"" + Inicio + "openssl\" ", emp = Inicio + empresa + "\\";
            Assert.Equal(9, bat.Length);
            // The key password is not written into the batch: ExecBat gives it to openssl in CLAVE_KEY
            Assert.Equal(ssl + "pkcs8 -inform DER -in \"" + emp + Key + ".key\" -passin env:CLAVE_KEY -out \"" + emp + Key + ".key.pem\"", bat[0]);
            Assert.Equal(ssl + "x509 -inform DER -in \"" + emp + Cer + ".cer\" -out \"" + emp + Cer + ".cer.pem\"", bat[2]);
            Assert.Equal(ssl + "pkcs12 -export -inkey \"" + emp + Key + ".key.pem\" -in \"" + emp + Cer + ".cer.pem\" -out \"" +
                emp + Cer + ".p12\" -passout env:CLAVE_KEY", bat[4]);
            // The password appears in no line of the batch.
            Assert.DoesNotContain(PassCsd, string.Concat(bat));
            // Its last step removes the key copies that openssl wrote without encryption
            Assert.Equal("del \"" + emp + Key + ".key.pem\" \"" + emp + Key + ".pem\" \"" + emp + Cer + ".p12.pem\"", bat[8]);
        }

        [Fact]
        public void ValidarXml_RechazaElComplementoQueRompeSuEsquema() {
            string empresa = Empresa(false);
            string bueno = Muestra("cfdi33.xml", empresa);
            // A non-numeric TotaldeTraslados breaks the complement's schema while the rest of the
            // document stays valid.
            string malo = Muestra("cfdi33.xml", empresa, "TotaldeTraslados=\"2.00\"", "TotaldeTraslados=\"dos\"");
            string salida = Path.Combine(App, empresa, "validacion");
            Assert.True(new ValidarXmlClass(salida, App).HacerValidacionXml(Texto(bueno), bueno));
            Assert.False(new ValidarXmlClass(salida, App).HacerValidacionXml(Texto(malo), malo));
            // The report names the attribute that failed.
            Assert.Contains("TotaldeTraslados", File.ReadAllText(salida + ".ini"));
        }

        [Fact]
        public void ValidarXml_RechazaElCfdi32QueRompeSuEsquema() {
            string empresa = Empresa(false);
            // A non-numeric total breaks the CFDI 3.2 schema.
            string malo = Muestra("cfdi32.xml", empresa, "total=\"232.00\"", "total=\"doscientos\"");
            string salida = Path.Combine(App, empresa, "validacion");
            Assert.False(new ValidarXmlClass(salida, App).HacerValidacionXml(Texto(malo), malo));
            // The rejected value appears in the report.
            Assert.Contains("doscientos", File.ReadAllText(salida + ".ini"));
        }

        [Fact]
        public void HacerDerip_SinP12ElBatBorraLaLlaveSinCifrar() {
            string empresa = Empresa(false);
            string xml = Muestra("retenciones10.xml", empresa);
            // Retenciones without a .p12 also fail and write the same kind of batch.
            Assert.False(new OperacionesDeripClass(App, xml, Cer, Key, PassCsd, empresa).HacerDerip(Texto(xml), xml, false));
            string emp = Inicio + empresa + "\\";
            Assert.Equal("del \"" + emp + Key + ".key.pem\" \"" + emp + Key + ".pem\" \"" + emp + Cer + ".p12.pem\"",
                File.ReadAllLines(Path.Combine(App, Cer + ".bat")).Last());
        }

        [Fact]
        public void HacerDerip_SinCadenaOriginalNoSella() {
            // A '&' written as is in a name: the original string cannot be built, so nothing is sealed
            string empresa = Empresa(true);
            string xml = Muestra("retenciones10.xml", empresa, "PÚBLICO EN GENERAL", "PÚBLICO & GENERAL");
            OperacionesDeripClass derip = new OperacionesDeripClass(App, xml, Cer, Key, PassCsd, empresa);
            Assert.False(derip.HacerDerip(Texto(xml), xml, false));
            // The failure is reported as cERROR_CADENA_ORIGINAL, not as a sealing error.
            Assert.Equal((int)UtilityClass.ERRORES.cERROR_CADENA_ORIGINAL, derip.Error);
        }

        [Fact]
        public void HacerDerip_EnUnaCarpetaConSuNombre() {
            string empresa = Empresa(true);
            // The sample sits in a subfolder with the same name as the file, R7\R7.xml.
            string xml = Path.Combine(App, empresa, "R7", "R7.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(xml));
            File.Copy(Path.Combine(App, "datos", "retenciones10.xml"), xml);
            Assert.True(new OperacionesDeripClass(App, xml, Cer, Key, PassCsd, empresa).HacerDerip(Texto(xml), xml, false));
        }

        [Fact]
        public void HacerDerip_Retenciones10SellaConSha1() {
            string empresa = Empresa(true);
            string xml = Muestra("retenciones10.xml", empresa);
            OperacionesDeripClass derip = new OperacionesDeripClass(App, xml, Cer, Key, PassCsd, empresa);
            // The sample passes its schema before it is sealed.
            Assert.True(derip.ValidarSchema(xml, Texto(xml), false));
            Assert.True(derip.HacerDerip(Texto(xml), xml, false));
            // ResultadosDerip[2] holds the retenciones original string and [4] its seal.
            Assert.Equal("||1.0|R-7|30001000000500000001|2026-12-15T10:00:00-06:00|16|Intereses|AAA010101AAA|EMPRESA DE PRUEBA|" +
                "Nacional|XAXX010101000|PÚBLICO EN GENERAL|1|12|2026|1000.00|1000.00|0.00|100.00|1000.00|01|100.00|Pago definitivo||",
                derip.ResultadosDerip[2]);
            // Retenciones 1.0 is sealed with SHA-1.
            Assert.True(Verifica(derip.ResultadosDerip[2], derip.ResultadosDerip[4], "SHA1"));
        }
    }
}
