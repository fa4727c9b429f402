using System;
using System.IO;
using Xunit;
using A = MinoTix.Tests.AlmeliaTests;

namespace MinoTix.Tests {
    // ConsultaCfdiSat asks the local stand-in of the SAT status service (stubs/ServidorTimbrado) about the
    // documents its Almelia stand-in stamped. The .ini and the query's log go to {name} in the working
    // directory; the QR text's error goes to {StartupPath}\{name}.log.
    public class ConsultaCfdiSatTests {
        static string Consultar(string total, string uuid) {
            string nombre = "sat_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Program.Main(new[] { "ConsultaCfdiSat", A.Rfc, "XAXX010101000", total, uuid, nombre, "0", "0", "", "", "" });
            return nombre;
        }

        [Fact]
        public void ConsultaCfdiSat_VigenteYCanceladoTrasCancelar() {
            string uuid = A.Valor(A.Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", A.Folio()), "UUID");
            Assert.Contains("Estado=VIGENTE\r\nError=0", File.ReadAllText(Consultar("118.00", uuid) + ".ini"));
            string lista = A.Lista("sat.txt", uuid + "|3.3");
            A.Correr("sat.txt.ini", "CancelarAlmelia", A.Usuario, A.Password, lista, A.Rfc, A.Cer, A.Key, A.PassCsd, A.Empresa, "0", "0", "", "", "", "1");
            Assert.Contains("Estado=CANCELADO\r\nError=0", File.ReadAllText(Consultar("118.00", uuid) + ".ini"));
        }

        [Fact]
        public void ConsultaCfdiSat_UuidDesconocido() {
            string nombre = Consultar("118.00", Guid.NewGuid().ToString().ToUpper());
            Assert.Contains("Error=-97", File.ReadAllText(nombre + ".ini"));
            Assert.Contains("NO ENCONTRADO", File.ReadAllText(nombre + ".log"));
        }

        [Fact]
        public void ConsultaCfdiSat_TotalSinPuntoNoConsulta() {
            string nombre = Consultar("118", Guid.NewGuid().ToString().ToUpper());
            Assert.False(File.Exists(nombre + ".ini"));
            string log = Path.Combine(A.App, nombre + ".log");
            Assert.Contains("Error -145: ErrorAlGenerarCb", File.ReadAllText(log));
            File.Delete(log);
        }
    }
}
