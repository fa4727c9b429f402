/*
 * Gets the current time from public daytime servers, converts it into one system time zone and
 * writes either the date and time or an error code through UtilityClass. GetRealTime drives the
 * run. It resolves the zone, asks up to five servers in random order for UTC, converts the first
 * healthy answer and keeps it in TargetTime. Each step that fails writes its own error output, so
 * a run makes exactly one GuardarSalida call. The four-slot _respuesta array is shared by all
 * methods and carries the status passed to GuardarSalida.
 */
using System;
using ConsoleUtilityLibrary;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Linq;

namespace MinoTix
{
    public class GetWorldTimeClass
    {
        #region Variables globales
        /// <summary>
        /// System time zone id handed to TimeZoneInfo.FindSystemTimeZoneById; an id the machine
        /// does not know ends the run with ERR_GETTIME_ERRORZONE.
        /// </summary>
        private string _idTimeZone;

        /// <summary>
        /// Set only when GetTimeZoneInfo succeeds; ConvertTime reads it, so the lookup must run
        /// first.
        /// </summary>
        private TimeZoneInfo _timeZone;
        
        /// <summary>
        /// Holds the converted time and stays at default(DateTime), which equals DateTime.MinValue,
        /// until GetRealTime returns true.
        /// </summary>
        private DateTime _targetTime;

        /// <summary>
        /// On failure slot 0 is "false" and slot 1 the numeric error code; on success slots 0 to 2
        /// are emptied; slot 3 is never assigned here.
        /// </summary>
        private string[] _respuesta = new string[4];
        
        private string _nomFileSalida = string.Empty;

        private UtilityClass _utility = null;
        #endregion
        #region Constructor
        public GetWorldTimeClass(string idTimeZone, string nomArchivoSalida)
        {
            _idTimeZone = idTimeZone;
            _nomFileSalida = nomArchivoSalida;
            _utility = new UtilityClass(_nomFileSalida);
        }

        public GetWorldTimeClass(string nomArchivoSalida)
        {
            _idTimeZone = "Central Standard Time (Mexico)";
            _nomFileSalida = nomArchivoSalida;
            _utility = new UtilityClass(_nomFileSalida);
        }
        #endregion

        #region Propiedades
        public DateTime TargetTime
        {
            get{ return _targetTime; }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Returns true only when the zone lookup, a server answer and the conversion all succeed;
        /// only then are the Fecha= and Hora= lines written, using the current culture's short date
        /// and time patterns.
        /// </summary>
        public bool GetRealTime() {
            bool res = false;

            // A failed lookup has already written its own error output, so nothing more is written
            // on that path.
            if (GetTimeZoneInfo()) {
                DateTime fastest = GetFastestNISTDate();
                // MinValue is what GetFastestNISTDate returns when no server gave a usable healthy
                // reply.
                if (DateTime.MinValue != fastest)
                {
                    // ConvertTime writes its own error output when it fails, so only success is
                    // handled here.
                    if (ConvertTime(fastest))
                    {
                        res = true;
                        _respuesta[0] = string.Empty;
                        _respuesta[1] = string.Empty;
                        _respuesta[2] = string.Empty;
                        StringBuilder sbResp = new StringBuilder();
                        sbResp.AppendLine(string.Format("Fecha={0}", TargetTime.ToShortDateString()));
                        sbResp.AppendLine(string.Format("Hora={0}", TargetTime.ToShortTimeString()));
                        _utility.GuardarSalida(_respuesta, sbResp, _nomFileSalida, true);
                    }
                }
                else {
                    _utility.GuardarLog(string.Format("Problema al obtener la hora de los servidores."), UtilityClass.ERRORES.ERR_GETTIME_ERRORSERV.ToString(), (int)UtilityClass.ERRORES.ERR_GETTIME_ERRORSERV, true, true);
                    _respuesta[0] = "false";
                    _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_GETTIME_ERRORSERV).ToString();
                    _utility.GuardarSalida(_respuesta, new StringBuilder(), _nomFileSalida, true);
                }
            }

            return res;
        }

        private bool GetTimeZoneInfo() {
            
            bool res = false;

            try
            {
                // Throws TimeZoneNotFoundException for an unknown id and InvalidTimeZoneException
                // for corrupt zone data; both are logged and written the same way below.
                _timeZone = TimeZoneInfo.FindSystemTimeZoneById(_idTimeZone);
                res = true;
            }
            catch (TimeZoneNotFoundException ex)
            {
                _utility.GuardarLog(string.Format("Problema al obtener info de la zona {0}, {1}--{2}", _idTimeZone, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE.ToString(), (int)UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), _nomFileSalida, true);
            }
            catch (InvalidTimeZoneException ex)
            {
                _utility.GuardarLog(string.Format("Problema al obtener info de la zona {0}, {1}--{2}", _idTimeZone, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE.ToString(), (int)UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_GETTIME_ERRORZONE).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), _nomFileSalida, true);
            }

