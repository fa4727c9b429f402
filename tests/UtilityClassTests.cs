/*
 * Exercises UtilityClass from ConsoleUtilityLibrary through xUnit facts, each working in its own
 * fresh temporary folder so that runs never share files. The GuardarSalida overloads are driven
 * with result arrays and checked by reading back the ".ini" file written beside the given path.
 * Its first line names the section, and its Error line reflects the codes in the first array
 * slots. Other facts cover hex and Base64 round trips, line reading, zipping, folder creation and
 * logging to a ".log" file, including a path whose folder does not exist.
 */
using System;
using System.IO;
using System.Text;
using ConsoleUtilityLibrary;
using Xunit;

namespace MinoTix.Tests {
    public class UtilityClassTests {
        /// <summary>
        /// Creates a unique folder under the system temp path from a GUID in "N" form (32 hex
        /// digits, no hyphens) and returns a base path "salida" inside it without creating any
        /// file; tests append ".ini", ".log" or ".txt" to it.
        /// </summary>
        static string NuevaRuta() {
            string dir = Path.Combine(Path.GetTempPath(), "mtx_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "salida");
        }

        [Fact]
        public void GuardarSalida_CfdiEscribeTimbreOError() {
            string ruta = NuevaRuta();
            // Thirteen slots hold placeholders "r0" to "r12"; the first three and the last are
            // blanked so the first call is expected to report Error=0.
            string[] resultado = new string[13];
            for (int i = 0; i < 13; i++) resultado[i] = "r" + i;
            resultado[0] = resultado[1] = resultado[2] = "";
            resultado[12] = "";
            string[] local = { "", "", "cadena", "", "sello", "cert" };
            new UtilityClass(ruta).GuardarSalida(resultado, true, local, new StringBuilder("REF1"));
            string ini = File.ReadAllText(ruta + ".ini");
            Assert.StartsWith("[CFDI]", ini);
            // The UUID line is expected to come from slot 6 of the result array.
            Assert.Contains("UUID=r6", ini);
            Assert.Contains("sello=sello", ini);
            Assert.Contains("referencia=REF1", ini);
            Assert.Contains("Error=0", ini);

            // A non-empty code in slot 0 is expected to produce "Error=code,message--detail" from
            // slots 0, 1 and 2, with no UUID line written.
            resultado[0] = "801"; resultado[1] = "repetido"; resultado[2] = "detalle";
            new UtilityClass(ruta).GuardarSalida(resultado, true, local, new StringBuilder("REF1"));
            ini = File.ReadAllText(ruta + ".ini");
            Assert.Contains("Error=801,repetido--detalle", ini);
            Assert.DoesNotContain("UUID=", ini);

            // Slots 0 and 1 are empty again but slot 2 still holds "detalle", which is expected to
            // be reported as -3.
            resultado[0] = ""; resultado[1] = "";
            new UtilityClass(ruta).GuardarSalida(resultado, true, local, new StringBuilder("REF1"));
            Assert.Contains("Error=-3", File.ReadAllText(ruta + ".ini"));
        }

        [Fact]
        public void GuardarSalida_CfdYDerip() {
            string ruta = NuevaRuta();
            string[] cfd = { "", "", "||cadena||", "MIIC", "sello", "00001000000000000001" };
            // In this six-slot form the noCertificado line is expected to come from slot 5, and
            // empty slots 0 and 1 give Error=0.
            new UtilityClass(ruta).GuardarSalida(cfd, false, null, null);
            string ini = File.ReadAllText(ruta + ".ini");
            Assert.StartsWith("[CFD]", ini);
            Assert.Contains("noCertificado=00001000000000000001", ini);
            Assert.Contains("Error=0", ini);

            // With a non-empty slot 0 in this overload, the Error value is expected to be taken
            // from slot 1, here -9.
            new UtilityClass(ruta).GuardarSalida(new[] { "x", "-9", "" }, false, null, null);
            Assert.Contains("Error=-9", File.ReadAllText(ruta + ".ini"));

            // The three-argument overload writes a [DERIP] section; an empty code with text in
            // slot 2 is expected to yield -3.
            new UtilityClass(ruta).GuardarSalida(new[] { "", "", "err" }, new string[6], new StringBuilder());
            ini = File.ReadAllText(ruta + ".ini");
            Assert.StartsWith("[DERIP]", ini);
            Assert.Contains("Error=-3", ini);
        }

        [Fact]
        public void GuardarSalida_SeccionConNombre() {
            string ruta = NuevaRuta();
            // The named overload is expected to upper-case the section name and copy the
            // StringBuilder content into the file.
            new UtilityClass(ruta).GuardarSalida(new[] { "", "", "" }, new StringBuilder("Estado=Vigente\r\n"), "consulta", true);
            string ini = File.ReadAllText(ruta + ".ini");
            Assert.StartsWith("[CONSULTA]", ini);
            Assert.Contains("Estado=Vigente", ini);
            Assert.Contains("Error=0", ini);

            // "FALSE" in slot 0 makes slot 1 the error code, while a numeric slot 0 gives code,
            // message and detail joined as in the CFDI case.
            new UtilityClass(ruta).GuardarSalida(new[] { "FALSE", "-61", "" }, new StringBuilder("x"), "consulta", true);
            Assert.Contains("Error=-61", File.ReadAllText(ruta + ".ini"));
            new UtilityClass(ruta).GuardarSalida(new[] { "-5", "leyendo", "detalle" }, new StringBuilder("x"), "consulta", true);
            Assert.Contains("Error=-5,leyendo--detalle", File.ReadAllText(ruta + ".ini"));
        }

        [Fact]
        public void GuardarSalida_SeccionConNombreSinPrimerValor() {
            string ruta = NuevaRuta();
            // A null slot 0 is expected to be reported as -3 even though slot 1 holds a code.
            new UtilityClass(ruta).GuardarSalida(new[] { null, "-61", "detalle" }, new StringBuilder("x"), "consulta", true);
            Assert.Contains("Error=-3", File.ReadAllText(ruta + ".ini"));
        }

        [Fact]
        public void GuardarSalida_SeccionConNombreDosVecesEnLaMismaInstancia() {
            string ruta = NuevaRuta();
            UtilityClass util = new UtilityClass(ruta);
            // Two calls share one instance, and the file must reflect the second call, so nothing
            // from the first may carry over.
            util.GuardarSalida(new[] { "", "", "" }, new StringBuilder("Estado=Vigente\r\n"), "consulta", true);
            util.GuardarSalida(new[] { "FALSE", "-61", "" }, new StringBuilder("x"), "consulta", true);
            Assert.Contains("Error=-61", File.ReadAllText(ruta + ".ini"));
        }

        [Fact]
        public void CodificacionesIdaYVuelta() {
            UtilityClass util = new UtilityClass(NuevaRuta());
            // Hex encoding is expected to use two uppercase digits per character, and decoding the
            // result restores the input.
            StringBuilder hex = util.CodingDecodingTexHex(true, new StringBuilder("EMP01,14/12/2026"));
            Assert.Equal("454D5030312C31342F31322F32303236", hex.ToString());
            Assert.Equal("EMP01,14/12/2026", util.CodingDecodingTexHex(false, hex).ToString());

            // Base64 output is expected without '=' padding and with the non-ASCII letter
            // surviving the round trip; empty input decodes to empty.
            StringBuilder b64 = util.CodingDecodingTexBase64(true, new StringBuilder("clave ñ?"));
            Assert.DoesNotContain("=", b64.ToString());
            Assert.Equal("clave ñ?", util.CodingDecodingTexBase64(false, b64).ToString());
            Assert.Equal("", util.CodingDecodingTexBase64(false, new StringBuilder("")).ToString());
        }

        [Fact]
        public void ReadDataFileToList_QuitaRenglonesVacios() {
            string ruta = NuevaRuta() + ".txt";
            // Six lines, three of them empty. Filtering leaves three, keeping them returns all six
            // because the trailing newline adds no line, and a missing file returns null.
            File.WriteAllText(ruta, "a\n\n\nb\n\nc\n");
            UtilityClass util = new UtilityClass(ruta);
            Assert.Equal(new[] { "a", "b", "c" }, util.ReadDataFileToList(ruta, false));
            Assert.Equal(6, util.ReadDataFileToList(ruta, true).Count);
            Assert.Null(util.ReadDataFileToList(ruta + ".no", false));
        }

        [Fact]
        public void ZipFile_ComprimeElArchivoDadoConRutaCompleta() {
            // Given as the callers give it: the full path joined with '\', away from the working directory.
            string dir = Path.GetDirectoryName(NuevaRuta());
            File.WriteAllText(Path.Combine(dir, "f.xml"), "<f/>");
            // The zip is expected beside the source file, named after it with a ".zip" extension.
            Assert.True(new UtilityClass(NuevaRuta()).ZipFile(false, dir + "\\f.xml", "xml"));
            Assert.True(File.Exists(Path.Combine(dir, "f.zip")));
        }

        [Fact]
        public void ValidaPath_CreaCarpeta() {
            // The folder is nested two levels below a fresh folder, so ValidaPath must create
            // intermediate folders. Empty and null paths are rejected with false.
            string dir = Path.Combine(Path.GetDirectoryName(NuevaRuta()), "sub", "carpeta");
            UtilityClass util = new UtilityClass(dir);
            Assert.True(util.ValidaPath(dir));
            Assert.True(Directory.Exists(dir));
            Assert.False(util.ValidaPath(""));
            Assert.False(util.ValidaPath(null));
        }

        [Fact]
        public void GuardarLog_RutaInaccesibleNoRevienta() {
            // This folder is never created, so GuardarLog must swallow the write failure and leave
            // no log. A good path gets a line of prefix, ", " and message.
            string ruta = Path.Combine(Path.GetDirectoryName(NuevaRuta()), "no", "existe", "salida");
            new UtilityClass(ruta).GuardarLog("mensaje", "Prueba: ");
            Assert.False(File.Exists(ruta + ".log"));
            string ok = NuevaRuta();
            new UtilityClass(ok).GuardarLog("mensaje", "Prueba: ");
            Assert.Contains("Prueba: , mensaje", File.ReadAllText(ok + ".log"));
        }
    }
}
