/*
 * Lets an operator add an attendance record by hand for an employee, on a chosen date and time,
 * after passing a password dialog. Employee keys come from the names of the fingerprint template
 * files. The record is merged in time order into that day's text log, and the file is rewritten. A
 * one-second timer counts down from 10 and closes the form at zero. Moving or hovering the mouse
 * over the form or its controls resets the count, and saving pauses it while its dialogs are open.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using ConsoleUtilityLibrary;


namespace AlrizoPlugIns
{
    public partial class frmAdminAcceso : Form
    {
        /// <summary>
        /// Folder scanned for *.fpt template files; the part of each file name before the first
        /// underscore is taken as the employee key.
        /// </summary>
        string _pathBiometricoHuellas = String.Empty;
        /// <summary>
        /// Folder holding one attendance file per day, named by year, month and day.
        /// </summary>
        string _pathBiometricoLogs = String.Empty;
        /// <summary>
        /// Seconds left before the form closes itself; timer_Tick lowers it and both mouse handlers
        /// put it back to 10.
        /// </summary>
        int _tiempo = 10;

        public frmAdminAcceso(string pathBiometricoHuellas, string pathBiometricoLogs, string pathImagenes, int mxTime, int mxTimeRegistro, string encriptar)
        {
            InitializeComponent();
            // Capping the picker at the current moment keeps future dates from being chosen, so
            // Validar only has to confirm earlier ones.
            dtPickFecha.MaxDate = DateTime.Now;
            dtPickFecha.Value = DateTime.Now.Date;
            _pathBiometricoLogs = pathBiometricoLogs;
            _pathBiometricoHuellas = pathBiometricoHuellas;
        }



        #region Eventos

        /// <summary>
        /// Runs before the form is shown. A rejected password closes it before the employee list is
        /// filled or the countdown starts.
        /// </summary>
        private void frmAdmin_Load(object sender, EventArgs e)
        {
            frmPassword frm = new frmPassword();
            // The idle countdown starts once the password is accepted, so the time spent in that
            // dialog does not count.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                timer.Start();
                CargarArchivos();
            }
            else
                this.Close();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Fills the list with distinct employee keys: "0042_3.fpt" adds "0042", and a later
        /// "0042_7.fpt" is skipped as a duplicate. Keys appear in the order GetFiles returns the
        /// files.
        /// </summary>
        private void CargarArchivos()
        {
            // The template folder must exist, since GetFiles throws on a missing directory and
            // nothing here catches it.
            DirectoryInfo dirInfo = new DirectoryInfo(_pathBiometricoHuellas);
            FileInfo[] fInfo = dirInfo.GetFiles("*.fpt");
            StringBuilder strBuilder = null;
            List<string> lstEmpleados = new List<string>();
            lstBoxRegistrosExistentes.Items.Clear();

            foreach (FileInfo file in fInfo)
            {
                // Split returns the whole name when there is no underscore, so such a file adds
                // its full name including ".fpt".
                strBuilder = new StringBuilder(file.Name.Split('_')[0]);
                if (!lstBoxRegistrosExistentes.Items.Contains(strBuilder.ToString()))
                    lstBoxRegistrosExistentes.Items.Add(strBuilder.ToString());
                strBuilder = null;
            }
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            // A WinForms timer keeps ticking while a modal MessageBox is open. Stopping it keeps
            // the form from closing behind a dialog, and the count resumes from where it stopped.
            timer.Stop();
            if (Validar())
                if (GuardarRegistro())
                {
                    MessageBox.Show("Registro almacenado correctamente.\r\n" + " NO OLVIDES CERRAR LA FORMA AL TERMINAR", "GUARDADO CORRECTO", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    // Only a successful save resets the selection, date and time; after a failure
                    // they stay as entered for a retry.
                    ReinicializarControles();
                }
                else
                    MessageBox.Show("No se pudo almacenar el registro, intenta nuevamente.", "ERROR AL GUARDAR", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            
            timer.Start();
        }

        /// <summary>
        /// Inserts the record into the day's log so lines stay in ascending time order, rewriting
        /// the whole file. Any exception makes it return false, and btnGuardar_Click tells the user.
        /// </summary>
        private bool GuardarRegistro()
        {
            bool Success = false;
            try
            {
                // The year is formatted as a plain number and the month and day as two digits
                // each, so each day maps to "<logs>\yyyyMMdd.txt".
                string strPath = "{0}\\{1}{2:MM}{3:dd}.txt";
                strPath = String.Format(strPath, _pathBiometricoLogs, dtPickFecha.Value.Year, dtPickFecha.Value, dtPickFecha.Value);

                // Line layout is: key, date as dd/MM/yyyy, 24-hour time as HH:mm:ss, and the
                // machine name. The time is the third comma-separated field, which the merge below
                // parses back.
                string strData = "{0},{1},{2}:{3}:{4},{5}";
                strData = String.Format(strData,                  //Cve de Empleado
                                          lstBoxRegistrosExistentes.SelectedItem.ToString(),
                                                                  //Fecha de Asistencia
                                                                  String.Format("{0:dd/MM/yyyy}", dtPickFecha.Value),
                                                                  //Hora de Asistencia
                                                                  String.Format("{0:HH}", dtPickTime.Value),
                                                                  String.Format("{0:mm}", dtPickTime.Value),
                                                                  String.Format("{0:ss}", dtPickTime.Value),
                                                                  //Maquina que registró
                                                                  Environment.MachineName);
                StringBuilder strBuilder = new StringBuilder(strData);

                List<string> lstAsistencia = new List<string>();
                List<string> lstAsistenciaOrden = new List<string>();
                if (File.Exists(strPath))
                {
                    using (StreamReader stream = new StreamReader(strPath))
                    {
                        StringBuilder strBuilderLinea = new StringBuilder();
                        // ReadLine returns null at end of file, and appending null adds nothing,
                        // so the loop stops at end of file or at the first empty line.
                        while (!String.IsNullOrEmpty(strBuilderLinea.Append(stream.ReadLine()).ToString()))
                        {
                            lstAsistencia.Add(strBuilderLinea.ToString());
                            // Emptying the builder lets the next line be tested on its own.
                            strBuilderLinea.Remove(0, strBuilderLinea.Length);
                        }
                    }

                    StringBuilder strBuilderHora = new StringBuilder();
                    // Convert.ToDateTime on a time-only field yields today's date with that time.
                    // The comparison is therefore by time of day while the picker's date part is
                    // today, as the designer default and ReinicializarControles leave it.
                    DateTime dtRegistro = dtPickTime.Value;
                    bool bRegistroGuardado = false;
                    for (int i = 0; i < lstAsistencia.Count; i++)
                    {
                        strBuilderHora.Append(lstAsistencia[i].Split(',')[2]);
                        DateTime dtAsistencia = Convert.ToDateTime(strBuilderHora.ToString());

                        // The new record goes before the first line whose time is equal or later,
                        // so it lands ahead of an existing record with the same time.
                        if (
                            (!bRegistroGuardado)
                              & 
                              (dtRegistro.CompareTo(dtAsistencia) < 0 //dtRegistro es menor a dtAsistencia
                                |
                                dtRegistro.CompareTo(dtAsistencia) == 0 //dtRegistro es igual a dtAsistencia
                              )
                           )
                        {
                            lstAsistenciaOrden.Add(strBuilder.ToString());
                            bRegistroGuardado = true;
                            // Stepping back makes the loop revisit the same line, which now takes
                            // the else branch because the record is placed. Existing 08:00 and
                            // 09:00 with a new 08:30 give 08:00, 08:30, 09:00.
                            i--;
                        }
                        else
                        {
                            lstAsistenciaOrden.Add(lstAsistencia[i]);
                        }

                        // If no line was later or equal, the record is appended after the last
                        // one: existing 08:00 and 09:00 with a new 10:00 give 08:00, 09:00, 10:00.
                        if (!bRegistroGuardado & i == lstAsistencia.Count - 1)
                            lstAsistenciaOrden.Add(strBuilder.ToString());
                        strBuilderHora.Remove(0, strBuilderHora.Length);
                    }

                    // A StreamWriter opened with only a path overwrites the file, so the merged
                    // list replaces the old contents.
                    using (StreamWriter writer = new StreamWriter(strPath))
                    {
                        foreach (string asistencia in lstAsistenciaOrden)
                        {
                            writer.WriteLine(asistencia);
                        }
                        writer.Flush();
                    }                    

                    Success = true;
                }
                else //Si no existe el archivo lo creo desde cero
                {
                    using (StreamWriter writer = new StreamWriter(strPath))
                    {
                            writer.WriteLine(strBuilder.ToString());                            
                            writer.Flush();
                    }
                    Success = true;
                }
            }
            catch (NullReferenceException nullref)
            {
            }
            catch (IOException ioex)
            {
            }
            catch (Exception ex)
            {
            }
            return Success;
        }

        /// <summary>
        /// Blocks a save with no employee selected. A date other than today needs a Yes, and
        /// because MaxDate caps the picker, such a date can only be earlier.
        /// </summary>
        private bool Validar()
        {
            bool Success = true;
            if (lstBoxRegistrosExistentes.SelectedIndex < 0)
            {
                MessageBox.Show("Selecciona un empleado.", "SIN EMPLEADO", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                lstBoxRegistrosExistentes.Focus();
                return false;
            }
            else
                if (dtPickFecha.Value.Date != DateTime.Now.Date) //Si la fecha es menor a la actual
                {
                    //Preguntar si la fecha es correcta
                    if(System.Windows.Forms.DialogResult.No == MessageBox.Show("La fecha seleccionada es menor al día actual, esta seguro?", "CONFIRMAR FECHA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ))
                    {
                        // MaxDate holds the moment the form was built, so the date returns to the
                        // day the form opened.
                        dtPickFecha.Value = dtPickFecha.MaxDate;
                        dtPickFecha.Focus();
                        return false;
                    }
                }

            return Success;
        }

        private void ReinicializarControles()
        {
            lstBoxRegistrosExistentes.SelectedIndex = -1;
            dtPickFecha.Value = dtPickFecha.MaxDate;
            dtPickTime.Value = DateTime.Now;
        }

        #endregion
        #region Eventos Timer

        /// <summary>
        /// The designer wires this handler and MouseMove to the form, the group boxes, the pickers,
        /// the list, the button and the status strip, so activity over any of them restarts the
        /// count.
        /// </summary>
        private void frmAdminAcceso_MouseHover(object sender, EventArgs e)
        {
            _tiempo = 10;
        }
        /// <summary>
        /// At 1000 ms per tick the label shows 9 down to 0, and the form closes on the tenth tick
        /// after the last reset.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            _tiempo--;
            toolStripStatusLabel.Text = (_tiempo).ToString();
            if (_tiempo == 0)
                this.Close();
        }

        private void frmAdminAcceso_MouseMove(object sender, MouseEventArgs e)
        {
            _tiempo = 10;
        }
        #endregion


    }
}
