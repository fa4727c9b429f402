/*
 * Shows a titled message with an optional icon and closes itself after a given number of seconds.
 * Its 1000 ms timer starts when the form loads, and each tick adds to a count until the count
 * reaches the limit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlrizoPlugIns
{
    public partial class frmMensaje : Form
    {
        #region Variables
        private int _count = 0;
        private int _countMax = 0;
        private string _mensaje = String.Empty;
        
        #endregion

        #region Constructor
        /// <summary>
        /// The icon value picks the picture for MensajeIcono.Error, MensajeIcono.Exclamación or 3;
        /// any other value leaves the picture box empty.
        /// </summary>
        public frmMensaje(int maxCount, string titulo, string mensaje, int icon)
        {
            InitializeComponent();
            _countMax = maxCount;
            this.Text = titulo;
            lblMensaje.Text = mensaje;
            switch (icon)
            {
                case MensajeIcono.Error:            //Error
                    pbImagen.Image = global::AlrizoPlugIns.Properties.Resources.Error;
                   break;
                case MensajeIcono.Exclamación:            //Warning
                    pbImagen.Image = global::AlrizoPlugIns.Properties.Resources.Warning;
                    break;
                case 3:           //Information
                    pbImagen.Image = global::AlrizoPlugIns.Properties.Resources.Information;
                    break;
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Verifica si se ha alcanzado el tiempo máximo para cerrar la forma.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerMensaje_Tick(object sender, EventArgs e)
        {
                _count++;
                // The first tick makes the count 1, so a limit of 0 or below never matches and the
                // form stays open. A limit of 5 closes it on the fifth tick, about five seconds
                // after load.
                if (_count == _countMax)
                {
                    // Disabling the timer before closing stops further ticks while the form
                    // closes.
                    timerMensaje.Enabled = false;
                    Close();
                }
        }

        /// <summary>
        /// Habilita el Timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMensaje_Load(object sender, EventArgs e)
        {
            timerMensaje.Enabled = true;
        }
        #endregion

        #region Metodos

        #endregion
    }
}
