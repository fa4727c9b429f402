using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // ConsultaCfdiSat asks the local stand-in of the SAT status service (stubs/ServidorTimbrado) about the
    // documents its Almelia stand-in stamped. The .ini and the query's log go to {name} in the working
    // directory; the QR text's error goes to {StartupPath}\{name}.log (both the program's folder here).
    public class ConsultaCfdiSatTests {
        static string Consultar(string total, string uuid) {
            string nombre = "sat_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Correr("ConsultaCfdiSat", Rfc, "XAXX010101000", total, uuid, nombre, "0", "0", "", "", "");
            return nombre;
        }

        [Fact]
        public void ConsultaCfdiSat_VigenteYCanceladoTrasCancelar() {
            string uuid = Valor(AlmeliaTests.Timbrar("OperacionCompletaTimbrarSellarAlmelia2015", "cfdi33.xml", Folio()), "UUID");
            Assert.Contains("Estado=VIGENTE\r\nError=0", Leer(Consultar("118.00", uuid) + ".ini"));
            string lista = Lista("sat.txt", uuid + "|3.3");
            Correr("CancelarAlmelia", Usuario, Password, lista, Rfc, Cer, Key, PassCsd, Empresa, "0", "0", "", "", "", "1");
            Assert.Contains("Estado=CANCELADO\r\nError=0", Leer(Consultar("118.00", uuid) + ".ini"));
        }

        [Fact]
        public void ConsultaCfdiSat_UuidDesconocido() {
            string nombre = Consultar("118.00", Guid.NewGuid().ToString().ToUpper());
            Assert.Contains("Error=-97", Leer(nombre + ".ini"));
            Assert.Contains("NO ENCONTRADO", Leer(nombre + ".log"));
        }

        [Fact]
        public async Task ConsultaCfdiSat_ConsultaPorElProxy() {
            // A copy of MinoTix.exe whose SAT address is a name that only the proxy (args 7-10) can reach
            string programa = Copia("MinoTixSatProxy.exe", "<add key=\"urlConsultaCfdiSat\" value=\"https://sat.prueba.example:8443/ConsultaCFDIService.svc\" />");
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            Task<string> peticion = Task.Run(() => { using (TcpClient c = proxy.AcceptTcpClient()) return new StreamReader(c.GetStream()).ReadLine(); });
            Correr(programa, 120, () => false, "ConsultaCfdiSat", Rfc, "XAXX010101000", "118.00", Guid.NewGuid().ToString().ToUpper(),
                "sat_proxy", "0", "1", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port, "_", "_");
            proxy.Stop();
            Assert.Equal("CONNECT sat.prueba.example:8443 HTTP/1.1", await peticion);
        }

        [Fact]
        public void ConsultaCfdiSat_TotalSinPuntoNoConsulta() {
            string nombre = Consultar("118", Guid.NewGuid().ToString().ToUpper());
            Assert.False(File.Exists(Ruta(nombre + ".ini")));
            Assert.Contains("Error -145: ErrorAlGenerarCb", Leer(nombre + ".log"));
        }
    }
}
