using System;
using AlrizoPlugIns;

namespace AlrizoHost
{
    /// <summary>
    /// Ejemplo de programa anfitrión del reloj checador.
    ///   AlrizoHost.exe reloj HUELLAS LOGS IMAGENES SEGUNDOS_VENTANA SEGUNDOS_ENTRE_CHECADAS [1 = encriptar]
    ///   AlrizoHost.exe enrolar HUELLAS EMPLEADO [DEDOS]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args[0] == "enrolar")
                AlrizoMC.Enrolamiento(args.Length > 3 ? int.Parse(args[3]) : 10, args[2], args[1]);
            else
                AlrizoMC.Verificacion(args[1], args[2], args[3], int.Parse(args[4]), int.Parse(args[5]), args.Length > 6 ? args[6] : "");
        }
    }
}