            return res;
        }

        /// <summary>
        /// Connects over TCP to port 13, the daytime protocol, on up to five servers one after
        /// another. It parses the first reply whose health field is 0 and returns that time as
        /// machine-local time, or DateTime.MinValue when every attempt failed, timed out with an
        /// exception or was unhealthy.
        /// </summary>
        private DateTime GetFastestNISTDate()
        {
            DateTime dt = DateTime.MinValue;

            string[] NIST_servers = {   "nist1-ny.ustiming.org",
                                        "nist1-nj.ustiming.org",
                                        "nist1-pa.ustiming.org",
                                        "time-c.nist.gov",
                                        "nist1.aol-va.symmetricom.com", 
                                        "nist1-atl.ustiming.org", 
                                        "nist1.columbiacountyga.gov",
                                        "nist1-chi.ustiming.org", 
                                        "nist.expertsmi.com",
                                        "nist.netservicesgroup.com"};
            // appSettings "ServidoresHora" (separados por ',' o ';') reemplaza la lista anterior.
            string servidores = System.Configuration.ConfigurationManager.AppSettings["ServidoresHora"];
            // A setting such as "x, y;z" becomes the three trimmed names x, y and z; a missing or
            // empty setting keeps the built-in list.
            if (!string.IsNullOrEmpty(servidores))
                NIST_servers = servidores.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();

            Random rnd = new Random();

            // Sorting on random keys shuffles the list, and Take caps the attempts: a three-name
            // list gets three tries and a ten-name list gets five.
            foreach (string server in NIST_servers.OrderBy(x => rnd.NextDouble()).Take(5))
            {
                try
                {
                    string reply = string.Empty;
                    // A daytime server sends its line and closes the connection, which is what
                    // lets ReadToEnd return.
                    using (StreamReader sr = new StreamReader(new TcpClient(server, 13).GetStream()))
                    {
                        reply = sr.ReadToEnd();
                    }
                    if (!string.IsNullOrEmpty(reply))
                    {
                        string[] tokens = reply.Split(' ');

                        // Split on single spaces, token 1 is the YY-MM-DD date, token 2 the
                        // HH:MM:SS time and token 5 the health flag; a reply with fewer than six
                        // tokens is skipped.
                        if (tokens.Length >= 6)
                        {
                            string health = tokens[5];
                            // Any health value other than "0" moves on to the next server.
                            if (health == "0")
                            {
                                string[] utc_parts = tokens[1].Split('-');
                                string[] time_parts = tokens[2].Split(':');

                                // The year comes as two digits, so 2000 is added; a time token of
                                // 12:30:45 gives hour 12, minute 30 and second 45. A malformed
                                // token throws, the empty catch swallows it and the next server is
                                // tried.
                                DateTime UTC = new DateTime(2000 + Convert.ToInt32(utc_parts[0]),
                                                      Convert.ToInt32(utc_parts[1]),
                                                      Convert.ToInt32(utc_parts[2]),
                                                      Convert.ToInt32(time_parts[0]),
                                                      Convert.ToInt32(time_parts[1]),
                                                      Convert.ToInt32(time_parts[2]));

                                // The built value has Kind Unspecified, which ToLocalTime treats
                                // as UTC, so the result is the machine's local time with Kind
                                // Local.
                                dt = UTC.ToLocalTime();
                                return dt;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return dt;
        }

        /// <summary>
        /// Converts the local-kind value into _timeZone and stores it in _targetTime. Any exception
        /// is logged and written as ERR_GETTIME_ERRORCONV and the method returns false.
        /// </summary>
        private bool ConvertTime(DateTime timeToConvert) {
            bool res = false;
            
            try {
                _targetTime = TimeZoneInfo.ConvertTime(timeToConvert, _timeZone); //Nos trae la hora transformada a la del país especificado
                res = true;
            }
            catch (Exception) {
                _utility.GuardarLog(string.Format("Problema al convertir la hora a {0}.", _timeZone.Id), UtilityClass.ERRORES.ERR_GETTIME_ERRORCONV.ToString(), (int)UtilityClass.ERRORES.ERR_GETTIME_ERRORCONV, true, true);
                _respuesta[0] = "false";
                _respuesta[1] = ((int)UtilityClass.ERRORES.ERR_GETTIME_ERRORCONV).ToString();
                _utility.GuardarSalida(_respuesta, new StringBuilder(), _nomFileSalida, true);
            }

            return res;
        }
        #endregion
    }
}
