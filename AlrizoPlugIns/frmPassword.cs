using System;
using System.Configuration;
using System.Windows.Forms;

namespace AlrizoPlugIns
{
    public partial class frmPassword : Form
    {
        /// <summary>
        /// The key is upper-cased here and the typed text in btnAceptar_Click, so the match ignores
        /// case.
        /// </summary>
        private String _cve = String.Empty;
        /// <summary>
        /// Seconds left before the dialog closes by itself: 8 at first, reset to 5 by each mouse
        /// move over the form.
        /// </summary>
        private int _maxTime = 8;
        private Timer _timer = new Timer();

        public frmPassword()
        {
            InitializeComponent();
            this.FormClosed += delegate { _timer.Stop(); };
        }

        private void frmPassword_Load(System.Object sender,
                                      EventArgs e)
        {
            _cve = ConfigurationSettings.AppSettings["enrollKey"].ToUpper();
            _timer.Tick += new EventHandler(Timer_Tick);
            _timer.Enabled = true;
            _timer.Interval = 1000;
            _timer.Start();
        }

        private void btnAceptar_Click(System.Object sender, EventArgs e)
        {
            //Verify if the EnrollKey read from config file is equal to the textbox cint,
            //if so, form is closed.
            if (txtPassword.Text.ToUpper() == _cve)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                txtPassword.Text = String.Empty;
                txtPassword.Focus();
            }
        }

        /// <summary>
        /// Closing here without setting DialogResult leaves the result as Cancel, so the caller
        /// does not open the admin window.
        /// </summary>
        private void Timer_Tick(System.Object sender, EventArgs e)
        {
            //Decrement time for closing the form.
            _maxTime--;
            if (_maxTime == 0)
            {
                Close();
            }
        }

        private void frmPassword_MouseMove(System.Object sender, MouseEventArgs e)
        {
            //Every time you have movement on form, it will restart time.
            _maxTime = 5;
        }
    }
}
