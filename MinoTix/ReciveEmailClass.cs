/*
 * Downloads mail from a POP3 mailbox with OpenPop and saves each message as a text file in an
 * output folder, optionally keeping only messages whose subject contains a filter text.
 * ReciveEmail drives the run. It checks the output folder, loads the server, port, user, password,
 * SSL flag and filter from a parameter file when one was given, then logs in and collects messages
 * into _lstMsgs. Every failure logs its error and passes GuardarSalida three line breaks and an
 * error code, along with the parameter file's contents. A run that saves messages passes the same
 * layout with 0. _lstMsgs becomes null after a read failure and otherwise keeps growing across
 * calls.
 */
using System;
using System.Collections.Generic;
using ConsoleUtilityLibrary;
using System.Text;
using OpenPop.Pop3;
using OpenPop.Pop3.Exceptions;
using OpenPop.Mime.Header;
using OpenPop.Mime.Decode;//para decodificar texto
using OpenPop.Mime;
using System.Linq;

namespace MinoTix
{
    public class ReciveEmailClass
    {
        #region Variables globales
        /// <summary>
        /// Set by the five-argument constructor or by LlenarDatosLista from the parameter file.
        /// </summary>
        private int _port = 0;

        private string _host = string.Empty;

        /// <summary>
        /// Only the parameter file can turn SSL on, by giving "1"; the five-argument constructor
        /// leaves it false.
        /// </summary>
        private bool _ssl = false;

        private string _username = string.Empty;

        private string _password = string.Empty;

        /// <summary>
        /// _pathFile stays empty with the five-argument constructor, and an empty value skips
        /// reading a parameter file.
        /// </summary>
        private string _pathFile = string.Empty, _pathSalida = string.Empty;
        
        /// <summary>
        /// Filled by HeadersFromAndSubject; it is set to null when reading fails, which GetMessages
        /// reports as false.
        /// </summary>
        private List<Message> _lstMsgs = new List<Message>();

        private UtilityClass _utility = null;
        
        /// <summary>
        /// Labels of the six parameter-file entries, in the order the entries must appear. The
        /// count sets how many entries LlenarDatosLista reads, and a label names an empty entry in
        /// the log.
        /// </summary>
        private string[] _valorListaDatos = new string[6] { "SERVIDOR", "PUERTO", "USUARIO", "CONTRASEÑA", "SSL", "PALABRAS FILTRO" };

        /// <summary>
        /// Upper-cased subject filter; when it is empty, every message is taken.
        /// </summary>
        private StringBuilder _sbFiltro = new StringBuilder();
        #endregion

        #region Constructor
        /// <summary>
        /// The connection values are read later, in ReciveEmail, from pathFile; an output path of
        /// "_" counts as none, which makes ValidarSalida fail.
        /// </summary>
        public ReciveEmailClass(string pathFile, string pathSalida) {
            _pathFile = pathFile;
            
            _utility = new UtilityClass(_pathFile);
            
            _pathSalida = pathSalida == "_" ? string.Empty : pathSalida;
        }

