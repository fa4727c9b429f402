// Stand-in for the DPFP fingerprint reader SDK controls (no reader here): a click takes the
// capture from the sample file named by the DPFP_MUESTRA environment variable.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DPFP.Gui.Verification
{
    public class VerificationControl : Control
    {
        public delegate void _OnComplete(object Control, FeatureSet FeatureSet, ref EventHandlerStatus EventHandlerStatus);
        public event _OnComplete OnComplete;

        public bool Active { get; set; }
        /// <summary>
        /// ReaderSerialNumber is only stored and never read in this stub, so it selects no reader,
        /// whereas the DigitalPersona SDK control uses it to choose which attached reader to listen
        /// to.
        /// </summary>
        public string ReaderSerialNumber { get; set; }
        private EventHandlerStatus _estado = EventHandlerStatus.Success;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            FeatureSet captura = FeatureSet.Capturar();
            if (Active && captura != null && OnComplete != null)
            {
                EventHandlerStatus status = EventHandlerStatus.Success;
                OnComplete(this, captura, ref status);
                // Como el lector real, muestra el resultado que devuelve el evento.
                _estado = status;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            if (_estado == EventHandlerStatus.Failure)
                e.Graphics.DrawString("Lector: huella rechazada", Font, Brushes.Red, 4, 4);
            else
                e.Graphics.DrawString("Lector", Font, Brushes.Black, 4, 4);
        }
    }
}

namespace DPFP.Gui.Enrollment
{
    public class EnrollmentControl : Control
    {
        public delegate void _OnDelete(object Control, int Finger, ref EventHandlerStatus Status);
        public delegate void _OnEnroll(object Control, int Finger, Template Template, ref EventHandlerStatus Status);
        public delegate void _OnReaderDisconnect(object Control, string ReaderSerialNumber, int Finger);
        public delegate void _OnCancelEnroll(object Control, string ReaderSerialNumber, int Finger);
        public event _OnDelete OnDelete;
        public event _OnEnroll OnEnroll;
        public event _OnReaderDisconnect OnReaderDisconnect;
        public event _OnCancelEnroll OnCancelEnroll;

        public int EnrolledFingerMask { get; set; }
        public int MaxEnrollFingerCount { get; set; }
        public string ReaderSerialNumber { get; set; }

        /// <summary>
        /// Bit of a finger (1-10) in EnrolledFingerMask: 1-5 are 32 to 512, 6-10 are 16 to 1.
        /// </summary>
        private static int Bit(int finger)
        {
            return finger <= 5 ? 1 << (finger + 4) : 1 << (10 - finger);
        }

        /// <summary>
        /// Left click enrolls the capture as the first finger not yet enrolled (while fewer than
        /// MaxEnrollFingerCount are); right click deletes the last enrolled finger.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int enrolados = 0;
            int libre = 0, ultimo = 0;
            for (int finger = 1; finger <= 10; finger++)
            {
                if ((EnrolledFingerMask & Bit(finger)) != 0) { enrolados++; ultimo = finger; }
                else if (libre == 0) libre = finger;
            }
            EventHandlerStatus status = EventHandlerStatus.Success;
            if (e.Button == MouseButtons.Right)
            {
                if (ultimo == 0) return;
                if (OnDelete != null) OnDelete(this, ultimo, ref status);
                if (status == EventHandlerStatus.Success) EnrolledFingerMask &= ~Bit(ultimo);
            }
            else
            {
                FeatureSet captura = FeatureSet.Capturar();
                if (libre == 0 || enrolados >= MaxEnrollFingerCount || captura == null) return;
                // The template here is built from a single capture for the first free finger,
                // whereas the SDK control builds it from several reader samples of a finger the
                // user picks on its hand drawing.
                if (OnEnroll != null) OnEnroll(this, libre, new Template(captura.Datos), ref status);
                if (status == EventHandlerStatus.Success) EnrolledFingerMask |= Bit(libre);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            e.Graphics.DrawString(String.Format("Máscara: {0}", EnrolledFingerMask), Font, Brushes.Black, 4, 4);
        }
    }
}
