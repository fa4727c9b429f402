// Stand-in de System.IO.Ports.SerialPort para Mono (MinoTix.csproj lo compila solo fuera de Windows, donde
// esta clase gana sobre la de System.dll con el aviso CS0436). El SerialPort de Mono nunca lanza DataReceived
// y no abre un pseudo-terminal (falla al poner DTR), así que PortsIO no podría leer la báscula. Solo tiene lo
// que PortsIOClass usa y trabaja sobre las mismas funciones nativas de Mono (MonoPosixHelper): abre el puerto,
// fija baudios, bits, paridad, bits de parada y control de flujo, escribe, y un hilo lee lo que llega y lanza
// DataReceived.
namespace System.IO.Ports
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal class SerialPort
    {
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern int open_serial(string portName);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern bool set_attributes(int fd, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern int write_serial(int fd, byte[] buffer, int offset, int count, int timeout);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern bool poll_serial(int fd, out int error, int timeout);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern int read_serial(int fd, byte[] buffer, int offset, int count);
        [DllImport("MonoPosixHelper", SetLastError = true)]
        static extern int close_serial(int fd);

        private int _fd = -1;
        private int _baudRate = 9600;
        private StopBits _stopBits = StopBits.One;
        private Thread _lector;
        private readonly MemoryStream _recibido = new MemoryStream();

        public string PortName { get; set; } = "COM1";
        public int BaudRate {
            get { return _baudRate; }
            set { if (value <= 0) throw new ArgumentOutOfRangeException("BaudRate"); _baudRate = value; }
        }
        /// <summary>
        /// Unlike the .NET SerialPort, which rejects data bits outside 5 to 8, this stub accepts
        /// any value. This setting and the others are read only by Open, so changing them while the
        /// port is open has no effect.
        /// </summary>
        public int DataBits { get; set; } = 8;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits {
            get { return _stopBits; }
            set { if (value == StopBits.None) throw new ArgumentOutOfRangeException("StopBits"); _stopBits = value; }
        }
        public Handshake Handshake { get; set; } = Handshake.None;
        public bool IsOpen { get { return _fd != -1; } }

        public event SerialDataReceivedEventHandler DataReceived;
#pragma warning disable 67 // un pty no da errores de trama ni de paridad
        public event SerialErrorReceivedEventHandler ErrorReceived;
#pragma warning restore 67

        public void Open()
        {
            if (IsOpen) throw new InvalidOperationException("El puerto ya está abierto.");
            int fd = open_serial(PortName);
            if (fd == -1) throw new IOException(string.Format("No se pudo abrir {0} (errno {1}).", PortName, Marshal.GetLastWin32Error()));
            if (!set_attributes(fd, _baudRate, Parity, DataBits, _stopBits, Handshake)) {
                int errno = Marshal.GetLastWin32Error();
                close_serial(fd);
                throw new IOException(string.Format("No se pudo configurar {0} (errno {1}).", PortName, errno));
            }
            _fd = fd;
            _lector = new Thread(Leer) { IsBackground = true };
            _lector.Start(fd);
        }

        public void Close()
        {
            if (!IsOpen) return;
            int fd = _fd;
            _fd = -1;
            _lector.Join();
            close_serial(fd);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen) throw new InvalidOperationException("El puerto no está abierto.");
            if (write_serial(_fd, buffer, offset, count, -1) < 0)
                throw new IOException(string.Format("Error al escribir en {0} (errno {1}).", PortName, Marshal.GetLastWin32Error()));
        }

        /// <summary>
        /// Unlike .NET, which throws InvalidOperationException when the port is closed, this stub
        /// has no open-port check. It always decodes as ASCII and has no Encoding property to
        /// change that.
        /// </summary>
        public string ReadExisting()
        {
            lock (_recibido) {
                string s = System.Text.Encoding.ASCII.GetString(_recibido.ToArray());
                _recibido.SetLength(0);
                return s;
            }
        }

        private void Leer(object puerto)
        {
            int fd = (int)puerto, error;
            byte[] buffer = new byte[4096];
            SerialDataReceivedEventArgs args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            while (_fd == fd) {
                if (!poll_serial(fd, out error, 100)) continue;
                int n = read_serial(fd, buffer, 0, buffer.Length);
                if (n <= 0) continue;
                lock (_recibido) _recibido.Write(buffer, 0, n);
                SerialDataReceivedEventHandler h = DataReceived;
                if (h != null) h(this, args);
            }
        }
    }
}
