/*
 * Sends one SMTP email, built either from a data file of twelve lines or from values passed in
 * directly. On the file path, SendEmail() reads the lines, and DoEmailMessage fills the shared
 * _msg along with the host, port, credential and SSL fields. Send then delivers _msg using those
 * fields. Send disposes _msg whatever the outcome, so every send needs a freshly built message. On
 * failure, Send and the file path log the error and write an output record carrying the numeric
 * error code, then return false rather than throwing.
 */
namespace MinoTix
{
	#region USING
	using System;
	using System.Text;
	using System.Linq;
	using System.Collections.Generic;
	using ConsoleUtilityLibrary;
	using System.Net;
	using System.Net.Mail;
	#endregion
	public class SendEmailClass
	{
		#region VARIABLES
		/// <summary>
		/// Stays 0 until DoEmailMessage reads a port; after that it keeps its value across calls on
		/// the same instance.
		/// </summary>
		private int _port = 0;
		private string _host = string.Empty;
		private bool _ssl = false;
		private string _username = string.Empty;
		private string _password = string.Empty;
		private string _addFrom = string.Empty;
		private string _path = string.Empty;

		/// <summary>
		/// Built by DoEmailMessage or by the parameter overload of SendEmail, then sent and
		/// disposed by Send.
		/// </summary>
		private MailMessage _msg = null;
		/// <summary>
		/// Set only by the path constructor. The file-driven SendEmail() uses it before any
		/// try-local replacement, so that overload requires this constructor.
		/// </summary>
		private UtilityClass utility=null;
		#endregion

		#region CONSTRUCTORES
		public SendEmailClass(string pathFile)
		{
			_path = pathFile;            
			utility=new UtilityClass(_path);
		}  

		/// <summary>
		/// Keeps _path empty and _ssl false, so messages sent through this instance never use SSL.
		/// </summary>
		public SendEmailClass(int puerto, string servidor, string password, string user)
		{
			_port = puerto;
			_host = servidor;    
			_username = user;
			_password = password;
		}  
		#endregion           

		#region METODOS PUBLICOS
		/// <summary>
		/// The body sits on the fifth line (index 4), where each | stands for a line break; for
		/// example "Hello|Regards" becomes two lines. A file with fewer than five lines fails at
		/// this index, and the catch below reports it as a send error rather than a line-count
		/// error.
		/// </summary>
		public bool SendEmail()
		{
			bool enviado = false;
			try
			{
				List<string> lstDatos = null;
				//Leer los datos del archivo
				lstDatos = utility.ReadDataFileToList(_path, true);
				lstDatos[4] = lstDatos[4].Replace("|", "\n");

				#region LLENAR PARAMETROS DEL MENSAJE
				if (DoEmailMessage(lstDatos))
				{
					if (Send())
					{
						// On success, writes an output record ending in 0 together with the data
						// file's contents.
						utility.GuardarSalida(new StringBuilder("\r\n \r\n \r\n0"),utility.ReadDataFile(_path),string.Empty, true);
						enviado=true;
					}
				}
				#endregion
			}
			catch (Exception ex)
			{
				// Builds its own UtilityClass from _path instead of using the field.
				UtilityClass utility=new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())),	utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("Exception. Error al enviar mensaje: {0}--{1}.",
										ex.Message, ex.StackTrace),
										UtilityClass.ERRORES.error_al_enviar_email.ToString(),	(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}

			return enviado;
		}

		/// <summary>
		/// emailsDestino is parsed as one single address. CC and BCC go through the collection's
		/// Add(string), which accepts comma-separated lists. Building the message is not guarded,
		/// so a malformed or empty address, a null reply, or a missing attachment file throws to
		/// the caller. Only the delivery inside Send is caught.
		/// </summary>
		public bool SendEmail(StringBuilder emailsDestino, StringBuilder emailsCC, StringBuilder emailsCCO, string emailEnvio, StringBuilder mensaje,StringBuilder asunto, List<string> atachs, string reply)
		{
			_msg = new MailMessage();
			_msg.From = new MailAddress(emailEnvio);

			_msg.To.Add(new MailAddress(emailsDestino.ToString()));
			if (emailsCC.Length > 0)
				_msg.CC.Add(emailsCC.ToString());
			if (emailsCCO.Length > 0)
				_msg.Bcc.Add(emailsCCO.ToString());
			Attachment adjunto;
			foreach (string atc in atachs)
			{
				adjunto = new Attachment(atc);
				_msg.Attachments.Add(adjunto);
			}

			_msg.Subject = asunto.ToString();
			_msg.Body = mensaje.ToString();
			_msg.IsBodyHtml = false;
			_msg.ReplyTo = new MailAddress(reply);

			return Send();
		}
		#endregion

