/*
 * Opens and configures a serial or parallel port from settings read out of a text file at the path
 * given to the constructor. OpenPort drives the whole sequence. It reads the file's lines and has
 * FillDataFromFile check them into the myTmpDBC template and create the _newData output buffer.
 * CreateFile then opens the device through kernel32, GetCommState reads the port's current DCB,
 * and SetCommState writes the requested baud rate, byte size, parity and stop bits. A failing step
 * appends its own error code to _newData, writes output and a log through UtilityClass, and ends
 * the chain. Full success appends "0" instead, and the open handle stays in _hSerialPort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ConsoleUtilityLibrary;

namespace MinoTix
{
    /// <summary>
    /// The private steps share _path, _port, _hSerialPort, myTmpDBC, _data and _newData, so they
    /// depend on OpenPort calling them in its order.
    /// </summary>
    public class PortsClass
    {
        #region Constructores

        /// <summary>
        /// Win32 access rights for CreateFile; only GENERIC_READ | GENERIC_WRITE is passed, asking
        /// for read and write access to the port.
        /// </summary>
        const UInt32  GENERIC_READ  = 0x80000000;
            const UInt32 GENERIC_WRITE = 0x40000000;
            const UInt32 GENERIC_EXECUTE = 0x20000000;
            const UInt32 GENERIC_ALL  = 0x10000000;


            /// <summary>
            /// Creation dispositions; OPEN_EXISTING (3) is the one used, so CreateFile fails
            /// instead of creating anything when the named device does not exist.
            /// </summary>
            const Int32 OPEN_EXISTING =   3;
            const Int32 CREATE_NEW = 1;
            const Int32 CREATE_ALLWAYS = 2;
            const Int32 OPEN_ALLWAYS = 4;
            const Int32 TRUNCATE_EXISTING = 5;
            /// <summary>
            /// Share mode is passed as 0 rather than these flags, so the port is opened for
            /// exclusive access; FILE_ATTRIBUTE_NORMAL is the flags value passed.
            /// </summary>
            const UInt32 FILE_SHARE_READ = 0x00000001;
            const UInt32 FILE_SHARE_WRITE = 0x00000002;
            const UInt32 FILE_ATTRIBUTE_ANOTHER = 0x40000000;
            const UInt32 FILE_ATTRIBUTE_NORMAL = 0x00000080;
            const UInt32 FILE_ATTRIBUTE_TEMPORARY = 0x00000100;
            const UInt32 MOVEFILE_REPLACE_EXISTING = 0x00000001;
      
            /// <summary>
            /// Codes stored in DCB.Parity and DCB.StopBits; FillDataFromFile maps the settings text
            /// to them, e.g. "IMPAR" becomes ODDPARITY (1) and "1.5" becomes ONEPOINTFIVESTOPBIT
            /// (1).
            /// </summary>
            const int NOPARITY = 0;
            const int ODDPARITY = 1;
            const int EVENPARITY = 2;
            const int MARKPARITY = 3;
            const int SPACEPARITY = 4;
            const int ONESTOPBIT = 0;
            const int ONEPOINTFIVESTOPBIT = 1;
            const int TWOSTOPBIT = 2; 
           
            /// <summary>
            /// Requested settings parsed by FillDataFromFile; SetCommState copies only its
            /// BaudRate, ByteSize, Parity and StopBits into the DCB read from the port, leaving the
            /// other fields as the port reported them.
            /// </summary>
            DCB myTmpDBC;

            /// <summary>
            /// Sequential managed mirror of the Win32 DCB passed to GetCommState and SetCommState,
            /// with the flow-control and other flag bits packed into fBitFields, which this class
            /// never changes. Field order and sizes must match the native layout or the marshaled
            /// values land at the wrong offsets.
            /// </summary>
            public struct DCB
            {
                public Int32 DCBlength;      /* sizeof(DCB)   */
                public Int32 BaudRate;       /* 110,300,600,...,11520   */
                public Int32 fBitFields;
                public Int16 wReserved;      /* Not currently used   */
                public Int16 XonLim;         /* Transmit XON threshold   */
                public Int16 XoffLim;        /* Transmit XOFF threshold */
                public Byte ByteSize;        /* Number of bits/byte, 4-8   */
                public Byte Parity;          /* ODDPARITY(1), ..*/
                public Byte StopBits;        /*  one(0), onepointfive(1), two(2) */
                public Byte XonChar;         /* Tx and Rx XON character  */
                public Byte XoffChar;        /* Tx and Rx XOFF character */
                public Byte ErrorChar;       /* Error replacement character   */
                public Byte EofChar;         /* End of Input character */
                public Byte EvtChar;         /* Received Event character */
                public Int16 wReserved1;      /* Fill for now.   */
            }

            /// <summary>
            /// Opens a COM or LPT device by name; on failure it returns INVALID_HANDLE_VALUE (-1),
            /// not zero, which is why the wrapper compares against IntPtr.Zero - 1.
            /// </summary>
            [DllImport("kernel32.dll",EntryPoint = "CreateFile",CharSet = CharSet.Auto)]
            public static extern System.IntPtr CreateFile(
                                    String lpFileName,
                                    UInt32 dwDesiredAccess,
                                    Int32 dwShareMode,
                                    System.IntPtr lpSecurityAttributes,
                                    Int32 dwCreationDisposition,
                                    UInt32 dwFlagsAndAttributes,
                                    System.IntPtr hTemplateFile
                                    );

            [DllImport("kernel32.dll",EntryPoint = "WriteFile",CharSet = CharSet.Auto)]
            public static extern bool WriteFile(System.IntPtr hFile, byte[] lpBuffer,
               int nNumberOfBytesToWrite, out  int lpNumberOfBytesWritten,
                IntPtr lpOverlapped);

            [DllImport("kernel32.dll",EntryPoint = "ReadFile",CharSet = CharSet.Auto)]
            public static extern Boolean ReadFile(System.IntPtr hFile, Byte[] lpBuffer,
                Int32 nNumberOfBytesToRead, out Int32 lpNumberOfBytesRead,
                IntPtr lpOverlapped);

            /// <summary>
            /// GetCommState fills the DCB from the driver for the given handle; SetCommState below
            /// applies a DCB to it.
            /// </summary>
            [DllImport("kernel32.dll",EntryPoint = "GetCommState",CharSet = CharSet.Auto)]
            public static extern Boolean GetCommState(IntPtr nCid, out DCB lpDCB);

            [DllImport("kernel32.dll",EntryPoint = "SetCommState",CharSet = CharSet.Auto)]
            public static extern Boolean SetCommState(IntPtr nCid, out DCB lpDCB);

            [DllImport("kernel32.dll",EntryPoint = "CloseHandle",CharSet = CharSet.Auto )]
            public static extern Boolean CloseHandle (System.IntPtr hObject);
            
            /// <summary>
            /// Read right after a failed call to capture the Win32 error code into _idError for the
            /// log message.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetLastError", CharSet = CharSet.Auto)]
            public static extern Int32 GetLastError();

            /// <summary>
            /// Assigned in OpenPort, not in the constructor; the success branches of CreateFile,
            /// GetCommState and SetCommState log through it, so they rely on OpenPort having set it
            /// first.
            /// </summary>
            private UtilityClass utility = null;

            /// <summary>
            /// Path de log
            /// </summary>
            private string _path = string.Empty;

            /// <summary>
            /// Nombre del puerto que se va a abrir.
            /// </summary>
            private string _port = string.Empty;

            /// <summary>
            /// Puntero a puerto Serial
            /// </summary>
            private System.IntPtr _hSerialPort = IntPtr.Zero;
        
            /// <summary>
            /// Puntero a puerto Paralelo (Parece que no es necesario usarlo)
            /// </summary>
            private System.IntPtr _hParallelPort = IntPtr.Zero;

            /// <summary>
            /// Lista de baudios para comparar el valor ingresado al llenar variables.
            /// </summary>
            private List<Int32> _lstBaudios = null;

            /// <summary>
            /// Código del último error en forma numérica entera.
            /// </summary>
            private Int32 _idError = 0;

            /// <summary>
            /// Salida de entrada de datos.
            /// </summary>
            private StringBuilder _data = new StringBuilder();
        
            /// <summary>
            /// Salida de proceso del clase.
            /// </summary>
            private StringBuilder _newData = null;

            /// <summary>
            /// Stores the settings file path used for reading, output and logs, fills the allowed
            /// baud list and logs the path; the port is not touched until OpenPort.
            /// </summary>
            public PortsClass(string path)
            {
                _path = path;
                myTmpDBC = new DCB();
                FillBaudiosList();
                UtilityClass utl = new UtilityClass(path);
                utl.GuardarLog(path, "Path: ", 0, false, true);
            }

            /// <summary>
            /// Baud rates FillDataFromFile accepts; any other value, e.g. 14400, fails with
            /// WRONG_BAUDS_VALUE.
            /// </summary>
            private void FillBaudiosList()
            {
                _lstBaudios = new List<Int32>();
                _lstBaudios.Add(110);
                _lstBaudios.Add(300);
                _lstBaudios.Add(1200);
                _lstBaudios.Add(2400);
                _lstBaudios.Add(4800);
                _lstBaudios.Add(9600);
                _lstBaudios.Add(19200);
                _lstBaudios.Add(38400);
                _lstBaudios.Add(57600);
                _lstBaudios.Add(115200);
                _lstBaudios.Add(230400);
                _lstBaudios.Add(460800);
                _lstBaudios.Add(921600);
            }

            /// <summary>
            /// Each step runs only if the previous one returned true, so the first failure ends the
            /// chain; the failing step has already written its error output, so this method just
            /// returns false. A null list from ReadDataFileToList skips everything with no output
            /// from this class.
            /// </summary>
            public bool OpenPort()
            {
                bool abierto = false;
                utility = new UtilityClass(_path);
                List<string> lstDatos = null;
                lstDatos = utility.ReadDataFileToList(_path, false);
           
                if (lstDatos != null)
                {
                    if (FillDataFromFile(lstDatos))
                    {
                        // This zeroed DCB is overwritten by GetCommState before SetCommState
                        // changes it.
                        DCB myDCB = new DCB();
                        if (this.CreateFile())
                        {
                            if (this.GetCommState(ref myDCB))
                            {
                                if (this.SetCommState(ref myDCB))
                                {
                                    // "0" marks success in the output written through
                                    // GuardarSalida.
                                    _newData.AppendLine("0");
                                    utility.GuardarSalida(_newData, _data,string.Empty, false);
                                    abierto = true;
                                }
                            }
                        }
                    }
                }
                return abierto;
            }

            /// <summary>
            /// When the four requested settings already equal the port's current values, the native
            /// call is skipped and true is returned. Otherwise they are copied over the DCB read
            /// from the port and applied. Example: port at 9600, 8 bits, no parity, one stop bit,
            /// and the file asks for the same, so nothing is written.
            /// </summary>
            private bool SetCommState(ref DCB myDCB)
            {
                bool asignado = false;
                UtilityClass utl;
                try
                {
                    // Uses the non-short-circuit | so all four comparisons run; any single
                    // difference triggers the write.
                    if (myDCB.BaudRate != myTmpDBC.BaudRate | myDCB.ByteSize != myTmpDBC.ByteSize | myDCB.Parity != myTmpDBC.Parity | myDCB.StopBits != myTmpDBC.StopBits)
                    {
                        utl = new UtilityClass(_path);
                        myDCB.BaudRate = myTmpDBC.BaudRate;
                        myDCB.ByteSize = myTmpDBC.ByteSize;
                        myDCB.Parity = myTmpDBC.Parity;
                        myDCB.StopBits = myTmpDBC.StopBits;
                        asignado = PortsClass.SetCommState(_hSerialPort,out myDCB);
                        if (!asignado)
                        {
                            _idError = PortsClass.GetLastError();
                            utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.SET_COMM_STATE_ERR)), _data, string.Empty, false);
                            utl.GuardarLog(string.Format("No se pueden asignar parametros al puerto {0}, error {1}.", this._port,this._idError), UtilityClass.ERRORES.SET_COMM_STATE_ERR.ToString(), (int)UtilityClass.ERRORES.SET_COMM_STATE_ERR, true, true);
                        }
                        utl.GuardarLog("Se escribieron parametros al puerto.", "SetCommState: ", 0, false, true);
                    }
                    else
                    {
                        utility.GuardarLog("No se escribieron parametros al puerto al ser los mismos.", "SetCommState: ", 0, false, true);
                        asignado = true;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from marshaling or logging land here and report
                    // SET_COMM_STATE_ERR with the same output code as a native failure.
                    this._idError = PortsClass.GetLastError();
                    utl = new UtilityClass(_path);
                    utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.SET_COMM_STATE_ERR)), _data, string.Empty, false);
                    utl.GuardarLog(string.Format("Error: {0},{1} -- {2}.",this._idError, ex.Message, ex.StackTrace), UtilityClass.ERRORES.SET_COMM_STATE_ERR.ToString(), (int)UtilityClass.ERRORES.SET_COMM_STATE_ERR, true, true);
                }
                return asignado;
            }

            /// <summary>
            /// Reads the current DCB of the opened handle into myDCB. On failure it records the
            /// Win32 error, appends GET_COMM_STATE_ERR to _newData, and writes output and a log.
            /// Needs _hSerialPort from CreateFile and _newData from FillDataFromFile.
            /// </summary>
            private bool GetCommState(ref DCB myDCB)
            {
                bool leido = false;
                UtilityClass utl;
                try
                {
                    leido = PortsClass.GetCommState(_hSerialPort, out myDCB);
                    if (!leido)
                    {
                        _idError = PortsClass.GetLastError();
                        utl = new UtilityClass(_path);
                        utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.GET_COMM_STATE_ERR)), _data, string.Empty, false);
                        utl.GuardarLog(string.Format("No se puede recuperar la configuración actual del control, error {0}.",this._idError), UtilityClass.ERRORES.GET_COMM_STATE_ERR.ToString(), (int)UtilityClass.ERRORES.GET_COMM_STATE_ERR, true, true);
                    }
                    else
                    {
                        utility.GuardarLog("Se leyeron parametros del puerto.", "GetCommState: ", 0, false, true);
                        leido = true;
                    }
                }
                catch (Exception ex)
                {
                    this._idError = GetLastError();
                    utl = new UtilityClass(_path);
                    utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.GET_COMM_STATE_ERR)), _data, string.Empty, false);
                    utl.GuardarLog(string.Format("Error: {0},{1} -- {2}.",this._idError, ex.Message, ex.StackTrace), UtilityClass.ERRORES.GET_COMM_STATE_ERR.ToString(), (int)UtilityClass.ERRORES.GET_COMM_STATE_ERR, true, true);
                }
                return leido;
            }

            /// <summary>
            /// Opens _port with read and write access and no sharing, storing the handle in
            /// _hSerialPort. A failed open is detected by the -1 handle and reported as
            /// NO_FILE_HANDLER, as is any exception.
            /// </summary>
            private bool CreateFile()
            {
                bool creado = false;
                UtilityClass utl;
                try
                {
                    _hSerialPort = PortsClass.CreateFile(_port, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
                    if (_hSerialPort == IntPtr.Zero - 1)
                    {
                        utl = new UtilityClass(_path);
                        utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.NO_FILE_HANDLER)), _data, string.Empty, false);
                        utl.GuardarLog(string.Format("No se puede obtener un identificador para el puerto {0}.",this._port), UtilityClass.ERRORES.NO_FILE_HANDLER.ToString(), (int)UtilityClass.ERRORES.NO_FILE_HANDLER, true, true);
                    }
                    else
                    {
                        utility.GuardarLog("Se creo el archivo del puerto.", "CreateFile: ", 0, false, true);
                        creado = true;
                    }
                }
                catch (Exception ex)
                {
                    utl = new UtilityClass(_path);
                    utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.NO_FILE_HANDLER)), _data, string.Empty, false);
                    utl.GuardarLog(string.Format("Error: {0} -- {1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.NO_FILE_HANDLER.ToString(), (int)UtilityClass.ERRORES.NO_FILE_HANDLER, true, true);
                }
                return creado;
            }

            private bool FillDataFromFile(List<string> lstDatos)
            {
                bool llenado = false;
                UtilityClass utl;
                try
                {
                    utl = new UtilityClass(_path);
                    // _newData is created here, and later steps append their error or success
                    // codes to it, so this must run before CreateFile, GetCommState and
                    // SetCommState. Its starting content comes from MakeLinesEmpty with the input
                    // line count.
                    _newData = utl.MakeLinesEmpty(lstDatos.Count);
                    foreach (string s in lstDatos)
                    {
                        // _data keeps every input line; it is passed alongside _newData to each
                        // GuardarSalida call.
                        _data.AppendLine(s);
                    }
                    utl.GuardarLog(_data.ToString(), "Parametros de archivo:\r\n", 0, false, true);

                    // Uppercased so lowercase names such as "com1" pass the check below.
                    _port = lstDatos[0].ToUpper();
                    // Rejects names without COM or LPT. "COM3" and the device form "\\.\COM10" pass.
                    if (_port.IndexOf("COM", 0) < 0 & _port.IndexOf("LPT", 0) < 0)
                    {
                        utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.WRONG_PORT_FORMAT)), _data, string.Empty, false);
                        utl.GuardarLog(string.Format("Puerto invalido: {0}.",lstDatos[0]), UtilityClass.ERRORES.WRONG_PORT_FORMAT.ToString(), (int)UtilityClass.ERRORES.WRONG_PORT_FORMAT, true, true);
                        return llenado;
                    }
                    
                    // Int32.Parse throws on text like "9600bps", which goes to the catch; a parsed
                    // value must also be in _lstBaudios.
                    myTmpDBC.BaudRate = Int32.Parse(lstDatos[1]);
                    if (!_lstBaudios.Contains(myTmpDBC.BaudRate))
                    {
                        utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.WRONG_BAUDS_VALUE)), _data, string.Empty, false);
                        utl.GuardarLog(string.Format("Valor de baudios invalido: {0}.",lstDatos[1]), UtilityClass.ERRORES.WRONG_BAUDS_VALUE.ToString(), (int)UtilityClass.ERRORES.WRONG_BAUDS_VALUE, true, true);
                        return llenado;
                    }

                    // Accepts 5 through 8: "8" gives ByteSize 8, while "4" or "9" fail with
                    // BYTE_OUT_RANGE. Non-numeric text makes Convert.ToInt32 throw into the catch.
                    if (Convert.ToInt32(lstDatos[2]) > 4 & Convert.ToInt32(lstDatos[2]) < 9)
                        myTmpDBC.ByteSize = Convert.ToByte(lstDatos[2]);
                    else
                    {
                        utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.BYTE_OUT_RANGE)), _data, string.Empty, false);
                        utl.GuardarLog(string.Format("Bits de datos fuera del rango 5-8: {0}.", lstDatos[2]), UtilityClass.ERRORES.BYTE_OUT_RANGE.ToString(), (int)UtilityClass.ERRORES.BYTE_OUT_RANGE, true, true);
                        return llenado;
                    }

                    // Matching is case-insensitive through ToUpper, and each parity has an English
                    // and a Spanish spelling, e.g. "par" and "EVENPARITY" both give EVENPARITY
                    // (2).
                    switch (lstDatos[3].ToUpper())
                    {
                        case "EVENPARITY":
                        case "PAR": myTmpDBC.Parity = EVENPARITY; break;
                        case "ODDPARITY":
                        case "IMPAR": myTmpDBC.Parity = ODDPARITY; break;
                        case "NOPARITY":
                        case "SIN": myTmpDBC.Parity = NOPARITY; break;
                        case "SPACEPARITY":
                        case "ESPACIO": myTmpDBC.Parity = SPACEPARITY; break;
                        case "MARKPARITY":
                        case "MARCA": myTmpDBC.Parity = MARKPARITY; break;
                        default: utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.NON_EXISTING_PARITY)), _data, string.Empty, false);
                            utl.GuardarLog(string.Format("Valor de paridad inexistente :{0}.", lstDatos[3]), UtilityClass.ERRORES.NON_EXISTING_PARITY.ToString(), (int)UtilityClass.ERRORES.NON_EXISTING_PARITY, true, true);
                            return llenado;
                    }

                    // Each stop-bit setting accepts a word or a number; "1.5" must match exactly,
                    // so "1,5" falls to WRONG_STOPBIT_FORMAT.
                    switch (lstDatos[4].ToUpper())
                    {
                        case "ONESTOPBIT":
                        case "ONE":
                        case "1": myTmpDBC.StopBits = ONESTOPBIT; break;
                        case "ONEPOINTFIVESTOPBIT":
                        case "ONEPOINTFIVE":
                        case "1.5": myTmpDBC.StopBits = ONEPOINTFIVESTOPBIT; break;
                        case "TWOSTOPBIT":
                        case "TWO":
                        case "2": myTmpDBC.StopBits = TWOSTOPBIT; break;
                        default: utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.WRONG_STOPBIT_FORMAT)), _data, string.Empty, false);
                            utl.GuardarLog(string.Format("Valor de bits de parada inexistente :{0}.", lstDatos[4]), UtilityClass.ERRORES.WRONG_STOPBIT_FORMAT.ToString(), (int)UtilityClass.ERRORES.WRONG_STOPBIT_FORMAT, true, true);
                            return llenado;
                    }

                    // Reached only when all five fields parsed and passed their checks.
                    llenado = true;
                }
                catch (Exception ex)
                {
                    // A list shorter than five lines, or a parse failure, ends here and is
                    // reported as VARIABLE_FILLING_ERR.
                    utl = new UtilityClass(_path);
                    utl.GuardarSalida(_newData.AppendLine(string.Format("{0}", (int)UtilityClass.ERRORES.VARIABLE_FILLING_ERR)), _data, string.Empty, false);
                    utl.GuardarLog(string.Format("Error al llenar variables: {0}--{1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.VARIABLE_FILLING_ERR.ToString(), (int)UtilityClass.ERRORES.VARIABLE_FILLING_ERR, true, true);
                }
                return llenado;
            }

            #endregion Constructores

        }
}
