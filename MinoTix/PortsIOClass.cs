/*
 * Drives a serial device from a parameter file. InitPort reads port settings and a hex command
 * from _path, then runs SetParametersFromFile, ClosePort, OpenPort and WritePort in turn, stopping
 * at the first that returns false after that step has written its own error code. The DataReceived
 * handler runs on a SerialPort thread and shares _success, _sensar and _dataPendiente with
 * InitPort. Without sensing, a non-empty reply sets _success; with sensing, the command is resent
 * every 100 ms and each complete reply is parsed into a weight written to _pathPeso. Output pairs
 * _newData, a result code after MakeLinesEmpty lines, with the input echoed in _data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using ConsoleUtilityLibrary;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace MinoTix
{
    public class PortsIOClass
    {
        private UtilityClass utility = null;
        private string _path = string.Empty;
        private string _pathPeso = string.Empty;
        private string _port = string.Empty;
        private IntPtr _hSerialPort = IntPtr.Zero;
        private IntPtr _hParallelPort = IntPtr.Zero;
        private string _dataToWrite = string.Empty;
        private string _dataRecived = string.Empty;
        /// <summary>
        /// Received text not yet consumed; chunks are appended in both modes and trimmed, up to and
        /// including the last CR, only in sensing mode.
        /// </summary>
        private string _dataPendiente = string.Empty;
        /// <summary>
        /// Accepted baud rates filled by FillBaudiosList; SetParametersFromFile rejects any other
        /// value, e.g. 14400.
        /// </summary>
        private List<int> _lstBaudios = null;
        /// <summary>
        /// Its handlers are attached once in the constructor, so every later open of this object
        /// uses them.
        /// </summary>
        private SerialPort _portObj = new SerialPort();
        /// <summary>
        /// Set true by the handler on the first non-empty reply outside sensing mode; InitPort uses
        /// it both to report "0" and as the condition of the resend loop.
        /// </summary>
        private bool _success = false;
        /// <summary>
        /// True when continuarSensando is exactly "1". The handler reads it to choose between
        /// acknowledging a reply and parsing a weight, and InitPort clears it briefly during the
        /// first wait.
        /// </summary>
        private bool _sensar = false;
        /// <summary>
        /// Echo of the parameter-file lines, one per line, passed as the second argument of each
        /// GuardarSalida call.
        /// </summary>
        private StringBuilder _data = new StringBuilder();
        /// <summary>
        /// Output lines built by MakeLinesEmpty from the input line count; each result or error
        /// code is appended before it is written. It stays null until MakeLinesEmpty has run.
        /// </summary>
        private StringBuilder _newData = null;
        /// <summary>
        /// Only "1" in continuarSensando enables sensing; any other value, including "true", leaves
        /// it off. The utility bound to the file path is also used by OpenPort, ClosePort and the
        /// error handler.
        /// </summary>
        public PortsIOClass(string path, string pathPeso, string continuarSensando)
        {
            _path = path;
            _pathPeso = pathPeso;
            if (continuarSensando.Equals("1"))
                _sensar = true;
            FillBaudiosList();

            utility = new UtilityClass(path);
            utility.GuardarLog(path, "Path: ", 0, false, true);

            _portObj.DataReceived += new SerialDataReceivedEventHandler(_portObj_DataReceived);
            _portObj.ErrorReceived += new SerialErrorReceivedEventHandler(_portObj_SerialErrorRecived);
        }

        /// <summary>
        /// Thirteen standard rates from 110 to 921600; this is only a lookup list, and the port's
        /// actual rate comes from the file.
        /// </summary>
        private void FillBaudiosList()
        {
            _lstBaudios = new List<int>();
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
        /// Nothing happens when the file cannot be read into a list. The process count includes the
        /// current process, so a value above 1 means another instance with the same name is
        /// running; that case writes result "0" without touching the port.
        /// </summary>
        public void InitPort()
        {
            Process procesoActual = Process.GetCurrentProcess();
            Process[] procesos = Process.GetProcessesByName(procesoActual.ProcessName);
            List<string> lstDatos = null;

            lstDatos = utility.ReadDataFileToList(_path, false);

            if (lstDatos != null)
            {
                //Si existe la aplicación corriendo, no hacer nada.
                if (procesos.Length > 1)
                {
                    _newData = utility.MakeLinesEmpty(lstDatos.Count);
                    _newData.AppendLine("0");
                    foreach (string s in lstDatos)
                    {
                        _data.AppendLine(s);
                    }
                    utility.GuardarSalida(_newData, _data, string.Empty, false);
                    utility.GuardarLog(string.Format("Salida Guardada 0"), "Sin Error", 0, false, true);
                }
                else
                {
                    // Each step in this chain returns false after writing its own error code, so
                    // only the first failure is reported and the later steps are skipped.
                    if (SetParametersFromFile(lstDatos))
                    {
                        if (ClosePort())
                        {
                            if (OpenPort())
                            {
                                if (WritePort())
                                {
                                    // Clearing _sensar for the 200 ms wait makes the handler take
                                    // its non-sensing branch for the first reply, the only place
                                    // _success becomes true; the saved value is restored
                                    // afterwards.
                                    bool sensar = _sensar;
                                    if (_sensar) _sensar = false;
                                    Thread.Sleep(200);
                                    _sensar = sensar;
                                    // If no non-empty reply arrives within 200 ms, _success stays
                                    // false, so no "0" is written and the sensing loop below does
                                    // not run.
                                    if (_success)
                                    {
                                        _newData.AppendLine("0");
                                        utility.GuardarSalida(_newData, _data, string.Empty, false);
                                        utility.GuardarLog(string.Format("Salida Guardada 0"), "Sin Error", 0, false, true);
                                    }
                                    if (_sensar)
                                    {
                                        try
                                        {
                                            // The handler's sensing branch never clears _success,
                                            // so this loop resends the command every 100 ms until
                                            // a step in it throws; replies are handled meanwhile
                                            // on the event thread.
                                            while (_success)
                                            {
                                                Encoding encoding = Encoding.GetEncoding(1252);
                                                // The command bytes are rebuilt on each pass from
                                                // _dataToWrite, in the same way as in WritePort.
                                                byte[] bytesComando = encoding.GetBytes(utility.HexString2Ascii(_dataToWrite));
                                                _portObj.Write(bytesComando, 0, bytesComando.Length);
                                                Thread.Sleep(100);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure is shown in a message box and ends the
                                            // loop by clearing _success.
                                            MessageBox.Show(string.Format("{0}--{1}", ex.Message, ex.StackTrace));
                                            _success = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                        
                }
            }
        }
        /// <summary>
        /// Converts the hex text with HexString2Ascii and encodes the result as Windows-1252, a
        /// single-byte code page, so each character is sent as one byte. The conversion runs before
        /// the try, so an exception from it is not caught here and propagates out of InitPort.
        /// </summary>
        private bool WritePort()
        {
            bool correcto = false;
            UtilityClass u = new UtilityClass(_path);
            Encoding encoding = Encoding.GetEncoding(1252);
            byte[] bytesComando = encoding.GetBytes(u.HexString2Ascii(_dataToWrite));
            try
            {
                _portObj.Write(bytesComando, 0, bytesComando.Length);
                u.GuardarLog(string.Format("Escritura en puerto,{0}", _dataToWrite), "WritePort: ", 0, false, true);
                correcto = true;
            }
            catch (Exception ex)
            {
                // On a write failure the Error_EscribiendoPuerto number is appended to _newData
                // and written; ToString("D") gives the enum's value as decimal digits, e.g. a
                // member worth 7 gives "7".
                u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_EscribiendoPuerto.ToString("D"))), _data, string.Empty, false);
                u.GuardarLog(string.Format("Error:{0} -- {1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_EscribiendoPuerto.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_EscribiendoPuerto), true, true);
            }
            return correcto;
        }
        /// <summary>
        /// Opens with the settings SetParametersFromFile assigned; an exception from Open, e.g.
        /// when the port is absent or already in use, becomes the Error_AbriendoPuerto code.
        /// </summary>
        private bool OpenPort()
        {
            bool correcto = false;
            try
            {
                _portObj.Open();
                utility.GuardarLog("Puerto abierto.", "OpenPort: ", 0, false, true);
                correcto = true;
            }
            catch (Exception ex)
            {
                UtilityClass u = new UtilityClass(_path);
                u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_AbriendoPuerto.ToString("D"))), _data, string.Empty, false);
                u.GuardarLog(string.Format("Error: {0} -- {1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_AbriendoPuerto.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_AbriendoPuerto), true, true);
            }
            return correcto;
        }
        /// <summary>
        /// Closes only an open port, so on a fresh object it just logs and returns true; InitPort
        /// calls it so that OpenPort starts from a closed port.
        /// </summary>
        private bool ClosePort()
        {
            bool correcto = false;
            try
            {
                if (_portObj.IsOpen)
                    _portObj.Close();
                utility.GuardarLog("Puerto cerrado.", "ClosePort: ", 0, false, true);
                correcto = true;
            }
            catch (Exception ex)
            {
                UtilityClass u = new UtilityClass(_path);
                u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_CerrandoPuerto.ToString("D"))), _data, string.Empty, false);
                u.GuardarLog(string.Format("Error: {0} -- {1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_CerrandoPuerto.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_CerrandoPuerto), true, true);
            }
            return correcto;
        }
        /// <summary>
        /// Reads the file lines by position: 0 port name, 1 baud rate, 2 data bits, 3 parity, 4
        /// stop bits, 5 handshake, 6 hex command. Each invalid field writes its own error code and
        /// returns false. Fewer than 7 lines, or a non-numeric baud rate or data-bits value, throw
        /// inside the try and end in the Error_Parametros code.
        /// </summary>
        private bool SetParametersFromFile(List<string> lstDatos)
        {
            bool correcto = false;
            UtilityClass u = null;
            try
            {
                u = new UtilityClass(_path);
                // On this path _data is filled only here, so the echo holds each file line once.
                _newData = u.MakeLinesEmpty(lstDatos.Count);
                foreach (string s in lstDatos)
                {
                    _data.AppendLine(s);
                }
                u.GuardarLog(_data.ToString(), "Parametros de archivo:\r\n", 0, false, true);
                // Upper-cased, so "com3" is stored as "COM3".
                _portObj.PortName = lstDatos[0].ToUpper();
                if (_portObj.PortName.IndexOf("COM", 0) > 0 | _portObj.PortName.IndexOf("LPT", 0) > 0)
                {
                    u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_PuertoSerial.ToString("D"))), _data, string.Empty, false);
                    u.GuardarLog(string.Format("Puerto invalido: {0}.", lstDatos[0]), UtilityClass.ERRORES.Error_PuertoSerial.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_PuertoSerial), true, true);
                    return correcto;
                }

                // Assigned before the list check, e.g. "9600" passes while "14400" parses but is
                // then rejected, leaving that rate on the port object when false is returned.
                _portObj.BaudRate = (int.Parse(lstDatos[1]));
                if (!_lstBaudios.Contains(_portObj.BaudRate))
                {
                    u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_Baudios.ToString("D"))), _data, string.Empty, false);
                    u.GuardarLog(string.Format("Valor de baudios invalido: {0}.", lstDatos[1]), UtilityClass.ERRORES.Error_Baudios.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_Baudios), true, true);
                    return correcto;
                }

                // Both comparisons use the non-short-circuit &, so both conversions run; only 5 to
                // 8 pass, e.g. "8" is accepted and "9" rejected.
                if (Convert.ToInt32(lstDatos[2]) > 4 & Convert.ToInt32(lstDatos[2]) < 9)
                    _portObj.DataBits = Convert.ToByte(lstDatos[2]);
                else
                {
                    u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_ParametrosFuera.ToString("D"))), _data, string.Empty, false);
                    u.GuardarLog(string.Format("Bits de datos fuera del rango 5-8: {0}.", lstDatos[2]), UtilityClass.ERRORES.Error_ParametrosFuera.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ParametrosFuera), true, true);
                    return correcto;
                }

                // Parity accepts an English enum-style name or a Spanish word in any case, e.g.
                // "par" and "EvenParity" both give Parity.Even.
                switch (lstDatos[3].ToUpper())
                {
                    case "EVENPARITY":
                    case "PAR":
                        _portObj.Parity = Parity.Even;
                        break;
                    case "ODDPARITY":
                    case "IMPAR":
                        _portObj.Parity = Parity.Odd;
                        break;
                    case "NOPARITY":
                    case "SIN":
                        _portObj.Parity = Parity.None;
                        break;
                    case "SPACEPARITY":
                    case "ESPACIO":
                        _portObj.Parity = Parity.Space;
                        break;
                    case "MARKPARITY":
                    case "MARCA":
                        _portObj.Parity = Parity.Mark;
                        break;
                    default:
                        u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_ParametrosTipo.ToString("D"))), _data, string.Empty, false);
                        u.GuardarLog(string.Format("Valor de paridad inexistente :{0}.", lstDatos[3]), UtilityClass.ERRORES.Error_ParametrosTipo.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_ParametrosTipo), true, true);
                        return correcto;
                }

                // Stop bits accept a long name, a short name or a number such as "1.5"; the text
                // must match exactly after upper-casing, so "1.50" is rejected.
                switch (lstDatos[4].ToUpper())
                {
                    case "ZEROSTOPBIT":
                    case "ZERO":
                    case "0":
                        _portObj.StopBits = StopBits.None;
                        break;
                    case "ONESTOPBIT":
                    case "ONE":
                    case "1":
                        _portObj.StopBits = StopBits.One;
                        break;
                    case "ONEPOINTFIVESTOPBIT":
                    case "ONEPOINTFIVE":
                    case "1.5":
                        _portObj.StopBits = StopBits.OnePointFive;
                        break;
                    case "TWOSTOPBIT":
                    case "TWO":
                    case "2":
                        _portObj.StopBits = StopBits.Two;
                        break;
                    default:
                        u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_BitsParada.ToString("D"))), _data, string.Empty, false);
                        u.GuardarLog(string.Format("Valor de bits de parada inexistente :{0}.", lstDatos[4]), UtilityClass.ERRORES.Error_BitsParada.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_BitsParada), true, true);
                        return correcto;
                }

                // Unlike the other fields, an unknown handshake value is not an error and falls
                // back to Handshake.None.
                switch (lstDatos[5].ToUpper())
                {
                    case "NINGUNO":
                        _portObj.Handshake = Handshake.None;
                        break;
                    case "RTS":
                        _portObj.Handshake = Handshake.RequestToSend;
                        break;
                    case "RTSXONXOFF":
                        _portObj.Handshake = Handshake.RequestToSendXOnXOff;
                        break;
                    case "XONXOFF":
                        _portObj.Handshake = Handshake.XOnXOff;
                        break;
                    default:
                        _portObj.Handshake = Handshake.None;
                        break;
                }

                // Only presence is checked here; the hex text is converted later in WritePort.
                if (!string.IsNullOrEmpty(lstDatos[6]))
                {
                    _dataToWrite = lstDatos[6];
                }
                else
                {
                    u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_DatoHexadecimal.ToString("D"))), _data, string.Empty, false);
                    u.GuardarLog(string.Format("Valor a escribir hexadecimal inexistente o nulo:{0}.", lstDatos[6]), UtilityClass.ERRORES.Error_DatoHexadecimal.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_DatoHexadecimal), true, true);
                    return correcto;
                }

                correcto = true;
            }
            catch (Exception ex)
            {
                // Error_Parametros covers any exception in the steps above, including missing
                // lines and failed number parsing.
                u = new UtilityClass(_path);
                u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_Parametros.ToString("D"))), _data, string.Empty, false);
                u.GuardarLog(string.Format("Error al llenar variables: {0}--{1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.Error_Parametros.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_Parametros), true, true);                
            }

            return correcto;
        }

        /// <summary>
        /// Called on a SerialPort thread for each batch of received data; it reads _sensar and
        /// writes _success and _dataPendiente, which InitPort also uses.
        /// </summary>
        void _portObj_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // ReadExisting returns only what is buffered now, so a reply can come in several
            // events: the parts are kept until the reply's CR arrives.
            _dataRecived = _portObj.ReadExisting();
            // Appended in both modes, so a reply that arrives during the first 200 ms wait stays
            // pending, and its complete part can be parsed by the first sensing event.
            _dataPendiente += _dataRecived;
            if (!_sensar)
            {
                UtilityClass u = new UtilityClass(_path);
                u.GuardarLog(string.Format("Dato recibido,{0}", _dataRecived), "DataReceived: ", 0, false, true);
                // Any non-empty chunk counts as success; its content is not checked.
                if (!string.IsNullOrEmpty(_dataRecived))
                {
                    u.GuardarLog(string.Format("Dato recibido success {0}.", _dataRecived), "DataRecived: ", 0, false, true);
                    _success = true;
                }
                else 
                {
                    // An empty read reports the Error_DatoVacio code to the output and the log.
                    u.GuardarSalida(_newData.AppendLine(string.Format("{0}", UtilityClass.ERRORES.Error_DatoVacio.ToString("D"))), _data, string.Empty, true);
                    u.GuardarLog(string.Format("No se ha recibido dato alguno del puerto, verifique conexiones o parametro hexadecimal."), UtilityClass.ERRORES.Error_DatoVacio.ToString(), Convert.ToInt32(UtilityClass.ERRORES.Error_DatoVacio), true, true);
                }
            }
            else
            {
                // Only the last whole reply is read; the rest waits for the next event.
                int fin = _dataPendiente.LastIndexOf('\r');
                // Without a CR there is no complete reply yet, so the text stays pending.
                if (fin < 0) return;
                // Example: pending "12.5\r13.0\r1" puts fin at the second CR, takes "13.0" as the
                // reply and leaves "1" pending; pending "\r\r" gives an empty reply and writes
                // Peso=0.00.
                _dataRecived = _dataPendiente.Substring(0, fin).Split('\r').Last();
                _dataPendiente = _dataPendiente.Substring(fin + 1);
                if (!string.IsNullOrEmpty(_dataRecived))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("[SENSAR]");
                    bool _isEntero = true;
                    string Entero = string.Empty;
                    string Decimal = string.Empty;
                    // Digits before the first '.' form the integer part and digits after it the
                    // decimals. Any other character, such as a sign, space or unit, is skipped,
                    // and a second '.' changes nothing. Example: " +012.50kg" gives "012" and
                    // "50".
                    for (int i = 0; i < _dataRecived.Length; i++)
                    {
                        string ch = _dataRecived.Substring(i, 1);
                        try
                        {
                            if (ch.Equals("."))
                                _isEntero = false;
                            else
                            {
                                int result = 0;
                                if (int.TryParse(ch, out result))
                                {
                                    if (_isEntero)
                                        Entero += result;
                                    else
                                        Decimal += result;
                                }
                            }
                        }
                        catch (Exception exs) { }
                    }
                    // With no integer digits the part is "0", and with no decimals it is "00", so
                    // "7" yields Peso=7.00 but "7.5" yields Peso=7.5, as decimals are not padded.
                    if (string.IsNullOrEmpty(Entero))
                        Entero = "0";
                    if (string.IsNullOrEmpty(Decimal))
                        Decimal = "00";
                    try
                    {
                        // Convert.ToInt32 drops leading zeros, e.g. "012" becomes 12. An integer
                        // part above Int32.MaxValue throws, the exception is discarded and the
                        // file keeps its previous content; otherwise WriteAllText replaces the
                        // whole file.
                        sb.AppendFormat("Peso={0}.{1}", Convert.ToInt32(Entero), Decimal);
                        File.WriteAllText(_pathPeso, sb.ToString());
                    }
                    catch (Exception ex) { }
                }
                else
                {
                    // An empty reply writes a zero weight instead of leaving the last value in the
                    // file.
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("[SENSAR]");
                        sb.AppendLine("Peso=0.00");
                        File.WriteAllText(_pathPeso, sb.ToString());
                    }
                    catch (Exception ex) { }
                }
            }
        }

        /// <summary>
        /// Only logs the error type; it neither closes the port nor writes a result code.
        /// </summary>
        void _portObj_SerialErrorRecived(object sender, SerialErrorReceivedEventArgs e)
        {
            utility.GuardarLog(string.Format("Error: {0}. {1}", e.EventType.ToString(), e.ToString()), "ERROR", 0, false, true);
        }
    }
}
