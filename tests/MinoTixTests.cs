/*
 * Runs MinoTix.exe jobs end to end and checks the files they leave, with Correr from MinoTixExe
 * starting the program with the given arguments. The jobs covered are a certificate report,
 * zipping and unzipping, pulling the payroll complement out of a CFDI, the licence message and an
 * unknown operation. Each test works in a unique folder, and most jobs answer in an .ini file
 * whose last line is Error=0 on success. Licencing instead calls Program.Main in-process on its
 * own STA thread, because it shows a message box and writes the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static MinoTix.Tests.MinoTixExe;

namespace MinoTix.Tests {
    // Each job runs as MinoTix.exe, as the calling ERP starts it: args[0] names the operation.
    [Collection("WinForms")]
    public class MinoTixTests {
        /// <summary>
        /// A GUID-based name keeps repeated or parallel runs from sharing files.
        /// </summary>
        static string Carpeta() {
            string dir = Path.Combine(Path.GetTempPath(), "mtx_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void Cer_EscribeVigenciaYSujetoDelCertificado() {
            // The certificate is read from {StartupPath}\{empresa}\{nombre}.cer and the reply goes to {StartupPath}\{salida}.
            string empresa = "emp_" + Guid.NewGuid().ToString("N");
            // The company folder must sit in App, the program's folder, because the job joins its
            // paths to StartupPath.
            string dir = Path.Combine(App, empresa);
            Directory.CreateDirectory(dir);
            try {
                // openssl makes a self-signed DER certificate valid for 30 days from today, with a
                // known O and CN; its key is written beside it.
                ProcessStartInfo psi = new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -outform DER -subj \"/O=EMPRESA PRUEBA SA/CN=EMPRESA PRUEBA\" -keyout llave.pem -out CSD01.cer");
                psi.WorkingDirectory = dir;
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                // Standard error is drained before WaitForExit so a full pipe cannot block
                // openssl.
                using (Process p = Process.Start(psi)) { p.StandardError.ReadToEnd(); p.WaitForExit(); }

                // The arguments are the company folder, the certificate name without .cer, and the
                // reply path relative to the program folder.
                Correr("Cer", empresa, "CSD01", empresa + "\\cer.ini");
                string[] ini = File.ReadAllLines(Path.Combine(dir, "cer.ini"));
                // The section header is the reply path in upper case.
                Assert.Equal("[" + (empresa + "\\cer.ini").ToUpper() + "]", ini[0]);
                // Validity dates are written in the current culture's short date format, on the
                // third and fourth lines.
                Assert.StartsWith("validoDesde=" + DateTime.Today.ToString("d"), ini[2]);
                Assert.StartsWith("validoHasta=" + DateTime.Today.AddDays(30).ToString("d"), ini[3]);
                // Each component of the subject is on a line of its own.
                Assert.Contains("CN=EMPRESA PRUEBA", ini);
                Assert.Contains("O=EMPRESA PRUEBA SA", ini);
                Assert.Equal("Error=0", ini.Last());
            }
            finally {
                // The folder is removed even when an assertion fails, because it sits in the
                // program folder that other tests also use.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Zip_ComprimeLaListaYExtraeElZip() {
            string dir = Carpeta();
            File.WriteAllText(Path.Combine(dir, "a.txt"), "uno");
            File.WriteAllText(Path.Combine(dir, "b.xml"), "<b/>");
            string lista = Path.Combine(dir, "lista.txt");
            // The blank line between paths must be skipped without failing the job.
            File.WriteAllLines(lista, new[] { Path.Combine(dir, "a.txt"), "", Path.Combine(dir, "b.xml") });

            // The flag "1" zips the files named in the list; "0" below extracts a zip.
            Correr("Zip", lista, "1");
            // The reply goes to the input path plus ".ini".
            Assert.EndsWith("Error=0", File.ReadAllText(lista + ".ini").Trim());
            // The zip takes the list's name in capitals, with .ZIP for .TXT.
            string zip = Path.Combine(dir, "LISTA.ZIP");
            Assert.True(File.Exists(zip));

            // Extraction goes to a folder named after the zip file, whatever the case of its extension.
            string recibido = Path.Combine(dir, "recibido.zip");
            // A lower-case .zip copy checks that extraction works with either case of extension.
            File.Copy(zip, recibido);
            Correr("Zip", recibido, "0");
            Assert.EndsWith("Error=0", File.ReadAllText(recibido + ".ini").Trim());
            Assert.Equal("uno", File.ReadAllText(Path.Combine(dir, "recibido", "a.txt")));
            Assert.Equal("<b/>", File.ReadAllText(Path.Combine(dir, "recibido", "b.xml")));
            // The zip the job made, with its upper-case .ZIP, extracts into LISTA.
            Correr("Zip", zip, "0");
            Assert.EndsWith("Error=0", File.ReadAllText(zip + ".ini").Trim());
            Assert.Equal("uno", File.ReadAllText(Path.Combine(dir, "LISTA", "a.txt")));
        }

        [Fact]
        public void DatosCfdiNomina_GuardaElComplementoConSuEsquema() {
            string dir = Carpeta();
            string cfdi = Path.Combine(dir, "cfdi.xml"), nomina = Path.Combine(dir, "nomina.xml");
            // A CFDI with a nómina 1.1 complement and no schemaLocation.
            File.WriteAllText(cfdi, "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\"><cfdi:Complemento>" +
                "<nomina:Nomina Version=\"1.1\" NumEmpleado=\"007\" NumDiasPagados=\"15\"/></cfdi:Complemento></cfdi:Comprobante>");

            Correr("DatosCfdiNomina", cfdi, nomina);
            string xml = File.ReadAllText(nomina);
            // The saved complement gets the schema location for version 1.1.
            Assert.Contains("nomina/nomina11.xsd", xml);
            Assert.Contains("NumEmpleado=\"007\"", xml);
        }

        [Fact]
        public void DatosCfdiNomina_GuardaLaNominaConNodosHijos() {
            // CFDI 3.3 with nómina 1.2 (prefix nomina12) and CFDI 3.2 with nómina 1.1: the element keeps only its own attributes.
            string dir = Carpeta();
            // Each case gives the version attribute, the prefix and the nómina version; CFDI 3.3
            // spells Version in capitals and 3.2 in lower case.
            foreach (string[] caso in new[] { new[] { "Version=\"3.3\"", "nomina12", "1.2" }, new[] { "version=\"3.2\"", "nomina", "1.1" } }) {
                string p = caso[1], cfdi = Path.Combine(dir, p + ".xml"), nomina = Path.Combine(dir, p + "_datos.xml");
                File.WriteAllText(cfdi, "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" xmlns:" + p + "=\"http://www.sat.gob.mx/" + p + "\" " + caso[0] +
                    "><cfdi:Complemento><" + p + ":Nomina Version=\"" + caso[2] + "\" NumDiasPagados=\"15\"><" + p + ":Percepciones TotalGravado=\"100\">" +
                    "<" + p + ":Percepcion Clave=\"001\"/></" + p + ":Percepciones></" + p + ":Nomina></cfdi:Complemento></cfdi:Comprobante>");

                Correr("DatosCfdiNomina", cfdi, nomina);
                XmlDocument doc = new XmlDocument();
                doc.Load(nomina);
                XmlElement e = doc.DocumentElement;
                Assert.Equal(caso[2], e.GetAttribute("Version"));
                Assert.Equal("15", e.GetAttribute("NumDiasPagados"));
                // The schema file name comes from the nómina version with its dot removed, for
                // example 1.2 gives nomina12.xsd.
                Assert.EndsWith("nomina" + caso[2].Replace(".", "") + ".xsd", e.GetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance"));
                // Percepciones and its children are not copied.
                Assert.False(e.HasChildNodes);
            }
        }

        [Fact]
        public void Licencing_MuestraLaLicenciaYLaDejaEnElPortapapeles() {
            // An expired date: the job shows its message box, closed here by a timer on the same thread
            // (forms of other threads are left alone).
            List<string> titulos = new List<string>();
            string portapapeles = null;
            Exception error = null;
            // A thread of its own lets the timer and the message box share one message loop.
            Thread t = new Thread(() => {
                try {
                    using (System.Windows.Forms.Timer cierre = new System.Windows.Forms.Timer { Interval = 200 }) {
                        cierre.Tick += (s, e) => {
                            // Only forms created on this thread are closed; InvokeRequired is true
                            // for forms that belong to other threads.
                            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && !f.InvokeRequired).ToList()) { titulos.Add(f.Text); f.Close(); }
                        };
                        cierre.Start();
                        // A past date takes the expired-licence path, which shows the message.
                        Program.Main(new[] { "Licencing", "EMPRESA PRUEBA", "01/01/2000" });
                    }
                    // The clipboard is read on the same STA thread after Main returns.
                    portapapeles = Clipboard.GetText();
                }
                catch (Exception ex) { error = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            Assert.True(t.Join(60000), "el mensaje no se cerró");
            Assert.Null(error);
            Assert.Single(titulos);
            Assert.StartsWith("LICENCIA", titulos[0]);
            // The licence is left on the clipboard as upper-case hexadecimal only.
            Assert.Matches("^[0-9A-F]+$", portapapeles);
        }

        [Fact]
        public void OperacionDesconocida_EscribeUnaLinea() {
            // An unknown operation writes this single line and nothing more.
            Assert.Equal("Operacion desconocida: Facturar" + Environment.NewLine, Correr("Facturar"));
        }
    }
}