        /// <summary>
        /// With this constructor SSL stays off, no subject filter is applied and _utility stays
        /// null.
        /// </summary>
        public ReciveEmailClass(int puerto, string servidor, string password, string user, string pathSalida)
        {
            _pathSalida = pathSalida == "_" ? string.Empty : pathSalida;
            _port = puerto;
            _host = servidor;
            _username = user;
            _password = password;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Returns true only when at least one message was fetched and the files were saved; zero
        /// messages returns false and writes no result. metodo selects the fetch mode, and only
        /// "HEADER" fetches anything.
        /// </summary>
        public bool ReciveEmail(string metodo)
        {
            bool res = false;

            List<string> lstDatos = null;

            if (ValidarSalida())
            {
                // Skipped when no parameter file was given, so the values from the constructor are
                // kept.
                if (!string.IsNullOrEmpty(_pathFile))
                {
                    lstDatos = _utility.ReadDataFileToList(_pathFile, true);

                    // A null list means the parameter file could not be read and the run ends with
                    // false; LlenarDatosLista reports its own errors.
                    if (lstDatos != null)
                    {
                        if (!LlenarDatosLista(lstDatos)) return false;
                    }
                    else return false;
                }

                if (GetMessages(metodo))
                {
                    // A rejected login also leaves the list empty here, and LoginToServer has
                    // already reported it.
                    if (_lstMsgs.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(_pathSalida))
                        {
                            UtilityClass utility;
                            foreach (Message msg in _lstMsgs)
                            {
                                utility = new UtilityClass();
                                // A message that came only as Bcc has no To: its file takes the mailbox's user.
                                OpenPop.Mime.Header.RfcMailAddress addrTo = msg.Headers.To.FirstOrDefault();
                                // The file name is the recipient address with forbidden characters
                                // replaced, followed by the ConvFecha and ConvHora texts. Two
                                // messages to the same address get the same name when those texts
                                // match. The body is the first plain-text part, empty when there
                                // is none.
                                utility.GuardarSalida(new StringBuilder(string.Format("REMITENTE:{0}\r\nASUNTO:{1}\r\nCUERPO:{2}", msg.Headers.From, msg.Headers.Subject, FindPlainTextInMessage(msg).ToString())), new StringBuilder(), string.Format(@"{0}\{1} {2} {3}.txt", _pathSalida, NombreArchivo(addrTo != null ? addrTo.Address : _username), utility.ConvFecha(false), utility.ConvHora('-')), true);
                            }
                            // Without a parameter file (the constructor with server and account) there is no file for the result.
                            if (_utility != null) _utility.GuardarSalida(new StringBuilder("\r\n \r\n \r\n0"), _utility.ReadDataFile(_pathFile), string.Empty, true);
                            res = true;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Fails when the output path is empty or ValidaPath rejects it, writing and logging
        /// ERR_MAIL_ERRSALIDA with the parameter file's contents; no mail is read after a failure.
        /// </summary>
        private bool ValidarSalida() {
            bool res = true;

            UtilityClass utility = new UtilityClass();

            if (!string.IsNullOrEmpty(_pathSalida))
            {
                if (!utility.ValidaPath(_pathSalida))
                {
                    utility = new UtilityClass(_pathFile);
                    utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                    utility.GuardarLog(string.Format("Error, el path de salida es erroneo o no existe: {0}", _pathSalida), UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA, true, true);
                    res = false;
                }
            }
            else
            {
                utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog("Error, el campo del path de salida esta vacio.", UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_ERRSALIDA, true, true);
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Maps entries 0 to 5 of the list onto the connection fields and returns true only when
        /// all six are non-empty and parse. Extra entries are ignored. Fewer than six entries throw
        /// inside the loop and are reported as ERR_MAIL_CAMPOVACIO.
        /// </summary>
        private bool LlenarDatosLista(List<string> lstDatos) {
            bool res = false;

            try
            {
                for (int i = 0; i < _valorListaDatos.Count(); i++)
                {
                    // The first empty entry stops the loop with false and is logged by its label;
                    // for example, an empty third entry logs USUARIO.
                    if (!string.IsNullOrEmpty(lstDatos[i]))
                    {
                        switch (i)
                        {
                            case 0:
                                _host = lstDatos[i];
                                break;
                            case 1:
                                // Int16.Parse throws for non-numeric text or values above 32767,
                                // and the catch below reports that as ERR_MAIL_CAMPOVACIO as well.
                                _port = Int16.Parse(lstDatos[i]);
                                break;
                            case 2:
                                _username = lstDatos[i];
                                break;
                            case 3:
                                _password = lstDatos[i];
                                break;
                            case 4:
                                // Only "1" enables SSL; any other value, "true" included, becomes
                                // false.
                                lstDatos[i] = lstDatos[i] == "1" ? "true" : "false";
                                _ssl = Boolean.Parse(lstDatos[i]);
                                break;
                            case 5:
                                // Upper-casing lets the filter be compared against upper-cased
                                // subjects; "_" means no filter.
                                lstDatos[i] = lstDatos[i].ToUpper() == "_" ? string.Empty : lstDatos[i].ToUpper();
                                _sbFiltro = new StringBuilder(lstDatos[i]);
                                break;
                        }
                        // res turns true only once the sixth entry has been handled without error.
                        if (i == _valorListaDatos.Count() - 1) res = true;
                    }
                    else
                    {
                        UtilityClass utility = new UtilityClass(_pathFile);
                        utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                        utility.GuardarLog(string.Format("Error, hay un campo vacio: {0}.", _valorListaDatos[i]), UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO, true, true);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al llenar datos, revisar datos del archivo, deben ser {0}: {1}--{2}.", _valorListaDatos.Count().ToString(), ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_CAMPOVACIO, true, true);
            }

            return res;
        }
        /// <summary>
        /// Returns false only when a read error set _lstMsgs to null; an unknown metodo leaves the
        /// list as it was and returns true.
        /// </summary>
        private bool GetMessages(string metodo)
        {
            switch (metodo) { 
                case "HEADER": //me trae las cabeceras de los correos y filtra segun las palabras clave
                    HeadersFromAndSubject(); 
                    break;
            }

            
            return _lstMsgs == null ? false : true;
        }

        /// <summary>
        /// Connects and authenticates. Only a rejected login and a login delay are caught here,
        /// reported as ERR_MAIL_LOGIN, and the method returns false. Connection errors propagate to
        /// the caller, where HeadersFromAndSubject reports them as ERR_MAIL_LEERHEADER.
        /// </summary>
        private bool LoginToServer(Pop3Client client) {
            bool res = false;
            try
            {
                client.Connect(_host, _port, _ssl);
                client.Authenticate(_username, _password);
                res = client.Connected;
                res = true;
            }
            catch (InvalidLoginException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LOGIN).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al conectarse al servidor pop con {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LOGIN.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LOGIN, true, true);
            }
            catch (LoginDelayException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LOGIN).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al conectarse al servidor pop con {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LOGIN.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LOGIN, true, true);
            }

            return res;
        }

        /// <summary>
        /// Fetches every message from the highest message number down to 1. Returns null when login
        /// fails; exceptions from connecting or retrieving propagate.
        /// </summary>
        private List<Message> FetchAllMessages()
        {
            List<Message> lstMsgs = null;

            using (Pop3Client client = new Pop3Client())
            {
                if (LoginToServer(client))
                {
                    int messagesCount = client.GetMessageCount();
                    lstMsgs = new List<Message>(messagesCount);

                    for (int i = messagesCount; i > 0; i--)
                    {
                        lstMsgs.Add(client.GetMessage(i));
                    }
                }
            }

            return lstMsgs;
        }

        /// <summary>
        /// Logs in and adds each message whose headers pass the filter to _lstMsgs. Any exception
        /// ends the read, is reported as ERR_MAIL_LEERHEADER and nulls the list, discarding
        /// messages already added. A rejected login leaves the list unchanged.
        /// </summary>
        private void HeadersFromAndSubject()
        {
            string lastDate = string.Empty;

            try
            {
                using (Pop3Client client = new Pop3Client())
                {
                    if (LoginToServer(client))
                    {
                        int messagesCount = client.GetMessageCount();

                        // POP3 message numbers start at 1, hence i + 1 for both the headers and
                        // the full message.
                        for (int i = 0; i < messagesCount; i++)
                        {
                            var headers = client.GetMessageHeaders(i + 1);

                            if (!string.IsNullOrEmpty(_sbFiltro.ToString()))
                            {
                                // The whole filter must appear as one substring of the subject,
                                // both upper-cased; for example, filter FACTURA matches "Re:
                                // factura 12". A message with no subject or no valid sender
                                // address is skipped.
                                if (headers.From.HasValidMailAddress && headers.Subject != null && headers.Subject.ToUpper().Contains(_sbFiltro.ToString()))
                                {
                                    _lstMsgs.Add(client.GetMessage(i + 1));
                                }
                            }
                            else _lstMsgs.Add(client.GetMessage(i + 1));
                        }
                    }
                }
            }
            catch (InvalidUseException ex) {
                // Every catch below does the same thing: writes and logs ERR_MAIL_LEERHEADER and
                // sets _lstMsgs to null.
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (PopServerException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (PopServerLockedException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (PopServerNotAvailableException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (PopServerNotFoundException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (PopClientException ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
            catch (Exception ex)
            {
                UtilityClass utility = new UtilityClass(_pathFile);
                utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER).ToString())), utility.ReadDataFile(_pathFile), string.Empty, true);
                utility.GuardarLog(string.Format("Error al leer la cabecera de los correos de {0}: {1}--{2}.", _username, ex.Message, ex.StackTrace), UtilityClass.ERRORES.ERR_MAIL_LEERHEADER.ToString(), (int)UtilityClass.ERRORES.ERR_MAIL_LEERHEADER, true, true);
                _lstMsgs = null;
            }
        }

        /// <summary>
        /// Fetches the messages whose UID is not yet in seenUids and adds each fetched UID to that
        /// same list, so the caller's list changes. The UID at index i belongs to message number i
        /// + 1. Returns null when login fails.
        /// </summary>
        private List<Message> FetchUnseenMessages(List<string> seenUids)
        {
            List<Message> messages = null;

            using (Pop3Client client = new Pop3Client())
            {
                if (LoginToServer(client))
                {
                    List<string> uids = client.GetMessageUids();
                    messages = new List<Message>();
                    for (int i = 0; i < uids.Count; i++)
                    {
                        string currentUidOnServer = uids[i];
                        if (!seenUids.Contains(currentUidOnServer))
                        {
                            Message message = client.GetMessage(i + 1);
                            messages.Add(message);
                            seenUids.Add(currentUidOnServer);
                        }
                    }
                }
            }

            return messages;
        }

        private static string NombreArchivo(string nombre)
        {
            if (string.IsNullOrEmpty(nombre)) return nombre;
            char[] invalidos = System.IO.Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder(nombre.Length);
            foreach (char c in nombre)
            {
                sb.Append(Array.IndexOf(invalidos, c) >= 0 ? '_' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decodes the first text/plain part with that part's own body encoding; a message without
        /// one, such as HTML-only mail, yields an empty builder.
        /// </summary>
        private StringBuilder FindPlainTextInMessage(Message message)
        {
            MessagePart plainTextPart = message.FindFirstPlainTextVersion();
            StringBuilder sbMsg = new StringBuilder();
            if (plainTextPart != null)
            {
                sbMsg = new StringBuilder(plainTextPart.BodyEncoding.GetString(plainTextPart.Body));
            }
            return sbMsg;
        }
        #endregion
    }
}
