using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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

        /// <summary>Otra instancia de un stand-in de stubs/ con las variables dadas, solo para esta prueba (hay que terminarla).</summary>
        static Process Stub(string script, params string[] variables) {
            ProcessStartInfo psi = new ProcessStartInfo("python3", Path.Combine(App, "..", "..", "..", "..", "stubs", script)) {
                UseShellExecute = false, RedirectStandardOutput = true };
            for (int i = 0; i < variables.Length; i += 2) psi.EnvironmentVariables[variables[i]] = variables[i + 1];
            return Process.Start(psi);
        }

        /// <summary>
        /// Un servidor de correo propio cuyo buzón de cliente@ejemplo.com tiene solo los mensajes dados (en Latin-1):
        /// no quedan en los buzones que comparten las demás pruebas. Su POP3 va en un puerto libre por debajo de 32768
        /// (ReciveEmail lee el puerto con Int16.Parse).
        /// </summary>
        Process Correo(out string puerto, params string[] mensajes) {
            string buzones = Path.Combine(_dir, "buzones"), buzon = Path.Combine(buzones, "cliente@ejemplo.com");
            Directory.CreateDirectory(buzon);
            for (int i = 0; i < mensajes.Length; i++) File.WriteAllText(Path.Combine(buzon, i + ".eml"), mensajes[i], Encoding.GetEncoding(28591));
            for (Random r = new Random(); ; ) {
                TcpListener l = new TcpListener(IPAddress.Loopback, r.Next(20000, 32768));
                try { l.Start(); puerto = ((IPEndPoint)l.LocalEndpoint).Port.ToString(); break; }
                catch (SocketException) { }
                finally { l.Stop(); }
            }
            Process p = Stub("correo/correo.py", "CORREO_DIR", buzones, "CORREO_SMTP_PUERTO", "0", "CORREO_POP3_PUERTO", puerto);
            p.StandardOutput.ReadLine();
            return p;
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
        public void ReciveEmail_SinAsuntoSoloConCopiaOcultaYEnLatin1() {
            // Con filtro: uno sin asunto (se salta) y uno que llegó solo por Cco (sin Para), con su texto en ISO-8859-1.
            string puerto;
            using (Process correo = Correo(out puerto, "From: ventas@ejemplo.com\r\nTo: cliente@ejemplo.com\r\n\r\nSin asunto\r\n",
                "From: ventas@ejemplo.com\r\nSubject: Factura A-2\r\nContent-Type: text/plain; charset=iso-8859-1\r\n\r\nFacturación\r\n")) {
                try {
                    string recibe = Archivo("recibe.txt", "127.0.0.1", puerto, "cliente@ejemplo.com", "Cliente123", "0", "factura");
                    string salida = "correo_" + Guid.NewGuid().ToString("N"), carpeta = Path.Combine(App, salida);
                    Correr("ReciveEmail", recibe, salida);
                    string[] archivos = Directory.GetFiles(carpeta, "cliente@ejemplo.com *.txt");
                    string texto = archivos.Length == 1 ? File.ReadAllText(archivos[0]) : string.Empty;
                    Directory.Delete(carpeta, true);
                    Assert.Equal("0", Ultimo(recibe));
                    Assert.Equal("REMITENTE:ventas@ejemplo.com\r\nASUNTO:Factura A-2\r\nCUERPO:Facturación", texto.TrimEnd());
                }
                finally { correo.Kill(); }
            }
        }

        [Fact]
        public void ReciveEmail_ConServidorYCuentaDados() {
            // El constructor con puerto, servidor y cuenta: sin archivo de parámetros ni filtro.
            string puerto;
            using (Process correo = Correo(out puerto, "From: ventas@ejemplo.com\r\nTo: cliente@ejemplo.com\r\nSubject: Aviso\r\n\r\nHola\r\n")) {
                try {
                    string salida = "correo_" + Guid.NewGuid().ToString("N"), carpeta = Path.Combine(System.Windows.Forms.Application.StartupPath, salida);
                    bool recibido = new ReciveEmailClass(int.Parse(puerto), "127.0.0.1", "Cliente123", "cliente@ejemplo.com", salida).ReciveEmail("HEADER");
                    int archivos = Directory.Exists(carpeta) ? Directory.GetFiles(carpeta, "cliente@ejemplo.com *.txt").Length : 0;
                    if (Directory.Exists(carpeta)) Directory.Delete(carpeta, true);
                    Assert.True(recibido);
                    Assert.Equal(1, archivos);
                }
                finally { correo.Kill(); }
            }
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
        public void Ports_PuertoMayorQueCom9YNombreQueNoEsPuerto() {
            // De COM10 en adelante el puerto va en la forma de dispositivo \\.\COM10; "BASCULA" no nombra un puerto.
            string alto = Archivo("com10.txt", @"\\.\COM10", "9600", "8", "SIN", "1"), otro = Archivo("otro.txt", "BASCULA", "9600", "8", "SIN", "1");
            Correr("Ports", alto);
            Correr("Ports", otro);
            Assert.NotEqual(((int)UtilityClass.ERRORES.WRONG_PORT_FORMAT).ToString(), Ultimo(alto));
            Assert.Equal(((int)UtilityClass.ERRORES.WRONG_PORT_FORMAT).ToString(), Ultimo(otro));
        }

        [Fact]
        public void PortsIO_SensandoConLaRespuestaEnDosPartes() {
            // Una báscula propia cuya respuesta llega en dos partes ("   37" y ".25 kg" CR LF, 50 ms después).
            string tty = "/BASCULA/TTY" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            using (Process bascula = Stub("bascula/bascula.py", "BASCULA_PUERTO", tty, "BASCULA_PESO", "37.25", "BASCULA_PAUSA", "0.05")) {
                try {
                    bascula.StandardOutput.ReadLine();
                    string puerto = Archivo("bascula.txt", tty, "9600", "8", "SIN", "1", "NINGUNO", "50");
                    string peso = Path.Combine(_dir, "peso.ini"), esperado = "[SENSAR]\nPeso=37.25", texto = string.Empty;
                    // Si la primera respuesta no llega en los 200 ms que InitPort espera, termina sin pesar: otro intento.
                    for (int intento = 0; intento < 3 && texto != esperado; intento++)
                        Correr(10, () => (texto = Peso(peso)) == esperado, "PortsIO", puerto, peso, "1");
                    Assert.Equal(esperado, texto);
                }
                finally { bascula.Kill(); File.Delete(tty); }
            }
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
