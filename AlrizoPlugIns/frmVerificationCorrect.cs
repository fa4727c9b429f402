using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConsoleUtilityLibrary;

namespace AlrizoPlugIns
{
    public partial class frmVerificationCorrect : Form
    {
        /// <summary>
        /// Seconds elapsed since the window was shown.
        /// </summary>
        private int _count = 0;
        private int _maxTime = 0;
        private String _pathImagenes = String.Empty;
        private UtilityClass utility = null;
        private String _empleado = String.Empty;
        private string _nomEmpleado = string.Empty;
        String _pathBiometricoLogs = String.Empty;

        public frmVerificationCorrect(string pathBiometricoLogs, String pathImagenes, String cveEmpleado, string nomEmpleado, int maxTime)
        {
            InitializeComponent();
            _pathImagenes = pathImagenes;
            _empleado = cveEmpleado;
            _nomEmpleado = nomEmpleado;
            _pathBiometricoLogs = pathBiometricoLogs;
            _maxTime = maxTime;
        }

        private void timerForm_Tick(System.Object sender, System.EventArgs e)
        {
            //Time out de la ventana.
            _count++;
            // Closes after _maxTime ticks of one second. Because equality is tested, a value of 0
            // or less never closes the window on its own.
            if (_count == _maxTime)
            {
                Close();
            }
        }

        private void frmVerificationCorrect_Load(System.Object sender, System.EventArgs e)
        {
            //Llena campos obtener datos del empleado e imagen correspondiente.
            LlenarCampos();
            //Inicia el reloj que controla el Time out de la ventana.
            timerForm.Start();
        }

        private void LlenarCampos()
        {
            //Impresion del codigo del empleado.
            lblCveEmpleado.Text = _empleado;
            lblEmpleado.Text = _nomEmpleado;

            try
            {
                //busca la imagen correspondiente a la clave del empleado.
                DirectoryInfo dirInfo = new DirectoryInfo(_pathImagenes);
                // Matches files named exactly as the key with any extension. The first with a
                // picture extension is shown; otherwise the default placeholder stays.
                FileInfo[] files = dirInfo.GetFiles(String.Format("{0}.*", _empleado), SearchOption.TopDirectoryOnly);
                //Verifica que existan archivos de imagen
                if (files.Count() > 0)
                {
                    for (int i = 0; i < files.Count(); i++)
                    {
                        //Verifica que el archivo sea un archivo de imagen.
                        if (files[i].Extension.ToUpper() == ".BMP" || files[i].Extension.ToUpper() == ".JPG" || files[i].Extension.ToUpper() == ".JPEG" || files[i].Extension.ToUpper() == ".PNG")
                        {
                            //Carga en el controlador de imagenes la foto del empleado correspondiente.
                            Bitmap picture = new Bitmap(files[i].FullName);
                            pbFoto.Image = picture;
                            this.FormClosed += delegate { picture.Dispose(); };
                            break;
                        }
                    }
                }
            }
            catch (BadImageFormatException)
            {
                utility = new UtilityClass(_pathBiometricoLogs);
            }
            catch (IOException)
            {
                utility = new UtilityClass(_pathBiometricoLogs);
            }
            catch (Exception)
            {
                utility = new UtilityClass(_pathBiometricoLogs);
            }
        }
    }
}