		#region METODOS PRIVADOS
		private bool Send()
		{
			bool enviado = false;
			SmtpClient smtpClient = new SmtpClient();

			try
			{
				smtpClient.Host = _host;
				smtpClient.Port = _port;
				smtpClient.EnableSsl = this._ssl;
				smtpClient.UseDefaultCredentials = false;
				smtpClient.Credentials = new NetworkCredential(_username, _password);

				// Assigned on ServicePointManager, so it applies process-wide to every later
				// certificate check, not only to this client. It accepts a certificate only when
				// no SSL policy error was found.
				ServicePointManager.ServerCertificateValidationCallback =
					  delegate(object s,
						  System.Security.Cryptography.X509Certificates.X509Certificate certificate,
						  System.Security.Cryptography.X509Certificates.X509Chain chain,
						  System.Net.Security.SslPolicyErrors sslPolicyErrors)
					  {
						  return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
					  };

				// An empty host makes this throw InvalidOperationException, and server rejections
				// surface as SmtpException. Each catch writes the same output and log entries;
				// only the exception label in the log text differs.
				smtpClient.Send(_msg);

				enviado = true;
			}
			catch (ArgumentNullException ex)
			{
				UtilityClass utility= new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())),	utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("ArgumentNullException. Error al enviar mensaje: {0}--{1}.",
										ex.Message, ex.StackTrace),
										UtilityClass.ERRORES.error_al_enviar_email.ToString(),	(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}
			catch (ArgumentOutOfRangeException ex)
			{
				UtilityClass utility=new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())),	utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("ArgumentOutOfRangeException. Error al enviar mensaje: {0}--{1}.",
										ex.Message, ex.StackTrace),
										UtilityClass.ERRORES.error_al_enviar_email.ToString(),	(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}
			catch (InvalidOperationException ex)
			{
				UtilityClass utility=new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())), utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("InvalidOperationException. Error al enviar mensaje: {0}--{1}.",
										ex.Message, ex.StackTrace),
										UtilityClass.ERRORES.error_al_enviar_email.ToString(),	(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}
			catch (SmtpException ex)
			{
				UtilityClass utility= new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", 
									((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())),	utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("SmtpException. Error al enviar mensaje: {0}--{1}.", 
						ex.Message, ex.StackTrace), UtilityClass.ERRORES.error_al_enviar_email.ToString(),
						(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}
			catch (Exception ex)
			{
				UtilityClass utility= new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", 
										((int)UtilityClass.ERRORES.error_al_enviar_email).ToString())), utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("Exception. Error al enviar mensaje: {0}--{1}.", 
						ex.Message, ex.StackTrace), UtilityClass.ERRORES.error_al_enviar_email.ToString(),
						(int)UtilityClass.ERRORES.error_al_enviar_email,true, true);
			}
			finally
			{
				// Releases the attachments' files.
				_msg.Dispose();
			}

			return enviado;
		}

		/// <summary>
		/// Line layout by index: 0 host[:port], 1 sender, 2 To, 3 subject, 4 body, 5 CC, 6 BCC, 7
		/// reply-to, 8 attachment paths, 9 user, 10 password, 11 SSL flag. The address and path
		/// lines are separated by ';'. Any other line count writes an error record and returns
		/// false without building a message.
		/// </summary>
		private bool DoEmailMessage(List<string> lstDatos)
		{
			bool llenado = false;

			try
			{
				if (lstDatos.Count == 12)
				{
					_msg = new MailMessage();

					int indexOf;
					// Example: "smtp.example.com:465" gives host "smtp.example.com". The colon is
					// at 16, so indexOf is 17 and the substring of length 3 is "465". Without a
					// colon, IndexOf returns -1, indexOf becomes 0, and the port is left as it
					// was. short.Parse rejects non-numeric text with FormatException and values
					// above 32767 with OverflowException.
					this._host = lstDatos[0].Split(':')[0];
					indexOf = lstDatos[0].IndexOf(':') + 1;
					if (indexOf > 0)
						this._port = short.Parse(lstDatos[0].Substring(indexOf, lstDatos[0].Length - indexOf));

					// Default port.
					if (this._port == 0)
						this._port = 587;

					// MailAddress throws FormatException for malformed text, which the first catch
					// below reports as a message-fill error.
					_msg.From = new MailAddress(lstDatos[1]);
					_msg.Subject = lstDatos[3];
					_msg.Body = lstDatos[4];

					#region TO
					if (!string.IsNullOrEmpty(lstDatos[2]))
					{
						// Every ';'-separated piece must be a valid address. A trailing ';' leaves
						// an empty piece, which MailAddress rejects, and the whole fill then
						// fails.
						LlenarDireccionesMsj(lstDatos[2].Split(';').ToList(), 1);
					}
					#endregion

					#region CC
					if (!string.IsNullOrEmpty(lstDatos[5]))
					{
						LlenarDireccionesMsj(lstDatos[5].Split(';').ToList(), 2);
					}
					#endregion

					#region BCC
					if (!string.IsNullOrEmpty(lstDatos[6]))
					{
						LlenarDireccionesMsj(lstDatos[6].Split(';').ToList(), 3);
					}
					#endregion

					#region REPLAY
					if (!string.IsNullOrEmpty(lstDatos[7]))
					{
						_msg.ReplyTo = new MailAddress(lstDatos[7]);
					}
					#endregion

					#region ADJUNTOS
					if (!string.IsNullOrEmpty(lstDatos[8]))
					{
						// Each path is opened as an attachment right away, so a missing file ends
						// the fill in the catch below.
						List<string> path = lstDatos[8].Split(';').ToList();
						Attachment adjunto;
						foreach (string pathX in path)
						{
							adjunto = new Attachment(pathX);
							_msg.Attachments.Add(adjunto);
						}

						path = null;
					}
					#endregion

					_username = lstDatos[9];
					_password = lstDatos[10];					

					// SSL is turned on only for exactly "1"; any other value leaves _ssl as it
					// already was.
					if (!string.IsNullOrEmpty(lstDatos[11]))
					{
						if (lstDatos[11] == "1")
							this._ssl = true;
					}

					llenado = true;
				}
				else
				{
					// Registra algún error al tratar de mandar a llenar el mail.
					var utility=new UtilityClass(_path);
					utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}", ((int)UtilityClass.ERRORES.error_numero_de_renglones).ToString())),
							utility.ReadDataFile(_path),string.Empty, true);
					utility.GuardarLog(string.Format("Numero de renglones del archivo diferentes a lo esperado(11) :{0}.", lstDatos.Count.ToString()),
						UtilityClass.ERRORES.error_numero_de_renglones.ToString(), (int)UtilityClass.ERRORES.error_numero_de_renglones,true, true);
				}
			}
			catch (FormatException fm)
			{
				UtilityClass utility=new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}",
										((int)UtilityClass.ERRORES.error_al_llenar_parametros_mensaje).ToString())), utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("Error al llenar mensaje: {0}--{1}.",
						fm.Message, fm.StackTrace), UtilityClass.ERRORES.error_al_llenar_parametros_mensaje.ToString(),
						(int)UtilityClass.ERRORES.error_al_llenar_parametros_mensaje,true, true);
			}
			catch (Exception ex)
			{
				UtilityClass utility=new UtilityClass(_path);
				utility.GuardarSalida(new StringBuilder(string.Format("\r\n \r\n \r\n{0}",
										((int)UtilityClass.ERRORES.error_al_llenar_parametros_mensaje).ToString())), 
										utility.ReadDataFile(_path),string.Empty, true);
				utility.GuardarLog(string.Format("Error al llenar mensaje: {0}--{1}.",
										ex.Message, ex.StackTrace),
										UtilityClass.ERRORES.error_al_llenar_parametros_mensaje.ToString(),	(int)UtilityClass.ERRORES.error_al_llenar_parametros_mensaje,true, true);
			}

			return llenado;
		}

		/// <summary>
		/// tipo 1 adds to To, 2 to CC and 3 to BCC; any other value adds nothing.
		/// </summary>
		private void LlenarDireccionesMsj(List<string> lstMails, int tipo)
		{
			foreach (string user in lstMails)
			{
				switch (tipo)
				{
					case 1:
						//destinatarios
						_msg.To.Add(new MailAddress(user));
						break;
					case 2:
						//cc
						_msg.CC.Add(new MailAddress(user));
						break;
					case 3:
						//bcc
						_msg.Bcc.Add(new MailAddress(user));
						break;
				}
			}
		}

		#endregion
	}
}
