using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ConsoleUtilityLibrary;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    /// <summary>Arranca los stand-ins de correo, hora y báscula (stubs/iniciar.sh; no repite los que ya corren).</summary>
    public class ServiciosFixture {
        public ServiciosFixture() {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "iniciar.sh"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            using (Process p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs", "iniciar.sh")) {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true })) {
                string salida = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, salida);
            }
        }
    }

    // Sin otras pruebas en paralelo: PortsIO no pesa si ve otro MinoTix corriendo.
    [CollectionDefinition("CorreoHoraPuerto", DisableParallelization = true)]
    public class CorreoHoraPuertoColeccion : ICollectionFixture<ServiciosFixture> { }

    [Collection("CorreoHoraPuerto")]
    public class CorreoHoraPuertoTests {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "chp_" + Guid.NewGuid().ToString("N"));

        public CorreoHoraPuertoTests() { Directory.CreateDirectory(_dir); }

        string Archivo(string nombre, params string[] renglones) {
            string ruta = Path.Combine(_dir, nombre);
            File.WriteAllLines(ruta, renglones);
            return ruta;
        }

        static string Ultimo(string ruta) { return File.ReadAllLines(ruta).Last(); }

        static string Peso(string ruta) {
            try { return File.Exists(ruta) ? File.ReadAllText(ruta).Replace("\r", "") : string.Empty; } catch (IOException) { return string.Empty; }
        }

        string Envio(string asunto, string adjunto) {
            return Archivo("envio.txt", "localhost:2525", "ventas@ejemplo.com", "cliente@ejemplo.com", asunto, "Estimado cliente:|Se adjunta la factura.",
                "", "", "ventas@ejemplo.com", adjunto, "ventas@ejemplo.com", "Ventas123", "0");
        }

        [Fact]
        public void SendEmailYReciveEmail_EntregaSoloElAsuntoFiltrado() {
            string folio = Guid.NewGuid().ToString("N").Substring(0, 8);
            string adjunto = Archivo("factura.xml", "<cfdi/>");
            Correr("SendEmail", Envio("Factura " + folio, adjunto));
            Assert.Equal("0", Ultimo(Path.Combine(_dir, "envio.txt")));
            Correr("SendEmail", Envio("Aviso " + folio, adjunto));

            // La carpeta de salida es relativa a la del ejecutable.
            string salida = "correo_" + folio;
            string recibe = Archivo("recibe.txt", "localhost", "1110", "cliente@ejemplo.com", "Cliente123", "0", "factura " + folio);
            Correr("ReciveEmail", recibe, salida);
            Assert.Equal("0", Ultimo(recibe));
            string carpeta = Path.Combine(App, salida);
            string texto = File.ReadAllText(Assert.Single(Directory.GetFiles(carpeta, "cliente@ejemplo.com *.txt")));
            Directory.Delete(carpeta, true);
            Assert.Equal("REMITENTE:ventas@ejemplo.com\r\nASUNTO:Factura " + folio + "\r\nCUERPO:Estimado cliente:\r\nSe adjunta la factura.", texto.TrimEnd());
        }

        [Fact]
        public void SendEmailYReciveEmail_RenglonFaltanteYClaveIncorrecta() {
            string envio = Archivo("envio.txt", File.ReadAllLines(Envio("Factura", "")).Take(11).ToArray());
            Correr("SendEmail", envio);
            Assert.Equal(((int)UtilityClass.ERRORES.error_numero_de_renglones).ToString(), Ultimo(envio));

            string recibe = Archivo("recibe.txt", "localhost", "1110", "cliente@ejemplo.com", "mala", "0", "_");
            string salida = "correo_" + Guid.NewGuid().ToString("N");
            Correr("ReciveEmail", recibe, salida);
            Directory.Delete(Path.Combine(App, salida), true);
            Assert.Equal(((int)UtilityClass.ERRORES.ERR_MAIL_LOGIN).ToString(), Ultimo(recibe));
        }

        [Fact]
        public void GetWorldTime_EscribeFechaYHoraDeLaZona() {
            TimeZoneInfo zona = TimeZoneInfo.FindSystemTimeZoneById("America/Mexico_City");
            DateTime antes = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zona);
            string salida = Path.Combine(_dir, "hora");
            Correr("GetWorldTime", "America/Mexico_City", salida);
            DateTime despues = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zona);
            string ini = File.ReadAllText(salida + ".ini");
            Assert.Contains("Fecha=" + despues.ToShortDateString(), ini);
            Assert.True(ini.Contains("Hora=" + antes.ToShortTimeString()) || ini.Contains("Hora=" + despues.ToShortTimeString()), ini);
            Assert.Contains("Error=0", ini);
        }

        [Fact]
        public void GetWorldTime_SinZonaEscribeLaHoraDeLaCiudadDeMexico() {
            // Sin zona toma el id de Windows "Central Standard Time (Mexico)", que setup.sh liga a America/Mexico_City.
            TimeZoneInfo zona = TimeZoneInfo.FindSystemTimeZoneById("America/Mexico_City");
            string antes = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zona).ToShortTimeString();
            string salida = Path.Combine(_dir, "hora");
            Correr("GetWorldTime", salida);
            DateTime despues = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zona);
            string[] ini = File.ReadAllLines(salida + ".ini");
            Assert.Equal(despues.ToShortDateString(), Valor(ini, "Fecha"));
            Assert.Contains(Valor(ini, "Hora"), new[] { antes, despues.ToShortTimeString() });
            Assert.Equal("0", Valor(ini, "Error"));
        }

        [Fact]
        public void PortsIO_SensandoEscribeElPesoDeLaBascula() {
            File.WriteAllText("/BASCULA/TTY0.peso", "37.25");
            string puerto = Archivo("bascula.txt", "/bascula/tty0", "9600", "8", "SIN", "1", "NINGUNO", "50");
            string peso = Path.Combine(_dir, "peso.ini");
            // Con "1" sigue pesando hasta que lo terminan, como lo deja el ERP: se termina al leer el peso.
            // Si la respuesta no llega en los 200 ms que InitPort espera (máquina ocupada), termina sin pesar.
            // Dos respuestas leídas juntas dan otro peso: se espera a una lectura de una sola.
            string esperado = "[SENSAR]\nPeso=37.25", texto = string.Empty;
            for (int intento = 0; intento < 3 && texto != esperado; intento++)
                Correr(10, () => (texto = Peso(peso)) == esperado, "PortsIO", puerto, peso, "1");
            Assert.Equal(esperado, texto);
        }
    }
}
