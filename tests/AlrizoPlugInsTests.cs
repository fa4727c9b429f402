/*
 * Exercises the time-clock, enrollment and admin forms of AlrizoPlugIns with no reader attached,
 * each test in its own temporary folder with a prints folder (H) and a log folder (L). The forms
 * run on an STA thread through EnHilo, and their private fields and handlers are reached by
 * reflection through Campo and Llamar. Muestra sets DPFP_MUESTRA, and its value at the moment
 * Huella clicks decides which capture is compared, so the order of Muestra and Huella calls is the
 * test. Results are read from the day's log through Log, and message titles are read through
 * CerrandoAvisos.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlrizoPlugIns;
using Xunit;

namespace MinoTix.Tests {
    // The reader stand-in takes its capture from the file named by DPFP_MUESTRA when its control is clicked.
    // Mono's WinForms hangs when two threads run forms at once: the classes that open forms (MinoTixTests
    // has Licencing) share the "WinForms" collection, so they run one at a time.
    [Collection("WinForms")]
    public class AlrizoPlugInsTests {
        /// <summary>
        /// Used both for the forms' private fields and for the protected Control.OnClick and
        /// OnMouseClick methods.
        /// </summary>
        const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// One folder per instance: xUnit builds a new instance for every test, so prints and logs
        /// never leak between tests.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "alz_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// H holds prints ({code}_{n}.fpt), employee data ({code}.txt) and masks ({code}.msk); L
        /// holds one log per day named yyyyMMdd.txt.
        /// </summary>
        string H { get { return Path.Combine(_dir, "h"); } }
        string L { get { return Path.Combine(_dir, "l"); } }

        /// <summary>
        /// Both folders exist before any form is built, so forms that list or write into them never
        /// meet a missing folder.
        /// </summary>
        public AlrizoPlugInsTests() {
            Directory.CreateDirectory(H);
            Directory.CreateDirectory(L);
        }

        /// <summary>
        /// Example: Muestra(1) selects muestra1.bin beside the test binaries and returns its path,
        /// so a test can also copy it in as an enrolled print.
        /// </summary>
        static string Muestra(int n) {
            string m = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "muestra" + n + ".bin");
            // The variable is process-wide and read at each click, which is why tests set it again
            // between clicks.
            Environment.SetEnvironmentVariable("DPFP_MUESTRA", m);
            return m;
        }

        /// <summary>
        /// An unknown field name makes GetField return null and the call throw, so a renamed field
        /// fails the test at once.
        /// </summary>
        static object Campo(object o, string n) { return o.GetType().GetField(n, Privado).GetValue(o); }
        /// <summary>
        /// Handlers are called with the sender and event arguments given here, usually (null, null)
        /// or (null, EventArgs.Empty).
        /// </summary>
        static object Llamar(object o, string n, params object[] a) { return o.GetType().GetMethod(n, Privado).Invoke(o, a); }

        // Runs the forms on their own STA thread; the messages they show close on their timers.
        static void EnHilo(Action a) {
            Exception error = null;
            // The exception is captured so a failure on the form thread fails this test on the
            // test thread instead of ending the process.
            Thread t = new Thread(() => { try { a(); } catch (Exception ex) { error = ex; } });
            // WinForms controls and the clipboard need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if a form is still open after
            // the timeout.
            t.IsBackground = true;
            t.Start();
            // If a modal message never closes, Join returns false after 60 s and the test fails
            // instead of hanging.
            Assert.True(t.Join(60000), "la forma no se cerró");
            if (error != null) throw error;
        }

        // Runs a on the forms' thread, closing every window it opens (its messages); returns their titles.
        static List<string> CerrandoAvisos(Action a) {
            List<string> titulos = new List<string>();
            // The windows open before the call are kept, so only the messages that a opens are
            // closed and the form under test stays.
            Form[] abiertas = Application.OpenForms.Cast<Form>().ToArray();
            // This timer ticks on this thread's message loop, which a modal message box keeps
            // pumping, so it fires every 500 ms while a is blocked.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 500, Enabled = true }) {
                // ToList copies the set first because Close changes Application.OpenForms during
                // the loop.
                t.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Except(abiertas).ToList()) { titulos.Add(m.Text); m.Close(); } };
                a();
            }
            // Titles come back in closing order; tests compare the whole list, so an extra or a
            // missing message fails.
            return titulos;
        }

        frmVerification Reloj() {
            frmVerification f = new frmVerification(H, L, _dir, 1, 60, "");
            // Reading Handle creates the window and its child controls, which the reflective
            // clicks below need.
            IntPtr h = f.Handle;
            return f;
        }

        static void Huella(frmVerification f) {
            // Raises the verification control's Click as a user click would; the capture it reads
            // is the one DPFP_MUESTRA names at that moment.
            typeof(Control).GetMethod("OnClick", Privado).Invoke(Campo(f, "verificationControl"), new object[] { EventArgs.Empty });
        }

        string[] Log() {
            // When there is no log file for today an empty array is returned, so "nothing logged"
            // passes whether the form wrote no file or an empty one.
            string p = Path.Combine(L, DateTime.Now.ToString("yyyyMMdd") + ".txt");
            return File.Exists(p) ? File.ReadAllLines(p) : new string[0];
        }

        [Fact]
        public void Checada_PorHuella_EscribeLineaYRechazaOtraMuyPronto() {
            // Sample 1 becomes employee 1234's first print.
            File.Copy(Muestra(1), Path.Combine(H, "1234_1.fpt"));
            EnHilo(() => {
                frmVerification f = Reloj();
                // Sample 2 does not match the enrolled print, so this first click must log
                // nothing.
                Muestra(2);
                Huella(f);
                Assert.Empty(Log());
                // Two matching clicks follow each other at once; only the first may write a line.
                Muestra(1);
                Huella(f);
                Huella(f);
            });
            string[] log = Log();
            Assert.Single(log);
            // Each line starts with the code and today's date in dd/MM/yyyy.
            Assert.StartsWith("1234," + DateTime.Now.ToString("dd/MM/yyyy") + ",", log[0]);
        }

        [Fact]
        public void Checada_PorCodigo() {
            // The data file holds the name, the status and a third line that the typed code is
            // checked against.
            File.WriteAllLines(Path.Combine(H, "1234.txt"), new[] { "Juan", "ACTIVO", "34333231" });
            EnHilo(() => {
                frmVerification f = Reloj();
                ((TextBox)Campo(f, "txtCodigoAcceso")).Text = "4321";
                // Registers by code alone; no fingerprint is read.
                Llamar(f, "btnRegistrar_Click", null, null);
            });
            Assert.StartsWith("1234,", Log().Single());
        }

        [Fact]
        public void Checada_PorCodigoSinArchivosDeDatos_SoloRechazaElCodigo() {
            // There is a print but no 1234.txt, so the code has nothing to be checked against.
            File.Copy(Muestra(1), Path.Combine(H, "1234_1.fpt"));
            List<string> titulos = null;
            EnHilo(() => {
                frmVerification f = Reloj();
                ((TextBox)Campo(f, "txtCodigoAcceso")).Text = "4321";
                titulos = CerrandoAvisos(() => Llamar(f, "btnRegistrar_Click", null, null));
            });
            // Exactly one message, titled SIN ACCESO, and nothing else.
            Assert.Equal(new[] { "SIN ACCESO" }, titulos);
        }

        [Fact]
        public void Checada_LeeLaFechaDelLogConCulturaDeMesPrimero() {
            string log = Path.Combine(L, "20231225.txt");
            // The line inside the log writes the date day first: 25/12/2023.
            File.WriteAllLines(log, new[] { "1234,25/12/2023,08:00:00,PC" });
            EnHilo(() => {
                // Under en-US, 25/12 would read as month 25, so an equal result shows the date is
                // read day first whatever the thread's culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The form is never shown; ObtenerTiempoArchivo only reads the given file for the
                // given code.
                Assert.Equal(new DateTime(2023, 12, 25, 8, 0, 0), Llamar(new frmVerification(H, L, _dir, 1, 60, ""), "ObtenerTiempoArchivo", "1234", log));
            });
        }

        [Fact]
        public void Checada_EmpleadoInactivo_SeRechaza() {
            File.Copy(Muestra(1), Path.Combine(H, "1234_1.fpt"));
            // A status other than ACTIVO, here in lower case, must keep a matching print from
            // being logged.
            File.WriteAllLines(Path.Combine(H, "1234.txt"), new[] { "Juan", "inactivo" });
            EnHilo(() => Huella(Reloj()));
            Assert.Empty(Log());
        }

        [Fact]
        public void Enrolamiento_EscribeHuellaYMascaraQueCargaElReloj() {
            string muestra = Muestra(1);
            EnHilo(() => {
                frmEnrollment e = new frmEnrollment(10, "77", H);
                IntPtr h = e.Handle;
                // A left click at (5,5) on the enrollment control, with sample 1 selected, enrolls
                // that capture.
                typeof(Control).GetMethod("OnMouseClick", Privado).Invoke(Campo(e, "enrollmentControl"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                // Aceptar ends with a message box; the timer closes it.
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 500, Enabled = true };
                // Closes every window except the enrollment form, that is, the message box Aceptar
                // shows.
                t.Tick += (s, a) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(m => m != e).ToList()) m.Close(); };
                Llamar(e, "btnAceptar_Click", null, EventArgs.Empty);
                t.Dispose();
            });
            // The saved print must be byte-for-byte the sample, stored as H\77_1.fpt.
            Assert.Equal(File.ReadAllBytes(muestra), File.ReadAllBytes(Path.Combine(H, "77_1.fpt")));
            EnHilo(() => {
                frmEnrollment e = new frmEnrollment(10, "77", H);
                // A new form for the same employee must load the mask written on Aceptar and
                // report 32.
                Assert.Equal(32, ((DPFP.Gui.Enrollment.EnrollmentControl)Campo(e, "enrollmentControl")).EnrolledFingerMask);
                // With sample 1 still selected, the clock must now recognise employee 77 from the
                // enrolled file.
                frmVerification f = Reloj();
                Huella(f);
            });
            Assert.StartsWith("77,", Log().Single());
        }

        [Fact]
        public void Enrolamiento_HuellaQueNoSePuedeLeer_CierraLaVentana() {
            // The mask is written as a BinaryFormatter-serialized List<int>, the form the
            // enrollment code loads.
            using (FileStream s = File.Create(Path.Combine(H, "77.msk")))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(s, new List<int> { 32, 1 });
            File.Copy(Muestra(1), Path.Combine(H, "77_1.fpt"));
            // While this handle is open with FileShare.None, the form cannot read the print; the
            // test passes if Enrolamiento returns before EnHilo's timeout without throwing.
            using (File.Open(Path.Combine(H, "77_1.fpt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                EnHilo(() => AlrizoMC.Enrolamiento(10, "77", H));
        }

        [Fact]
        public void AdminAcceso_SinCarpetaDeLogs_AvisaQueNoSeGuardo() {
            // Only the file's existence matters: it is what puts 1234 in the list.
            File.WriteAllText(Path.Combine(H, "1234_1.fpt"), "x");
            List<string> titulos = null;
            EnHilo(() => {
                // The log folder passed here does not exist, so saving must fail.
                frmAdminAcceso a = new frmAdminAcceso(H, Path.Combine(_dir, "sin_logs"), _dir, 1, 60, "");
                // CargarArchivos fills the employee list from the prints in H.
                Llamar(a, "CargarArchivos");
                ((ListBox)Campo(a, "lstBoxRegistrosExistentes")).SelectedIndex = 0;
                titulos = CerrandoAvisos(() => Llamar(a, "btnGuardar_Click", null, EventArgs.Empty));
            });
            // Exactly one message, titled ERROR AL GUARDAR.
            Assert.Equal(new[] { "ERROR AL GUARDAR" }, titulos);
        }

        [Fact]
        public void AdminAcceso_InsertaRegistroEnOrden() {
            File.WriteAllText(Path.Combine(H, "1234_1.fpt"), "x");
            string hoy = DateTime.Now.ToString("dd/MM/yyyy");
            // Two existing records for today, at 08:00 and 10:00.
            File.WriteAllLines(Path.Combine(L, DateTime.Now.ToString("yyyyMMdd") + ".txt"), new[] { "1234," + hoy + ",08:00:00,PC", "1234," + hoy + ",10:00:00,PC" });
            EnHilo(() => {
                frmAdminAcceso a = new frmAdminAcceso(H, L, _dir, 1, 60, "");
                Llamar(a, "CargarArchivos");
                ListBox lista = (ListBox)Campo(a, "lstBoxRegistrosExistentes");
                // The code is listed once, taken from 1234_1.fpt.
                Assert.Equal(new object[] { "1234" }, lista.Items.Cast<object>().ToArray());
                lista.SelectedIndex = 0;
                ((DateTimePicker)Campo(a, "dtPickTime")).Value = DateTime.Today.AddHours(9);
                // GuardarRegistro returns true when the record was written.
                Assert.True((bool)Llamar(a, "GuardarRegistro"));
            });
            // The 09:00 record goes between the two existing ones, at index 1, keeping the log in
            // time order.
            Assert.StartsWith("1234," + DateTime.Now.ToString("dd/MM/yyyy") + ",09:00:00,", Log()[1]);
            Assert.Equal(3, Log().Length);
        }
    }
}
