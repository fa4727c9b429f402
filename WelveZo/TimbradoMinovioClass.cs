/*
 * Wraps the generated SOAP client for stamping, querying stamped XML, changing the password and
 * mass cancellation, and turns each byte-array reply into a ten-slot string array. Each public
 * method installs ValidateServerCertificate as the process-wide certificate callback, calls the
 * service with the stored user and hashed password, and keeps the reply in _resp.
 * AnalizarRespuesta then decodes _resp as UTF-8 and fills the array by searching the text for
 * known markers. Failures are caught, logged and written out through UtilityClass, and the public
 * method then returns null. Because _resp is shared, each analysis must follow its own service
 * call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Xml.Serialization;
using ConsoleUtilityLibrary;
using WelveZo.ServiceTimbradoRef;

namespace WelveZo
{
    /// <summary>
    /// Calsse para timbrar documentos XML utilizando el proxy del PAC MINOVIO v2.
    /// </summary>
    public class TimbradoMinovioClass
    {
        #region Atributos

        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        private WebProxy _proxy = null;
        /// <summary>
        /// Raw reply of the last service call; AnalizarRespuesta reads it, so a call must have set
        /// it before any analysis runs, and calls on one instance overwrite each other's reply.
        /// </summary>
        private byte[] _resp = null;

        private UtilityClass _utility = new UtilityClass();
        /// <summary>
        /// Created once in the constructor and reused by every request; the constructor's binding
        /// and endpoint apply to every operation.
        /// </summary>
        private MassiveReceptionControllerImplClient _timbradoService = null;

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="pathApp"></param>
        /// <param name="usuario"></param>
        /// <param name="password"></param>
        /// <param name="proxy"></param>
        public TimbradoMinovioClass(string pathApp, string usuario, string password, WebProxy proxy)
        {
            _pathApp = pathApp;
            _usuario = usuario;
            // The stored password is the string form of _utility.MD5Hash(password), and that
            // value, not the plain text, is sent as the password in every request.
            _password = _utility.MD5Hash(password).ToString();
            _proxy = proxy;

            // Transport security means the channel runs over HTTPS, so the endpoint address has to
            // use the https scheme.
            BasicHttpSecurityMode securityMode = BasicHttpSecurityMode.Transport;
            BasicHttpBinding binding = new BasicHttpBinding(securityMode);
            // WCF's default buffered transfer requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so both are raised together to allow large stamped
            // documents.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            // The urlMinovio setting can replace this endpoint; Transport mode requires an https address.
            _timbradoService = new MassiveReceptionControllerImplClient(binding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlMinovio"] ?? @"https://pac.stofactura.com/pac-massive-ws/CfdMassStamper"));
            
        }
        
        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Timbrar.
        /// </summary>
        /// <param name="fileBytes"></param>
        /// <param name="getZipFile"></param>
        /// <returns></returns>
        public string[] Timbrar(byte[] fileBytes, bool getZipFile)
        {
            // Stays null when the call fails or when getZipFile is true, so an array comes back
            // only on the parsed-reply path.
            string[] respuestaTimbrado = null;

            if (TimbrarCFD(fileBytes, getZipFile)) //Aqui hacemos la llamada al servicio de timbrado.
            {
                if (!getZipFile) //es de la forma (Zip o Documento)
                {
                	// Slots filled by AnalizarRespuesta: 0 code, 1 error type or result text, 2
                	// description or per-folio lines, 3 detail for a successful cancelacfd reply,
                	// 4 the whole decoded reply; slots 5 to 9 stay null.
                	respuestaTimbrado = new string[10];
					AnalizarRespuesta(respuestaTimbrado);
                }
            }
            return respuestaTimbrado;
        }

		/// <summary>
		/// CambiarPassword.
		/// </summary>
		/// <param name="pPassNuevo"></param>
		/// <returns></returns>
		public string[] CambiarPassword(string pPassNuevo)
		{
			string[] respuestaTimbrado = null;

			// ServicePointManager holds a static callback, so this assignment affects every later
			// HTTPS connection in the process, not only this client.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

			try
			{
				// Only the current password is the hashed value; pPassNuevo is sent exactly as the
				// caller passed it.
				_resp = _timbradoService.ChangePassword(_usuario, _password, pPassNuevo);
				respuestaTimbrado = new string[10];
				AnalizarRespuesta(respuestaTimbrado);
			}
			catch (WebException webEx)
			{
				SalidaException(webEx, "CambiarPassword");
			}
			catch (Exception ex)
			{
				SalidaException(ex, "CambiarPassword");
			}
			return respuestaTimbrado;
		}

		/// <summary>
		/// CancelarMassCfdis
		/// </summary>
		/// <param name="lstUuid"></param>
		/// <param name="rfc"></param>
		/// <param name="certBytes"></param>
		/// <param name="passCer"></param>
		/// <returns></returns>
		public string[] CancelarMassCfdis(List<string> lstUuid, string rfc, byte[] certBytes, string passCer)
		{
			string[] resCancel = null;

			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

			try
			{
					// A null lstUuid throws here and ends in the general catch, leaving resCancel
					// null.
					_resp = _timbradoService.MassCancelCFDi(lstUuid.ToArray(), rfc, certBytes, passCer, _usuario, _password);
					resCancel = new string[10];
					AnalizarRespuesta(resCancel);
			}
			catch (WebException webEx)
			{
				SalidaException(webEx, "CancelarCfdis");	
			}
			catch (Exception ex)
			{
				SalidaException(ex, "CancelarCfdis");	
			}
			return resCancel;
		}


        /// <summary>
        /// ConsultarXmlTimbrado
        /// </summary>
        /// <param name="fileBytes"></param>
        /// <param name="getZipFile"></param>
        /// <returns></returns>
        public string[] ConsultarXmlTimbrado(byte[] fileBytes, bool getZipFile)
        {
            string[] respuestaTimbrado = null;

            // Same flow as Timbrar, but the reply comes from GetXMLStamped and no operation choice
            // depends on getZipFile.
            if (ConsultarCFD(fileBytes)) //Aqui hacemos la llamada al servicio de timbrado.
            {
                if (!getZipFile) //es de la forma (Zip o Documento)
                {
                	respuestaTimbrado = new string[10];
					AnalizarRespuesta(respuestaTimbrado);
                }
            }
            return respuestaTimbrado;
        }

        #endregion

  		#region Metodos Privados
		/// <summary>
		/// TimbrarCFD.
		/// </summary>
		/// <param name="fileBytes"></param>
		/// <param name="getFile"></param>
		/// <returns></returns>
		private bool TimbrarCFD(byte[] fileBytes, bool getFile)
		{
			bool success = false;

			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

			try
			{
				// getFile chooses the StampCFD operation; otherwise StampCFDBytes is used, and
				// both replies land in _resp.
				if (getFile)
					_resp = _timbradoService.StampCFD(fileBytes, _usuario, _password);
				else
					_resp = _timbradoService.StampCFDBytes(fileBytes, _usuario, _password);
				// Reached only when the call returned without throwing; a fault or transport error
				// leaves success false.
				success = true;
			}
			catch (WebException webEx)
			{
				// WebException derives from Exception, so this catch must come first to get the
				// overload that adds the proxy hint.
				SalidaException(webEx, "TimbrarCFD");
			}
			catch (Exception ex)
			{
				SalidaException(ex, "TimbrarCFD");
			}
			return success;
		}

		/// <summary>
		/// ConsultarCFD.
		/// </summary>
		/// <param name="fileBytes"></param>
		/// <returns></returns>
		private bool ConsultarCFD(byte[] fileBytes)
		{

			bool success = false;
			
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

			try
			{
				_resp = _timbradoService.GetXMLStamped(fileBytes, _usuario, _password);
				success = true;
			}
			catch (WebException webEx)
			{
				SalidaException(webEx, "ConsultarCFD");
			}
			catch (Exception ex)
			{
				SalidaException(ex, "ConsultarCFD");
			}

			return success;
		}

		/// <summary>
		/// Fills the caller's array in place; the branches are tried in order: StampErrors,
		/// CancelacionMasivaResponse, the cancelacfd namespace, then code 5000 or 43, and anything
		/// else leaves slots 0 to 2 empty.
		/// </summary>
		private void AnalizarRespuesta(string[] res)
		{
			string[] respuestaTimbrado = res;
            StringBuilder sbResult;

			try
			{
				SalidaException("siguiente linea decodifica", "");

				// A null _resp makes GetString throw ArgumentNullException, which the catch at the
				// end logs.
				sbResult = new StringBuilder(Encoding.UTF8.GetString(_resp));
				StringBuilder sbResCan = null;

				// Slot 4 is set before any parsing, so the full reply stays available even when a
				// later step throws.
				respuestaTimbrado[4] = sbResult.ToString(); 

				if (sbResult.ToString().Contains("StampErrors"))
				{
					int cadenaLocationVersion;
					int startAtLocationVersion;
					int finishLocationVersion;

					// "ErrorCode=" is 10 characters, so +11 also skips the opening quote; for
					// ErrorCode="301" the substring runs from the 3 up to the next quote and
					// yields 301. ErrorType below uses the same offsets.
					cadenaLocationVersion = sbResult.ToString().IndexOf("ErrorCode=");
					startAtLocationVersion = cadenaLocationVersion + 11;
					finishLocationVersion = sbResult.ToString().IndexOf(@"""", startAtLocationVersion);
					respuestaTimbrado[0] = sbResult.ToString().Substring(startAtLocationVersion, finishLocationVersion - startAtLocationVersion);

					cadenaLocationVersion = sbResult.ToString().IndexOf("ErrorType=");
					startAtLocationVersion = cadenaLocationVersion + 11;
					finishLocationVersion = sbResult.ToString().IndexOf(@"""", startAtLocationVersion);
					respuestaTimbrado[1] = sbResult.ToString().Substring(startAtLocationVersion, finishLocationVersion - startAtLocationVersion);

					// If either Description tag is missing, IndexOf gives -1 and Substring throws,
					// which the catch below logs; slots 0 and 1 keep what was already set.
					int cadenaLocationError = sbResult.ToString().IndexOf("<Description>");
					int cadenaLocationErrorF = sbResult.ToString().IndexOf("</Description>");
					// "<Description>" is 13 characters long, so the text starts right after the tag;
					// the line break and indentation around it are trimmed.
					int startcadenaLocationError = cadenaLocationError + 13;
					respuestaTimbrado[2] = sbResult.ToString().Substring(startcadenaLocationError, cadenaLocationErrorF - startcadenaLocationError).Trim();
				}
				else
				{
					if (sbResult.ToString().Contains("CancelacionMasivaResponse"))
					{
						// cancelación Masiva tipo 1
						XmlDocument xmldoc = new XmlDocument();
						// With no resolver, LoadXml fetches no external DTDs or entities named in
						// the reply.
						xmldoc.XmlResolver = null;
						xmldoc.LoadXml(sbResult.ToString());
						// A reply that names the element but does not parse into it yields null
						// here, and the Attributes access below throws into the catch.
						XmlNode nodoPadre = xmldoc.SelectSingleNode("//CancelacionMasivaResponse");
						bool error = false;
						//Validamos si la respuesta debuelve los parametros de respuesta general (error)'
						XmlAttributeCollection attColeccion = nodoPadre.Attributes;

						sbResCan = new StringBuilder();
						foreach (XmlAttribute xAttr in attColeccion)
						{
							// Attribute names are joined as "code|result|", and the Contains test
							// below checks that list, not the attribute values.
							sbResCan.AppendFormat("{0}|", xAttr.Name);
						}

						// A code attribute on the root marks a general reply for the whole
						// request, so only code and result are copied.
						if (sbResCan.ToString().Contains("code|"))
						{
							respuestaTimbrado[0] = nodoPadre.Attributes["code"].Value;
							respuestaTimbrado[1] = string.Empty;
							respuestaTimbrado[2] = nodoPadre.Attributes["result"].Value;
						}
						else
						{
							XmlNodeList nodoList = xmldoc.SelectNodes("//CancelacionMasivaResponse/CFDi");
							sbResCan = new StringBuilder("\r\n");

							foreach (XmlNode nodoHijoCFDi in nodoList)
							{
								// 201 is the only per-folio code treated as success; any other
								// code sets the error flag for the whole batch.
								if (nodoHijoCFDi.Attributes["code"].Value != "201")
									error = true;
								sbResCan.AppendLine(string.Format("{0}|{1}|{2}", nodoHijoCFDi.Attributes["UUID"].Value, nodoHijoCFDi.Attributes["code"].Value, nodoHijoCFDi.Attributes["result"].Value));
							}

							// Rewrites the success code in the output lines, so "abc|201|ok"
							// becomes "abc|0|ok"; other codes stay as the service sent them.
							sbResCan.Replace("|201|", "|0|");

							if (error)
							{
								// The batch code is the integer value of CANCELACION_ERROR, while
								// slot 2 still lists every folio line.
								respuestaTimbrado[0] = Convert.ToString((int)UtilityClass.ERRORES.CANCELACION_ERROR);
								respuestaTimbrado[1] = string.Empty;
								respuestaTimbrado[2] = sbResCan.ToString();
							}
							else
							{
								respuestaTimbrado[0] = "0";
								respuestaTimbrado[1] = string.Empty;
								respuestaTimbrado[2] = sbResCan.ToString();
							}
						}
					}
					else if (sbResult.ToString().Contains(@"CancelaCFDResponse xmlns=""http://cancelacfd.sat.gob.mx"""))
					{
						// cancelación tipo 2
						XmlDocument xmldoc = new XmlDocument();
						xmldoc.XmlResolver = null;
						
						xmldoc.LoadXml(sbResult.ToString());

						// Takes only the first CancelaCFDResult element; without one, indexing the
						// empty list throws into the catch.
						XmlNode nodoPadre = xmldoc.GetElementsByTagName("CancelaCFDResult")[0];
						bool error = false;
						//Validamos si la respuesta debuelve los parametros de respuesta general.
						XmlAttributeCollection attColeccion = nodoPadre.Attributes;

						sbResCan = new StringBuilder();
						foreach (XmlAttribute xAttr in attColeccion)
						{
							sbResCan.AppendFormat("{0}|", xAttr.Name);
						}

						// A CodEstatus attribute marks a general status, copied alone into slot 0
						// with slots 1 and 2 cleared.
						if (sbResCan.ToString().Contains("CodEstatus|"))
						{
							respuestaTimbrado[0] = nodoPadre.Attributes["CodEstatus"].Value;
							respuestaTimbrado[1] = string.Empty;
							respuestaTimbrado[2] = string.Empty;
						}
						else
						{
							XmlNodeList nodoList = xmldoc.GetElementsByTagName("Folios");

                            sbResCan = new StringBuilder("\r\n");
							foreach (XmlNode nodo in nodoList)
							{
								XmlNodeList nodosXML = nodo.ChildNodes;
								
								foreach (var nodoHijo in nodosXML)
								{
									XmlNode nodoHijoA = (XmlNode)nodoHijo;
									// Every child's text is appended with a trailing "|", so each
									// Folios element becomes one line such as "uuid|202|" followed
									// by the description.
									sbResCan.AppendFormat("{0}|", nodoHijoA.InnerText);
									switch (nodoHijoA.Name.ToUpper())
									{
										case "ESTATUSUUID":
											// The flag is passed in and returned, so once any
											// folio reports an error code it stays true for the
											// rest of the loop.
											error = AsignarDescripcionError(sbResCan, nodoHijoA.InnerText, error);
											break;
									}
								}
								sbResCan.Append("\r\n");
							}
							
							if (error)
							{
								respuestaTimbrado[0] = Convert.ToString((int)UtilityClass.ERRORES.CANCELACION_ERROR);
								respuestaTimbrado[1] = string.Empty;
								respuestaTimbrado[2] = sbResCan.ToString();
							}
							else
							{
								// On full success slots 0 to 2 are empty and the folio lines go to
								// slot 3, unlike the mass-cancellation branch, which puts "0" and
								// the lines in slots 0 and 2.
								respuestaTimbrado[0] = string.Empty;
								respuestaTimbrado[1] = string.Empty;
								respuestaTimbrado[2] = string.Empty;
								respuestaTimbrado[3] = sbResCan.ToString();
							}
						}
					}
					else if(sbResult.ToString().Contains(@"code=""5000""") | sbResult.ToString().Contains(@"code=""43"""))
					{
						// The 5000 check runs first, so a reply carrying both codes is reported as
						// 5000.
						if (sbResult.ToString().Contains(@"code=""5000"""))
							respuestaTimbrado[0] = "5000";
						else if (sbResult.ToString().Contains(@"code=""43"""))
							respuestaTimbrado[0] = "43";

						// "result=" is 7 characters, so +8 skips the opening quote as well;
						// result="Bad user" gives Bad user.
						int cadenaLocationError = sbResult.ToString().IndexOf("result=");
						int startcadenaLocationError = cadenaLocationError + 8;
						int finishcadenaLocationError = sbResult.ToString().IndexOf(@"""", startcadenaLocationError );
						respuestaTimbrado[1] = sbResult.ToString().Substring(startcadenaLocationError, finishcadenaLocationError - startcadenaLocationError);
						respuestaTimbrado[2] = @"Error proveniente del PAC MINOVIO, comicarse con su administrador para reportarlo.";
					}
					else
					{
						// A reply with none of the known markers is taken as success, with slots 0
						// to 2 empty and only slot 4 set.
						respuestaTimbrado[0] = string.Empty;
						respuestaTimbrado[1] = string.Empty;
						respuestaTimbrado[2] = string.Empty;
					}
				}
			}
			catch (Exception exSalidaEx)
			{
				// Slots filled before the failure keep their values, while unfilled ones stay
				// null.
				SalidaException(exSalidaEx, "Analizando Respuesta.");
			}
		
		}//AnalizarRespuesta

		/// <summary>
		/// AsignarDescripcionError
		/// </summary>
		/// <param name="sbResCan"></param>
		/// <param name="uuidErrorValue"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		private bool AsignarDescripcionError(StringBuilder sbResCan, string uuidErrorValue, bool error)
		{
			// Codes 200 and 201 add text but leave the flag unchanged; 202 to 205, 402 and 500 add
			// text and set it; any other code adds nothing and returns the flag as it came.
			bool retorno = error;

			switch (uuidErrorValue)
			{
				case "200":
					sbResCan.Append("El proceso de cancelación se ha completado correctamente.");
					break;
				case "201":
					sbResCan.Append("El folio se ha cancelado con éxito.");
					break;
				case "202":
					sbResCan.Append("El CFDI ya había sido cancelado previamente.");
					retorno = true;
					break;
				case "203":
					sbResCan.Append("UUID no corresponde al emisor.");
					retorno = true;
					break;
				case "204":
					sbResCan.Append("El CFDI no aplica para cancelación.");
					retorno = true;
					break;
				case "205":
					sbResCan.Append("El UUID no existe o no ha sido procesado por el SAT.");
					retorno = true;
					break;
				case "402":
					sbResCan.Append("El Contribuyente no se encuentra el la LCO o la validez de obligaciones se reporta como negativa.");
					retorno = true;
					break;
				case "500":
					sbResCan.Append("Han ocurrido errores que no han permitido completar el proceso de cancelación.");
					retorno = true;
					break;
			}
			return retorno;
		}

		/// <summary>
		/// ValidateServerCertificate
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="certificate"></param>
		/// <param name="chain"></param>
		/// <param name="sslPolicyErrors"></param>
		/// <returns></returns>
		public static bool ValidateServerCertificate(
			 object sender,
			 System.Security.Cryptography.X509Certificates.X509Certificate certificate,
			 System.Security.Cryptography.X509Certificates.X509Chain chain,
			 SslPolicyErrors sslPolicyErrors)
		{
			// Accepts the server certificate only when the platform found no name, chain or
			// availability errors.
			return sslPolicyErrors == SslPolicyErrors.None;
		}
  		#endregion
  		#region métodos de salida 
		/// <summary>
		/// SalidaException
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="nomMetodo"></param>
		/// <returns></returns>
		private string[] SalidaException(WebException ex, string nomMetodo)
		{
			// Builds its own UtilityClass with _pathApp for logging and output, separate from the
			// _utility field.
			UtilityClass _utilitySalida = new UtilityClass(_pathApp);
			string textSalidaProxy = string.Empty;
			string[] respuestaEx = new string[10];

			// When a proxy was given to the constructor, the log text adds a hint that the proxy
			// settings may be wrong.
			if (_proxy != null)
				textSalidaProxy = ", es posible que su configuración proxy sea incorrecta";

			_utilitySalida.GuardarLog(string.Format("\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, textSalidaProxy, nomMetodo, ex.StackTrace), Convert.ToString(UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA), -1, true, true);

			// Slot 0 holds "false", slot 1 the numeric error code and slot 2 the enum name; this
			// array is what GuardarSalida receives.
			respuestaEx[0] = @"false";
			respuestaEx[1] = Convert.ToString((int)UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA);
			respuestaEx[2] = Convert.ToString(UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA);
			_utilitySalida.GuardarSalida(respuestaEx, new StringBuilder(), _pathApp, true);

			// The caller always gets null back, and every caller in this class ignores the return
			// value.
			respuestaEx = null;

			return respuestaEx;
		}

		/// <summary>
		/// SalidaException
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="nomMetodo"></param>
		/// <returns></returns>
		private string[] SalidaException(Exception ex, string nomMetodo)
		{
			// Same steps as the WebException overload, but the log text never has the proxy hint.
			UtilityClass _utilitySalida = new UtilityClass(_pathApp);
			string[] respuestaEx = new string[10];

			_utilitySalida.GuardarLog(string.Format("\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace), Convert.ToString(UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA), -1, true, true);

			respuestaEx[0] = @"false";
			respuestaEx[1] = Convert.ToString((int)UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA);
			respuestaEx[2] = Convert.ToString(UtilityClass.ERRORES.EXCEPCION_NO_CONTROLADA);
			_utilitySalida.GuardarSalida(respuestaEx, new StringBuilder(), _pathApp, true);

			respuestaEx = null;

			return respuestaEx;
		}

		/// <summary>
		/// SalidaException
		/// </summary>
		/// <param name="mensaje"></param>
		/// <param name="metodo"></param>
		private void SalidaException(string mensaje, string metodo)
		{
            // Used as a plain log call, as at the start of AnalizarRespuesta, with no output array
            // written.
            UtilityClass _utilitySalida = new UtilityClass(_pathApp);

			_utilitySalida.GuardarLog(mensaje, metodo, 0, false, true);
		}
		#endregion
	}//TimbradoMinovioClass
}//Namespace
