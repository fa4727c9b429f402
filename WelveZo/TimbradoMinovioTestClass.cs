/*
 * Wraps a client for the stamping web service. The constructor builds an HTTPS binding and hashes
 * the password. Each public call (Timbrar, CambiarPassword, CancelarMassCfdis) sets the
 * process-wide certificate callback, invokes one service operation and stores the raw reply bytes
 * in _resp, which AnalizarRespuesta then decodes as UTF-8 and sorts into a ten-slot string array
 * by recognising one of several reply shapes. Exceptions do not escape: each call catches them and
 * hands them to a SalidaException overload, which logs and writes an error output through
 * UtilityClass, and the public method then returns null. Because _resp is shared instance state,
 * the service call must finish before AnalizarRespuesta runs, and concurrent calls on one instance
 * would overwrite each other's reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Xml;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using WelveZo.ServiceTimbradoTestRef;
using ConsoleUtilityLibrary;

namespace WelveZo
{
    public class TimbradoMinovioTestClass
    {
        private string _usuario = string.Empty;
        private string _password = string.Empty;
        private string _pathApp = string.Empty;
        /// <summary>
        /// In this class the proxy is read only by SalidaException, to add a hint to logged network
        /// errors.
        /// </summary>
        private WebProxy _proxy = null;
        /// <summary>
        /// Raw reply of the latest service call; every operation overwrites it and
        /// AnalizarRespuesta reads it, so its content matches only the call that just finished.
        /// </summary>
        byte[] _resp = null;
        /// <summary>
        /// Used here only for hashing; the SalidaException overloads build their own instance with
        /// _pathApp.
        /// </summary>
        ConsoleUtilityLibrary.UtilityClass _utility = new ConsoleUtilityLibrary.UtilityClass();
        MassiveReceptionControllerImplClient _timbradoService = null;

        public TimbradoMinovioTestClass(string pathApp, string usuario, string password, WebProxy proxy)
        {
            _pathApp = pathApp;
            _usuario = usuario;
            // Only the value returned by MD5Hash is kept, and every operation sends that value as
            // the service password.
            _password = _utility.MD5Hash(password).ToString();
            _proxy = proxy;

            // Transport mode requires an https endpoint; both size limits are raised together
            // because buffered transfer requires MaxBufferSize to equal MaxReceivedMessageSize,
            // which lets large stamped documents through.
            BasicHttpSecurityMode securityMode = BasicHttpSecurityMode.Transport;
            BasicHttpBinding serviceEndpointBinding = new BasicHttpBinding(securityMode);
            serviceEndpointBinding.MaxReceivedMessageSize = Int32.MaxValue;
            serviceEndpointBinding.MaxBufferSize = Int32.MaxValue;
            // The address comes from the urlMinovioPruebas app setting and falls back to the
            // built-in address only when that key is missing (null), not when it is empty.
            _timbradoService = new MassiveReceptionControllerImplClient(serviceEndpointBinding, new EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["urlMinovioPruebas"] ?? "https://pac-test.stamping.example/pac-massive-ws/CfdMassStamper"));
        }

        public string[] Timbrar(byte[] fileBytes, bool getZipFile)
        {
            String[] txtRes = null;
            bool timbrado = false;

                // On failure TimbrarCFD has already logged and written the error output, so false
                // only skips parsing.
                timbrado = TimbrarCFD(fileBytes,getZipFile);

            if (timbrado)
            {
                // With getZipFile true the reply stays unparsed in _resp and the method returns
                // null, the same value a failure gives.
                if (!getZipFile)
                {
                    txtRes = new String[10];
                    AnalizarRespuesta(txtRes);
                }
            }

            return txtRes;
            //0codeRetorno, 1errorType, 2description, 3resCan, 4txtResp
        }

        #region "CambiarPassword"

        public string[] CambiarPassword(string pPassNuevo)
        {
            String[] txtRes = null;
            // ServicePointManager holds this callback for the whole process, so setting it here
            // affects every later HTTPS request the process makes.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            CredentialCache credencial = new CredentialCache();
            // The new password is sent exactly as passed in, while the current password is the
            // hash made in the constructor.
            try
            {
                //LLAMADA AL WEBSERVICE
                _resp = _timbradoService.ChangePassword(
                    _usuario,
                    _password,
                    pPassNuevo);
                txtRes = new String[10];
                AnalizarRespuesta(txtRes);
            }
            catch (WebException ex)
            {
                // WebException is caught before Exception because it derives from it; both paths
                // log and leave txtRes null.
                SalidaException(ex, "CambiarPassword");
            }
            catch (Exception ex)
            {
                SalidaException(ex, "CambiarPassword");
            }
            return txtRes;
            //0codeRetorno, 1errorType, 2description, 3resCan, 4txtResp
        }

        #endregion

        #region "CancelarCFDI"

        public String[] CancelarMassCfdis(List<string> lstUuid, string rfc, byte[] certBytes, string passCer)
        {
            String[] res = null;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            CredentialCache credencial = new CredentialCache();

            try
            {
                // The list is copied to an array for the contract; a null list throws here and
                // lands in the general catch below.
                _resp = _timbradoService.MassCancelCFDi(lstUuid.ToArray(), rfc, certBytes, passCer, _usuario, _password);
                res = new string[10];
                AnalizarRespuesta(res);
            }
            catch (WebException ex)
            {
                SalidaException(ex, "CancelarCfdis"); 
            }
            catch (Exception ex)
            {
                SalidaException(ex, "CancelarCfdis");  
            }
            return res;
            //0codeRetorno, 1errorType, 2description, 3resCan, 4txtResp
        }

        #endregion

        private bool TimbrarCFD(byte[] fileBytes, bool getFile)
        {
            bool blnRes = false;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(TimbradoMinovioTestClass.ValidateServerCertificate);
            CredentialCache credencial = new CredentialCache();
            try
            {
                // getFile true calls StampCFD and false calls StampCFDBytes; both take the same
                // arguments and return bytes.
                if (getFile)
                    _resp = _timbradoService.StampCFD(fileBytes, _usuario, _password);
                else
                    _resp = _timbradoService.StampCFDBytes(fileBytes, _usuario, _password);

                // Reached only when the call returned without throwing; the reply content is not
                // examined here.
                blnRes = true;
            }
            catch (WebException ex)
            {
                SalidaException(ex, "TimbrarCFD"); 
            }
            catch (Exception ex)
            {
                SalidaException(ex, "TimbrarCFD"); 
            }
            return blnRes;
        }

        private void AnalizarRespuesta(String[] res)
        {
            SalidaException("siguiente linea decodifica", "");
            // The whole reply is decoded as UTF-8 and logged before any branch runs, and res[4]
            // receives this raw text in every branch.
            System.Text.StringBuilder txtResp = new System.Text.StringBuilder(System.Text.Encoding.UTF8.GetString(_resp));
            SalidaException(txtResp.ToString(), "salida deco:");
            System.Text.StringBuilder sbResCan = null;
            res[4] = txtResp.ToString();
            int pos0, posF, lon, tPos, txtLong;

            // The branches are tested in order and the first match wins, so a reply containing
            // StampErrors is handled as a stamping error even if it also contains a cancellation
            // element.
            if (txtResp.ToString().Contains("StampErrors"))
            {
                //STAMPERRORS
                pos0 = txtResp.ToString().IndexOf("ErrorCode=");
                // 11 is the length of ErrorCode= plus the opening quote, so posF lands on the
                // first character of the value, which runs to the next quote; for ErrorCode="AB"
                // this yields AB.
                lon = 11;
                posF = pos0 + lon;
                txtLong = txtResp.ToString().IndexOf("\"", posF) - posF;
                res[0] = txtResp.ToString().Substring(posF, txtLong);

                tPos = txtResp.ToString().IndexOf("ErrorType=");
                // Same arithmetic for ErrorType=, also ten characters plus the quote.
                lon = 11;
                posF = tPos + lon;
                txtLong = txtResp.ToString().IndexOf("\"", posF) - posF;

                res[1] = txtResp.ToString().Substring(posF, txtLong);

                int posDescripcion = txtResp.ToString().IndexOf("<Description>");
                int posFinDescripcion = txtResp.ToString().IndexOf("</Description>");
                // 13 is the length of <Description>; the text between it and the closing tag is
                // trimmed into res[2].
                lon = 13;
                posF = posDescripcion + lon;
                res[2] = txtResp.ToString().Substring(posF, (posFinDescripcion - posF)).Trim();
            }
            else if (txtResp.ToString().Contains("CancelacionMasivaResponse"))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops LoadXml from fetching any external DTD or entity the reply
                // references.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(txtResp.ToString());
                XmlNode nodoRes = xmlDoc.SelectSingleNode("//CancelacionMasivaResponse");
                bool error = false;
                sbResCan = new System.Text.StringBuilder();
                // Attribute names are joined as name| pairs, so attributes code and result give
                // code|result|, and the check below looks for one named code.
                foreach (XmlAttribute atributo in nodoRes.Attributes)
                    sbResCan.AppendFormat("{0}|", atributo.Name);

                // A code attribute on the root means the service answered for the whole request;
                // its code and result fill res[0] and res[2].
                if (sbResCan.ToString().Contains("code|"))
                {
                    res[0] = nodoRes.Attributes["code"].Value;
                    res[1] = string.Empty;
                    res[2] = nodoRes.Attributes["result"].Value;
                }
                else
                {
                    // Otherwise each CFDi child adds a UUID|code|result line, and any code other
                    // than 201 marks the batch as failed.
                    XmlNodeList nodosCfdi = xmlDoc.SelectNodes("//CancelacionMasivaResponse/CFDi");
                    sbResCan = new System.Text.StringBuilder("\r\n");
                    foreach (XmlNode nodoCfdi in nodosCfdi)
                    {
                        if (nodoCfdi.Attributes["code"].Value != "201")
                            error = true;
                        sbResCan.AppendLine(string.Format("{0}|{1}|{2}", nodoCfdi.Attributes["UUID"].Value, nodoCfdi.Attributes["code"].Value, nodoCfdi.Attributes["result"].Value));
                    }

                    // On failure the lines go to res[2] with the CANCELANDO number in res[0]; on
                    // success res[0] to res[2] are empty and the lines go to res[3].
                    if (error)
                    {
                        res[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.CANCELANDO).ToString();
                        res[1] = string.Empty;
                        res[2] = sbResCan.ToString();
                    }
                    else
                    {
                        res[0] = string.Empty;
                        res[1] = string.Empty;
                        res[2] = string.Empty;
                        res[3] = sbResCan.ToString();
                    }
                }
            }
            else if (txtResp.ToString().Contains("CancelaCFDResponse xmlns=\"http://cancelacfd.sat.gob.mx\""))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(txtResp.ToString());
                // Only the first CancelaCFDResult element is read; this branch is chosen by the
                // exact namespace text tested above.
                XmlNode nodoRes = xmlDoc.GetElementsByTagName("CancelaCFDResult")[0];
                bool error = false;
                sbResCan = new System.Text.StringBuilder();
                foreach (XmlAttribute atributo in nodoRes.Attributes)
                    sbResCan.AppendFormat("{0}|", atributo.Name);

                // A CodEstatus attribute carries one status for the whole request; only res[0]
                // receives it.
                if (sbResCan.ToString().Contains("CodEstatus|"))
                {
                    res[0] = nodoRes.Attributes["CodEstatus"].Value;
                    res[1] = string.Empty;
                    res[2] = string.Empty;
                }
                else
                {
                    XmlNodeList nodosFolios = xmlDoc.GetElementsByTagName("Folios");
                    sbResCan = new System.Text.StringBuilder("\r\n");
                    foreach (XmlNode nodoFolio in nodosFolios)
                    {
                        // Each child value of a Folios element is appended followed by |, giving
                        // one row per Folios element with its children in document order.
                        foreach (XmlNode nodoHijo in nodoFolio.ChildNodes)
                        {
                            sbResCan.AppendFormat("{0}|", nodoHijo.InnerText);
                            // The name is upper-cased so the match ignores case; the error flag is
                            // passed in and returned, so once any row sets it, it stays set.
                            if (nodoHijo.Name.ToUpper() == "ESTATUSUUID")
                                error = AsignarDescripcionError(sbResCan, nodoHijo.InnerText, error);
                        }
                        sbResCan.Append("\r\n");
                    }

                    if (error)
                    {
                        res[0] = ((int)ConsoleUtilityLibrary.UtilityClass.ERRORES.CANCELANDO).ToString();
                        res[1] = string.Empty;
                        res[2] = sbResCan.ToString();
                    }
                    else
                    {
                        res[0] = string.Empty;
                        res[1] = string.Empty;
                        res[2] = string.Empty;
                        res[3] = sbResCan.ToString();
                    }
                }
            }
            else if (txtResp.ToString().Contains("code=\"5000\""))
            {
                // result= is seven characters, plus the quote gives 8, and the value is read up to
                // the next quote as in the branch above.
                res[0] = "5000";
                tPos = txtResp.ToString().IndexOf("result=");
                lon = 8;
                posF = tPos + lon;
                txtLong = txtResp.ToString().IndexOf("\"", posF) - posF;
                res[1] = txtResp.ToString().Substring(posF, txtLong);
                res[2] = "Error proveniente del PAC MINOVIO, comicarse con su administrador para reportarlo.";
            }
            else
            {
                // Unrecognised replies leave the first three slots empty, so the only content is
                // the raw text in res[4].
                res[0] = string.Empty;
                res[1] = string.Empty;
                res[2] = string.Empty;
            }
        }

        /// <summary>
        /// Appends a fixed message for a status code right after the row's value and returns the
        /// running error flag: 200 and 201 keep the incoming flag, the other listed codes force
        /// true, and an unlisted code appends nothing and leaves the flag unchanged.
        /// </summary>
        private bool AsignarDescripcionError(System.Text.StringBuilder sbResCan, string uuidErrorValue, bool error)
        {
            bool hayError = error;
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
                    hayError = true;
                    break;
                case "203":
                    sbResCan.Append("UUID no corresponde al emisor.");
                    hayError = true;
                    break;
                case "204":
                    sbResCan.Append("El CFDI no aplica para cancelación.");
                    hayError = true;
                    break;
                case "205":
                    sbResCan.Append("El UUID no existe o no ha sido procesado por el SAT.");
                    hayError = true;
                    break;
                case "402":
                    sbResCan.Append("El Contribuyente no se encuentra el la LCO o la validez de obligaciones se reporta como negativa.");
                    hayError = true;
                    break;
                case "500":
                    sbResCan.Append("Han ocurrido errores que no han permitido completar el proceso de cancelación.");
                    hayError = true;
                    break;
            }
            return hayError;
        }

        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when the TLS checks reported no policy errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private string[] SalidaException(WebException ex, string nomMetodo)
        {
            ConsoleUtilityLibrary.UtilityClass utility = new ConsoleUtilityLibrary.UtilityClass(_pathApp);
            string msgProxy = string.Empty;
            string[] res = new string[10];
            // The hint is added whenever a proxy object was supplied, whatever the actual cause of
            // the error.
            if (_proxy != null)
                msgProxy = ", es posible que su configuración proxy sea incorrecta";

            utility.GuardarLog(string.Format("\r\n{0}{1} -- En {2}\r\n{3}", ex.Message, msgProxy, nomMetodo, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.Excepcion.ToString(), -1, true, true);
            // The output file receives false, -1 and the Excepcion name in the first three slots;
            // the method itself returns null.
            res[0] = "false";
            res[1] = "-1";
            res[2] = ConsoleUtilityLibrary.UtilityClass.ERRORES.Excepcion.ToString();
            utility.GuardarSalida(res, new System.Text.StringBuilder(), _pathApp, true);
            return null;
        }

        /// <summary>
        /// Same as the WebException overload but without the proxy hint.
        /// </summary>
        private string[] SalidaException(Exception ex, string nomMetodo)
        {
            ConsoleUtilityLibrary.UtilityClass utility = new ConsoleUtilityLibrary.UtilityClass(_pathApp);
            string[] res = new string[10];
            utility.GuardarLog(string.Format("\r\n{0} -- En {1}\r\n{2}", ex.Message, nomMetodo, ex.StackTrace), ConsoleUtilityLibrary.UtilityClass.ERRORES.Excepcion.ToString(), -1, true, true);
            res[0] = "false";
            res[1] = "-1";
            res[2] = ConsoleUtilityLibrary.UtilityClass.ERRORES.Excepcion.ToString();
            utility.GuardarSalida(res, new System.Text.StringBuilder(), _pathApp, true);
            return null;
        }

        /// <summary>
        /// Informational overload used by AnalizarRespuesta: logs the message under the given
        /// label, passing 0 and false where the error overloads pass -1 and true, and writes no
        /// error output.
        /// </summary>
        private void SalidaException(string mensaje, string metodo)
        {
            ConsoleUtilityLibrary.UtilityClass utility = new ConsoleUtilityLibrary.UtilityClass(_pathApp);
            utility.GuardarLog(mensaje, metodo, 0, false, true);
        }
    }
}
