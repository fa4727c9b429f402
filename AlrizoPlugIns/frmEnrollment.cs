/*
 * Captures fingerprint templates for one employee and keeps them on disk as one
 * "<key>_<finger>.fpt" file per finger plus a "<key>.msk" list. On opening, the .msk list is read:
 * its first element is the enrolment control's finger bitmask and the rest are finger numbers.
 * Each listed template is loaded, and the mask bit is cleared for any finger whose file is
 * missing. Enrol and delete events keep the ten-slot _templates array and the files in step with
 * the control. Accepting writes every held template, saves the mask and the saved finger numbers
 * as the new .msk list, and ends the thread's message loop.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Text;
using ConsoleUtilityLibrary;

namespace AlrizoPlugIns
{
    public partial class frmEnrollment : Form
    {

        #region Variables
        private int _maxFingers = 0;
        /// <summary>
        /// One slot per finger, finger n at index n-1. A null slot means no template is held for
        /// that finger, and none is written on accept.
        /// </summary>
        private DPFP.Template[] _templates = new DPFP.Template[10];
        private string _cveEmpleado = String.Empty;
        private string _pathBiometricoHuellas = String.Empty;
        /// <summary>
        /// Contents of the .msk file once read, or null when no file existed. LoadTemplates removes
        /// the first element, the mask, leaving only finger numbers.
        /// </summary>
        private List<int> _lstData = null;

        
        /// <summary>
        /// Created afresh in each catch block only to write the error log.
        /// </summary>
        ConsoleUtilityLibrary.UtilityClass utility = null;
        /// <summary>
        /// Maps finger number text, "1" to "10", to that finger's bit value in EnrolledFingerMask.
        /// </summary>
        NameValueCollection _nvColFingers = null;
        #endregion

        #region Constructor
        public frmEnrollment(int maxFingers, string empleado, string pathBiometricoHuellas)
        {
            InitializeComponent();
            // Replaces the designer's limit of 10 with the caller's value.
            enrollmentControl.MaxEnrollFingerCount = maxFingers;
            _cveEmpleado = empleado;
            _pathBiometricoHuellas = pathBiometricoHuellas;
            // Has to run before LoadTemplates, which looks up bit values in this map to clear
            // missing fingers.
            MakeRelFingerBin();            
            // If reading the mask fails, loading is skipped and the form opens with the designer's
            // mask of 0, so no finger is marked.
            if(GetSetMask(true, null))
                if (!LoadTemplates()) //Se carga el masking con el "1" Y los templates a cada indice(dedo) del control
                    this.Load += delegate { this.Close(); }; // Closing before the form has a window would dispose it before the caller shows it.
        }
        #endregion

        #region Eventos
        /// <summary>
        /// The control numbers fingers from 1, so finger 1 goes to slot 0. The template is held in
        /// memory until Accept writes it.
        /// </summary>
        public void enrollmentControl_OnEnroll(object Control, int Finger, DPFP.Template Template, ref DPFP.Gui.EventHandlerStatus Status)
        {
            _templates[Finger - 1] = Template;
        }

        /// <summary>
        /// The file is removed at once. The .msk list is rewritten only on Accept.
        /// </summary>
        public void enrollmentControl_OnDelete(object Control, int Finger, ref DPFP.Gui.EventHandlerStatus Status)
        {
            _templates[Finger - 1] = null;           
            DeleteFileEnroll(Finger);
        }

        private void enrollmentControl_OnReaderDisconnect(object Control, string ReaderSerialNumber, int Finger)
        {
            MessageBox.Show(String.Format("El lector con No. de serie {0} esta desconectado", ReaderSerialNumber));
            enrollmentControl_OnCancelEnroll(Control, ReaderSerialNumber, Finger);
        }
        private void enrollmentControl_OnCancelEnroll(object Control, string ReaderSerialNumber, int Finger)
        {            
        }
        #endregion

        #region Controles
        /// <summary>
        /// Both steps must succeed before the confirmation shows. A failed template write shows its
        /// own message, a failed mask write is only logged, and either way the form stays open.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            List<int> lstListaSelecciones = MakeTemplateFiles();
            if (lstListaSelecciones != null) 
                if (GetSetMask(false, lstListaSelecciones))
                {
                    MessageBox.Show("Cambios guardados con exito!", "IDENTIFICACIONES GUARDADAS", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    // ExitThread ends the message loop of the current thread, closing every form
                    // on that thread rather than just this one.
                    Application.ExitThread();
                }
                
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Builds the file name the same way MakeTemplateFiles and LoadTemplates do; if the file
        /// does not exist, nothing is done.
        /// </summary>
        private void DeleteFileEnroll(int finger)
        {
            if (File.Exists(String.Format("{0}\\{1}_{2}.fpt",
                                              _pathBiometricoHuellas,
                                              _cveEmpleado,
                                              finger)))
            {
                File.Delete(String.Format("{0}\\{1}_{2}.fpt",
                                          _pathBiometricoHuellas,
                                  _cveEmpleado,
                                  finger));
            }    
        }

        /// <summary>
        /// With no .msk file, _lstData is null and the method returns true without loading
        /// anything. Example: a saved list [96, 1, 2] sets mask 96, which is bits 32 and 64 for
        /// fingers 1 and 2. If "&lt;key&gt;_2.fpt" is missing, 64 is subtracted and the mask
        /// becomes 32.
        /// </summary>
        private bool LoadTemplates()
        {
            bool Success = false;
            StringBuilder strBuilder = null;
            try
            {
                if (_lstData != null)
                {
                    // An empty list makes RemoveAt throw. The general catch logs it and returns
                    // false, so the constructor closes the form on load.
                    _lstData.RemoveAt(0);
                    foreach (int finger in _lstData)
                    {
                        strBuilder = new StringBuilder();
                        strBuilder.AppendFormat("{0}\\{1}_{2}.fpt",
                                                    _pathBiometricoHuellas,
                                                    _cveEmpleado,
                                                   finger.ToString());
                        if (File.Exists(strBuilder.ToString()))
                        {
                            using (FileStream stream = File.OpenRead(strBuilder.ToString()))
                            {
                                DPFP.Template template = new DPFP.Template(stream);
                                _templates[finger - 1] = template;
                            }
                        }
                        else
                        {
                            // Convert.ToInt16 turns the map's text, such as "64" for finger 2,
                            // into the bit value subtracted from the mask.
                            enrollmentControl.EnrolledFingerMask -= Convert.ToInt16(_nvColFingers.Get(finger.ToString()));
                        }
                        strBuilder = null;
                    }
                }
                Success = true;
            }
            catch (DPFP.Error.SDKException ex)
            {
                // Every failure while loading is logged with message and stack trace under
                // DPFPDDError_01, and the method returns false.
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.DPFPDDError_01.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_01, true, false);
            }
            catch (IOException ioex)
            {
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("{0}--{1}", ioex.Message, ioex.StackTrace), UtilityClass.ERRORES.DPFPDDError_01.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_01, true, false);
            }
            catch (Exception ex)
            {
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("{0}--{1}", ex.Message, ex.StackTrace), UtilityClass.ERRORES.DPFPDDError_01.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_01, true, false);
            }
            return Success;
        }

        /// <summary>
        /// When isRead is true, it loads the .msk list into _lstData and sets the control's mask
        /// from the first element, or to 0 when the file or list is empty. When false, it
        /// overwrites the .msk file with lstDataFingers. Both modes create the template folder if
        /// needed. Any exception is logged under DPFPDDError_02 with the mode in the message, and
        /// false is returned.
        /// </summary>
        private bool GetSetMask(bool isRead, List<int> lstDataFingers)
        {
            bool Success = false;
            string pathMasking = String.Format("{0}\\{1}.msk", 
                                     _pathBiometricoHuellas,
                                      _cveEmpleado);
            try
            {
                if (!Directory.Exists(_pathBiometricoHuellas))
                    Directory.CreateDirectory(_pathBiometricoHuellas);

                if (isRead)
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(_pathBiometricoHuellas);

                    if (File.Exists(pathMasking))
                    {
                        using (FileStream strDat = File.OpenRead(pathMasking))
                        {
                            BinaryFormatter bFormat = new BinaryFormatter();
                            // The binder restricts what the stream may contain to List<int> and
                            // int[]; any other type throws, and the catch blocks log it.
                            bFormat.Binder = new MaskBinder();
                            _lstData = (List<int>)bFormat.Deserialize(strDat);
                        }
                        if (_lstData.Count > 0)
                            enrollmentControl.EnrolledFingerMask = Convert.ToInt16(_lstData[0]);
                        else enrollmentControl.EnrolledFingerMask = 0;
                    }
                    else
                        enrollmentControl.EnrolledFingerMask = 0;

                    Success = true;
                }
                else
                {
                    // File.Create truncates an existing file, so the old list is fully replaced.
                    using (FileStream strDat = File.Create(pathMasking))
                    {
                        BinaryFormatter bFormat = new BinaryFormatter();
                        bFormat.Serialize(strDat, lstDataFingers);
                    }
                    Success = true;
                }
            }
            catch (DPFP.Error.SDKException ex)
            {
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("Leyendo:{2}. {0}--{1}", ex.Message, ex.StackTrace, isRead.ToString()), UtilityClass.ERRORES.DPFPDDError_02.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_02, true, false);
            }
            catch (IOException ioex)
            {
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("Leyendo:{2}. {0}--{1}", ioex.Message, ioex.StackTrace, isRead.ToString()), UtilityClass.ERRORES.DPFPDDError_02.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_02, true, false);
            }
            catch (Exception ex)
            {
                utility = new UtilityClass(_pathBiometricoHuellas);
                utility.GuardarLog(String.Format("Leyendo:{2}. {0}--{1}", ex.Message, ex.StackTrace, isRead.ToString()), UtilityClass.ERRORES.DPFPDDError_02.ToString(), (int)UtilityClass.ERRORES.DPFPDDError_02, true, false);
            }
            return Success;
        }

        /// <summary>
        /// Escribe y actualiza las huellas de los empleados, regresa una lista con las huellas exitosas de guardar
        /// </summary>
        /// <returns></returns>
        private List<int> MakeTemplateFiles()
        {
            StringBuilder strTemplate = null;
            List<int> lstListaSelecciones = new List<int>();
            try
            {
                // The mask goes first to match the layout GetSetMask and LoadTemplates read.
                // Templates in slots 0 and 2 with mask 160 give [160, 1, 3].
                lstListaSelecciones.Add(enrollmentControl.EnrolledFingerMask); //Guardar la máscara
                for (int i = 0; i < _templates.Count<DPFP.Template>(); i++)
                {                    
                    if ( _templates[i] != null)
                    {
                        strTemplate = new StringBuilder();
                        strTemplate.AppendFormat("{0}\\{1}_{2}.fpt",
                                                     _pathBiometricoHuellas,
                                                     _cveEmpleado,
                                                     (i + 1));
                        // FileMode.Create overwrites, so templates loaded at open are rewritten
                        // along with new ones.
                        using (FileStream strDat = File.Open(strTemplate.ToString(), FileMode.Create, FileAccess.Write))
                        {
                            _templates[i].Serialize(strDat);
                        }
                        lstListaSelecciones.Add(i + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Files written before the error stay on disk. Returning null tells
                // btnAceptar_Click not to rewrite the .msk file.
                MessageBox.Show(String.Format("No se pudieron guardar las huellas: {0}", ex.Message), "ERROR AL GUARDAR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                lstListaSelecciones = null;
            }
            return lstListaSelecciones; //Retorna los numeros de dedo guardados            
        }

        /// <summary>
        /// Define la Mascara de bits
        /// </summary>
        private void MakeRelFingerBin()
        {
            // Fingers 1 to 5 take bits 32 up to 512, and fingers 6 to 10 take 16 down to 1. Each
            // finger has its own single bit, and all ten sum to 1023.
            _nvColFingers = new NameValueCollection(10);
            _nvColFingers.Add("1", "32");
            _nvColFingers.Add("2", "64");
            _nvColFingers.Add("3", "128");
            _nvColFingers.Add("4", "256");
            _nvColFingers.Add("5", "512");
            _nvColFingers.Add("6", "16");
            _nvColFingers.Add("7", "8");
            _nvColFingers.Add("8", "4");
            _nvColFingers.Add("9", "2");
            _nvColFingers.Add("10","1");
        }

        /// <summary>
        /// Solo permite leer la lista de enteros de la máscara
        /// </summary>
        private sealed class MaskBinder : SerializationBinder
        {
            /// <summary>
            /// BinaryFormatter calls this for each type named in the stream. int[] is allowed
            /// because a serialized List&lt;int&gt; carries its items as an int array. The assembly
            /// name is not checked.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(List<int>).FullName)
                    return typeof(List<int>);
                if (typeName == typeof(int[]).FullName)
                    return typeof(int[]);
                throw new SerializationException(String.Format("Tipo no permitido: {0}", typeName));
            }
        }
        #endregion

    }
}
