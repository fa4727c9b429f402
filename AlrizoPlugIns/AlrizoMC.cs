using System;
using System.Windows.Forms;

namespace AlrizoPlugIns
{
    /// <summary>
    /// Clase de entrada que llama el programa anfitrión. Cada ventana corre en su propio
    /// Application.Run, ya que ambas terminan con Application.ExitThread.
    /// </summary>
    public class AlrizoMC
    {
        /// <summary>
        /// Segundos que se muestra un mensaje de frmMensaje.
        /// </summary>
        public class Action_Result
        {
            public const int Forbidden = 3;
        }

        /// <summary>
        /// Reloj checador: registro por huella o por código.
        /// </summary>
        public static void Verificacion(String pathBiometricoHuellas, String pathBiometricoLogs, String pathImagenes, int mxTime, int mxTimeRegistro, String encriptar)
        {
            Application.Run(new frmVerification(pathBiometricoHuellas, pathBiometricoLogs, pathImagenes, mxTime, mxTimeRegistro, encriptar));
        }

        /// <summary>
        /// Alta de hasta maxFingers huellas del empleado.
        /// </summary>
        public static void Enrolamiento(int maxFingers, string empleado, string pathBiometricoHuellas)
        {
            Application.Run(new frmEnrollment(maxFingers, empleado, pathBiometricoHuellas));
        }
    }

    /// <summary>
    /// Icono de frmMensaje: 1 Error, 2 Warning (3 Information).
    /// </summary>
    public class MensajeIcono
    {
        public const int Error = 1;
        public const int Exclamación = 2;
    }
}
