/*
 * Identifies an employee at a time clock, either by a fingerprint matched against the enrolled
 * template files or by a typed code matched against the employee text files, and then appends a
 * timestamped record to the current day's log. Both paths fill _filesData with a directory listing
 * and then pass an index into it to PrincipalRegistraAcceso. That method derives the employee id
 * from the file name, reads the employee's name and status, checks the minimum gap since the
 * employee's last record (today's log, or yesterday's if today has none), and writes the new
 * record. A confirmation form is then shown. A fixed code typed into the code box opens the
 * administration form instead, once the password form accepts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ConsoleUtilityLibrary;
using DPFP.Gui.Verification;

namespace AlrizoPlugIns
{
    public partial class frmVerification : Form
    {
        /// <summary>
        /// A parameterless delegate type used only to wrap the anonymous method passed to Invoke.
        /// </summary>
        private delegate void Function();
        private String _pathBiometricoHuellas = String.Empty;
        private String _pathBiometricoLogs = String.Empty;
        private String _pathImagenes = String.Empty;
        /// <summary>
        /// Path of the day's log, built as the logs folder, the four-digit year, then two-digit
        /// month and day, with a .txt extension; records are appended here.
        /// </summary>
        private String _pathFecha = String.Empty;
        /// <summary>
        /// Entry i is the template read from _filesData[i], so the two arrays share indexes.
        /// Entries stay null for text listings or for files that vanished before being opened.
        /// </summary>
        private DPFP.Template[] _templates = null;
        /// <summary>
        /// The most recent directory listing. It is shared by index with _templates and
        /// PrincipalRegistraAcceso, and set to null after each saved record, so it must be reloaded
        /// before the next lookup.
        /// </summary>
        private FileInfo[] _filesData = null;
        private UtilityClass utility = null;
        private List<String> _lstDataUser = null;
        /// <summary>
        /// Seconds the confirmation form stays open; it is passed on to frmVerificationCorrect and
        /// the admin form.
        /// </summary>
        private int _maxTime = 0;
        /// <summary>
        /// Minimum number of seconds between two records of the same employee.
        /// </summary>
        private int _maxTimeRegistro = 0;
        private bool _encriptar = false;

        public frmVerification(String pathBiometricoHuellas, String pathBiometricoLogs, String pathImagenes, int mxTime, int mxTimeRegistro, String encriptar)
        {
            InitializeComponent();
            _pathBiometricoHuellas = pathBiometricoHuellas;
            _pathBiometricoLogs = pathBiometricoLogs;
            _pathImagenes = pathImagenes;
            _maxTime = mxTime;
            _maxTimeRegistro = mxTimeRegistro;

            // Only the exact string "1" turns encryption of written records on.
            if (encriptar == "1")
                _encriptar = true;
            else
                _encriptar = false;

            _pathFecha = String.Format("{0}\\{1}{2:MM}{3:dd}.txt",
                                       _pathBiometricoLogs,
                                       DateTime.Now.Year,
                                       DateTime.Now,
                                       DateTime.Now);
            // Element 0 of the returned list is written as the last field of every record.
            utility = new UtilityClass(pathBiometricoLogs);
            _lstDataUser = utility.GetDataUserStation();
        }

        private void frmVerification_Load(System.Object sender,
                                          System.EventArgs e)
        {
            // With no .fpt files, this shows a message and ends the thread's message loop.
            CargarArchivosTemplate("fpt");
            timerReloj.Enabled = true;
        }

        private void verificationControl_OnComplete(System.Object Control,
                                                    DPFP.FeatureSet FeatureSet,
                                                    ref DPFP.Gui.EventHandlerStatus EventHandlerStatus)
        {
            // Reloads on every capture so that newly enrolled templates are included, and because
            // a previous saved record set _filesData to null.
            CargarArchivosTemplate("fpt");

            DPFP.Verification.Verification verificator = new DPFP.Verification.Verification();
            DPFP.Verification.Verification.Result result = new DPFP.Verification.Verification.Result();

            // The first matching template in directory order wins, and its index selects the same
            // file in _filesData.
            for (int i = 0; i < _templates.Count(); i++)
            {
                DPFP.Template template = _templates[i];
                if (template != null)
                {
                    verificator.Verify(FeatureSet, template, ref result);
                    if (result.Verified)
                    {
                        EventHandlerStatus = DPFP.Gui.EventHandlerStatus.Success;
                        // PrincipalRegistraAcceso may turn this into Failure, for example for an
                        // inactive employee.
                        EventHandlerStatus = PrincipalRegistraAcceso(EventHandlerStatus, i);
                        break;
                    }
                }
            }

            // This is only reached as Failure when no template verified; a match keeps whatever
            // status PrincipalRegistraAcceso returned.
            if (!result.Verified)
            {
                EventHandlerStatus = DPFP.Gui.EventHandlerStatus.Failure;
            }
        }

        private DPFP.Gui.EventHandlerStatus PrincipalRegistraAcceso(DPFP.Gui.EventHandlerStatus EventHandlerStatus, int i)
        {
            // Invoke runs the delegate synchronously on the form's thread, so the dialogs belong
            // to that thread and any assignment to EventHandlerStatus inside is visible at the
            // return.
            Invoke(new Function(delegate()
            {
                String empleado;

                // Template names use the part before the first underscore ("1234_2.fpt" gives
                // "1234"); text files use the part before the first dot ("1234.txt" gives "1234").
                if (_filesData[i].Extension.ToUpper() != ".TXT")
                    empleado = _filesData[i].Name.Split('_')[0];
                else
                    empleado = _filesData[i].Name.Split('.')[0];

                //Read file with employee data.
                String[] employee = LeerDatosEmpleado(empleado);

                if (employee != null)
                {
                    //Se valida el ultimo registro para validar que el empleado no este 
                    //checando mas rapidamente de lo que el personal de seguridad desea
                    if (VerificarUltimoChek(empleado))
                    {
                        if (employee[1].ToUpper() != "INACTIVO")
                        {
                            //Se guarda los datos de empleado y se le da acceso a la PC.
                            if (GuardarRegistroValidado(i, empleado))
                            {
                                //Se muestra una pantalla con mensaje de registro exitoso.
                                frmVerificationCorrect frmVerificationC = new frmVerificationCorrect(_pathBiometricoLogs, _pathImagenes, empleado, employee[0], _maxTime);
                                // Blocks until the confirmation form closes itself by its timer.
                                frmVerificationC.ShowDialog();
                                frmVerificationC = null;
                            }
                            else
                            {
                                //Error al registrar el acceso del empleado, se le solicita que vuelva a checar en el sistema.
                                MessageBox.Show("Intenta nuevamente porfavor!!", "RE-SCANEAR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            //A partir de esta validacion se deshabilita el acceso de este empleado. ya que es INACTIVO.
                            frmMensaje frmMsg = new frmMensaje(AlrizoMC.Action_Result.Forbidden, "EMPLEADO INACTIVO", "Tu estado es INACTIVO, por lo tanto no se permiten tus registros en el sistema.", MensajeIcono.Error);
                            frmMsg.ShowDialog();
                            frmMsg.Dispose();
                            EventHandlerStatus = DPFP.Gui.EventHandlerStatus.Failure;
                        }
                    }
                }
            }));

            return EventHandlerStatus;
        }

        /// <summary>
        /// Returns the lines of the employee's .txt file in the templates folder.
        /// </summary>
        private String[] LeerDatosEmpleado(String empleado)
        {
            String[] emp = null;
            //Create the name of the template with data of the employee.
            String file = String.Format("{0}\\{1}.txt", _pathBiometricoHuellas, empleado);
            try
            {
                if (File.Exists(file))
                    emp = File.ReadAllLines(file);
                else
                {
                    // Without a data file the employee counts as active with an empty name, so
                    // fingerprint-only employees can still register.
                    emp = new String[] { String.Empty, "ACTIVO" };
                }
            }
            catch (Exception ex)
            {
                // Any read error is rethrown wrapped, with the original as the inner exception.
                throw new Exception("Error: ", ex);
            }

            return emp;
        }

        /// <summary>
        /// Returns false, and shows a warning, when fewer than _maxTimeRegistro seconds have passed
        /// since the employee's last record.
        /// </summary>
        public bool VerificarUltimoChek(String empleado)
        {
            bool success = true;

            // Recomputed on every call so that after midnight records go to the new day's file.
            // GuardarRegistroValidado writes to this path, so this method must run first.
            _pathFecha = String.Format("{0}\\{1}{2:MM}{3:dd}.txt",
                                                   _pathBiometricoLogs,
                                                   DateTime.Now.Year,
                                                   DateTime.Now,
                                                   DateTime.Now);

            //Usado si hay problemas en la madrugada

            TimeSpan ts = new TimeSpan(1, 0, 0, 0);
            // Sentinel meaning "no record found"; ObtenerTiempoArchivo returns the same value when
            // the employee has no line.
            DateTime sinRegistro = new DateTime(1999, 1, 1, 0, 0, 0);
            // Yesterday's log is consulted so that a record shortly before midnight still blocks
            // one shortly after.
            DateTime dia = DateTime.Now.Subtract(ts);
            string _pathFechaVerify = String.Format("{0}\\{1}{2:MM}{3:dd}.txt",
                                                _pathBiometricoLogs,
                                                dia.Year,
                                                dia,
                                                dia);

            DateTime ultimoRegistroAyer = new DateTime(1999, 1, 1, 0, 0, 0);
            DateTime ultimoRegistroHoy = new DateTime(1999, 1, 1, 0, 0, 0);


            if (File.Exists(_pathFechaVerify))
            {
                ultimoRegistroAyer = ObtenerTiempoArchivo(empleado, _pathFechaVerify);
            }

            if (File.Exists(_pathFecha))
            {
                ultimoRegistroHoy = ObtenerTiempoArchivo(empleado, _pathFecha);
            }

            // Exact equality with the sentinel means today has no record. Yesterday's time is then
            // used, and if that is also the sentinel the elapsed time is years and the check
            // passes.
            if (ultimoRegistroHoy.CompareTo(sinRegistro) == 0)
            {
                var tiempoTranscurrido = DateTime.Now.Subtract(ultimoRegistroAyer);

                // Example: with _maxTimeRegistro 60 and a last record at 08:00:00, a check at
                // 08:00:30 gives 30 < 60, so it is refused; one at 08:01:00 passes.
                if (tiempoTranscurrido.TotalSeconds < _maxTimeRegistro)
                {
                    success = false;

                    frmMensaje frmMsg = new frmMensaje(AlrizoMC.Action_Result.Forbidden, "CHEQUEO CONTINUO", String.Format("No puedes checar hasta que hayan pasado {0} segundos desde tu registro anterior.", _maxTimeRegistro), MensajeIcono.Exclamación);
                    frmMsg.ShowDialog();
                    frmMsg.Dispose();
                }
            }
            else
            {
                var tiempoTranscurrido = DateTime.Now.Subtract(ultimoRegistroHoy);

                if (tiempoTranscurrido.TotalSeconds < _maxTimeRegistro)
                {
                    success = false;

                    frmMensaje frmMsg = new frmMensaje(AlrizoMC.Action_Result.Forbidden, "CHEQUEO CONTINUO", String.Format("No puedes checar hasta que hayan pasado {0} segundos desde tu registro anterior.", _maxTimeRegistro), MensajeIcono.Exclamación);
                    frmMsg.ShowDialog();
                    frmMsg.Dispose();
                }
            }

            return success;
        }

        /// <summary>
        /// Returns the time of the employee's last line in the given log, or the sentinel date if
        /// there is none.
        /// </summary>
        private DateTime ObtenerTiempoArchivo(String empleado, String pathArchivoFecha)
        {
            List<String> dataFile = File.ReadAllLines(pathArchivoFecha).ToList();
            DateTime ultimoRegistro = new DateTime(1999, 1, 1, 0, 0, 0);

            StringBuilder sb = new StringBuilder();
            //Desencriptar los chequeos
            int nRegCount = dataFile.Count;

            // Each pass takes the head line, appends it (decoded if needed) to the tail, and
            // removes the head. After nRegCount passes every line has been visited once and the
            // original order is restored.
            for (int i = 0; i < nRegCount; i++)
            {
                // A line with neither a comma nor a colon is taken as encoded, since plain records
                // always contain both.
                if (!dataFile[0].Contains(',') & !dataFile[0].Contains(':'))
                {
                    sb.Append(dataFile[0]);
                    sb = utility.CodingDecodingTexHex(false, sb);
                    dataFile.Add(sb.ToString());
                    dataFile.RemoveAt(0);
                    sb.Remove(0, sb.Length);
                }
                else
                {
                    dataFile.Add(dataFile[0]);
                    dataFile.RemoveAt(0);
                }
            }

            //El arreglo ya esta completo, con todos los registros que pudiera haber
            //en la actualidad. borraremos todos los registros que no sean del Empleado
            //que estamos validando.

            for (int i = 0; i < dataFile.Count; i++)
            {
                // Field 0 is the employee id; lines for other employees are dropped, and i is
                // stepped back so the line shifted into position i is not skipped.
                string empl = dataFile[i].Split(',')[0];
                if (empl != empleado)
                {
                    dataFile.RemoveAt(i);
                    i--;
                }
            }


            if (dataFile != null)
            {
                // The last remaining line is taken as the latest, since lines are appended in time
                // order. Field 1 is the date and field 2 the time, read in the dd/MM/yyyy HH:mm:ss
                // layout they are written in, whatever the machine's date order.
                if (dataFile.Count > 0)
                {
                    //En el ultimo registro, habra que separar la Fecha y Hora de registro del empleado.
                    //Que a lo sumo es lo importante en este punto.
                    //obtengo la Hora
                    String strHora = dataFile[dataFile.Count - 1].Split(',')[2];
                    //obtengo la fecha en caracteres
                    String strFecha = dataFile[dataFile.Count - 1].Split(',')[1];
                    //Con los caracteres de fecha transofremos en una Variable de tipo Fecha.
                    ultimoRegistro = DateTime.ParseExact(String.Format("{0} {1}", strFecha, strHora), "dd/MM/yyyy HH':'mm':'ss", null);
                }

            }

            // Unchanged sentinel when the file has no line for this employee.
            return ultimoRegistro;
        }

        private bool GuardarRegistroValidado(int index, String empleado)
        {
            bool success = false;
            try
            {
                StringBuilder sb = new StringBuilder();
                // Record layout is id,date,time,station, e.g.
                // "1234,<dd/MM/yyyy>,14:05:09,<station>", matching what ObtenerTiempoArchivo
                // splits and parses.
                sb.AppendFormat("{0},{1},{2}:{3}:{4},{5}", empleado, String.Format("{0:dd/MM/yyyy}", DateTime.Now),
                                                       String.Format("{0:HH}", DateTime.Now),
                                                       String.Format("{0:mm}", DateTime.Now),
                                                       String.Format("{0:ss}", DateTime.Now),
                                                       _lstDataUser[0]);
                // When enabled, the whole line is hex-encoded, which removes its commas and colons
                // and marks it for decoding on read.
                if (_encriptar)
                    sb = utility.CodingDecodingTexHex(_encriptar, sb);

                // Opens in append mode, creating the day's file on its first record.
                using (StreamWriter sw = new StreamWriter(_pathFecha, true))
                {
                    sw.WriteLine(sb.ToString());
                    sw.Flush();
                }

                //Limpiamos en array, para volverlo a cargar y tener la oportunidad de cargar los datos actualizados.
                _filesData = null;


                success = true;
            }
            catch (IOException ex)
            {
                // Only IOException is wrapped here; other exceptions propagate unchanged.
                throw new Exception("Error : ", ex);
            }

            return success;
        }

        /// <summary>
        /// tipo is an extension without the dot. For "txt" only _filesData is filled, and the
        /// template entries stay null. No template files shows a message and ends the message loop
        /// of the calling thread; no data files just leaves _filesData empty.
        /// </summary>
        public void CargarArchivosTemplate(String tipo)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(_pathBiometricoHuellas);
            // tipo is used as the search extension, so "fpt" lists the template files and "txt"
            // the employee data files.
            _filesData = dirInfo.GetFiles(String.Format("*.{0}", tipo));

            if (_filesData.Count() > 0)
            {
                _templates = new DPFP.Template[_filesData.Count()];
                for (int i = 0; i < _filesData.Count(); i++)
                {
                    FileInfo file = _filesData[i];
                    // A file removed after listing leaves a null template, which the verification
                    // loop skips.
                    if (File.Exists(file.FullName))
                    {
                        if (tipo.ToUpper() != "TXT")
                        {
                            //Open the file and create a template for it
                            using (FileStream fs = File.OpenRead(file.FullName))
                            {
                                DPFP.Template template = new DPFP.Template(fs);
                                //Add the template to the collection
                                _templates[i] = template;
                            }
                        }
                    }
                }
            }
            else if (tipo.ToUpper() != "TXT")
            {
                MessageBox.Show("No existen datos almacenados, debes darlos de alta.", "SIN DATOS", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Ends the message loop on the calling thread, so the form cannot run without
                // enrolled templates.
                Application.ExitThread();
            }
        }

        private void timerReloj_Tick(System.Object sender, System.EventArgs e)
        {
            lblReloj.Text = String.Format("{0} {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
        }

        /// <summary>
        /// Enter in the code box acts like the button; the null arguments are not read.
        /// </summary>
        private void txtCodigoAcceso_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                btnRegistrar_Click(null, null);
        }

        private void btnRegistrar_Click(System.Object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (!String.IsNullOrEmpty(txtCodigoAcceso.Text))
            {
                // A fixed administration code, compared case-insensitively, opens the admin flow
                // instead of registering a record.
                if (txtCodigoAcceso.Text.ToUpper() == "LLEGUEATIEMPO")
                {
                    String encriptar = String.Empty;
                    // Converts the flag back to the "1" string form the admin form's constructor
                    // expects.
                    if (_encriptar)
                        encriptar = "1";

                    //Usuario especial, el cual podra configurar el sistema previa captura de la clave de administracion.
                    using (frmPassword frmPwd = new frmPassword())
                    {
                        // frmPassword returns OK only when the typed key matches the configured
                        // enrollKey; if it times out, nothing more happens.
                        if (frmPwd.ShowDialog() == DialogResult.OK)
                        {
                            frmAdminAcceso frmAdmin = new frmAdminAcceso(_pathBiometricoHuellas, _pathBiometricoLogs, _pathImagenes, _maxTime, _maxTimeRegistro, encriptar);
                            frmAdmin.ShowDialog();
                        }
                    }
                    txtCodigoAcceso.Clear();
                }
                else
                {
                    if (!RegistrarEmpleadoCodigo())
                    {
                        frmMensaje frmMsg = new frmMensaje(AlrizoMC.Action_Result.Forbidden, "SIN ACCESO", String.Format("Lo siento, no existe ese registro en el sistema."), MensajeIcono.Exclamación);
                        frmMsg.ShowDialog();
                        frmMsg.Dispose();
                    }

                    txtCodigoAcceso.Text = String.Empty;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Registers by typed code. It returns true when some employee text file contains the code,
        /// in encoded form, as a whole line.
        /// </summary>
        private bool RegistrarEmpleadoCodigo()
        {
            bool success = false;
            DPFP.Gui.EventHandlerStatus EventHandlerStatus = DPFP.Gui.EventHandlerStatus.Success;
            // Lists the .txt files, so the index found below selects a text file and
            // PrincipalRegistraAcceso takes the id before the first dot.
            CargarArchivosTemplate("txt");
            List<String> dataEmployee = new List<String>();
            for (int i = 0; i < _filesData.Count(); i++)
            {
                if (File.Exists(_filesData[i].FullName))
                {
                    dataEmployee = File.ReadAllLines(_filesData[i].FullName).ToList();
                    // The typed text is encoded with the same hex coding as stored lines, and the
                    // match is exact and whole-line.
                    if (dataEmployee.Contains(utility.CodingDecodingTexHex(true, new StringBuilder(txtCodigoAcceso.Text)).ToString()))
                    {
                        // The returned status is overwritten below, so this path reports success
                        // even if the employee was inactive or too recent.
                        EventHandlerStatus = PrincipalRegistraAcceso(EventHandlerStatus, i);
                        EventHandlerStatus = DPFP.Gui.EventHandlerStatus.Success;
                        success = true;
                        break;
                    }

                    dataEmployee.Clear();
                }
            }

            return success;
        }
    }
}
