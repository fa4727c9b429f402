/*
 * Turns a configured proxy address into a WebProxy for the program's web requests, optionally with
 * credentials. ObtenerProxy first parses the address with CrearUri. Only when that yields a Uri
 * does it build the proxy with CrearProxy. Any failure comes back as null after UtilityClass has
 * written a log entry and an output record. Every failure path fills the shared _respuesta array,
 * putting the numeric error code in its first slot and the code's name in its second.
 * DetectarProxy separately asks the system's default proxy settings which proxy address they would
 * use.
 */
namespace MinoTix
{
#region USING
using System;
using System.Net;
using ConsoleUtilityLibrary;
#endregion

	public class ProxyClass
	{
#region VARIABLES
		/// <summary>
		/// Parsed by CrearUri with new Uri, so it must be an absolute URI such as a scheme, host
		/// and port; anything else makes ObtenerProxy return null.
		/// </summary>
		private string _proxyAddress = string.Empty;
		private string _path = string.Empty;
		/// <summary>
		/// Passed through unchanged to every GuardarLog and GuardarSalida call; this class never
		/// reads it itself.
		/// </summary>
		private bool _isFullPath = false;
		/// <summary>
		/// Output record shared by all failure paths. It is created with three slots on the first
		/// error. Each later error overwrites slot 0 with its numeric code and slot 1 with the code
		/// name, while slot 2 keeps whatever it held.
		/// </summary>
		private string[] _respuesta = null;
#endregion

#region CONSTRUCTOR
		public ProxyClass(string proxyAddress, string path, bool isFullPath)
		{
			this._proxyAddress = proxyAddress;
			this._path = path;
			this._isFullPath = isFullPath;
		}
#endregion

#region METODOS PUBLICOS
		/// <summary>
		/// Returns null when the address cannot be parsed or the proxy cannot be built; the error
		/// has already been logged and written to output by then. The two arguments form a
		/// credential pair, and passing "_" for either one gives a proxy without credentials.
		/// </summary>
		public WebProxy ObtenerProxy(string usuarioProxy, string passwordProxy)
		{
			WebProxy proxy = null;
			Uri proxyUri = null;

			// create uri
			proxyUri = this.CrearUri();

			// create proxy
			if (proxyUri != null)
				proxy = this.CrearProxy(proxyUri, usuarioProxy, passwordProxy);

			return proxy;
		}
#endregion

#region PRIVATE METHODS
		/// <summary>
		/// Creates a request to a fixed probe URL without sending it, then asks that request's
		/// default proxy which address it would route through. When no proxy applies, GetProxy
		/// returns the destination itself.
		/// </summary>
		private string DetectarProxy()
		{
			string proxyAddress = string.Empty;

			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com/");
				IWebProxy proxy = request.Proxy;

				if (proxy != null)
				{
					proxyAddress = proxy.GetProxy(request.RequestUri).ToString();

					// The destination coming back unchanged means there is no proxy, so it is
					// turned into an empty result.
					if (proxyAddress == "http://www.microsoft.com/")
						proxyAddress = string.Empty;
				}
			}
			catch (WebException wex)
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("Problema al obtener la dirección del servidor proxy.\r\n{0}--{1}",
												 wex.Message,
												 wex.StackTrace),
								   UtilityClass.ERRORES.http_error.ToString(),
								   (int)UtilityClass.ERRORES.http_error,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.http_error).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.http_error.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);
			}
			catch (Exception ex)
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("Problema al obtener la dirección del servidor proxy.\r\n{0}--{1}",
												 ex.Message,
												 ex.StackTrace),
								   UtilityClass.ERRORES.http_error.ToString(),
								   (int)UtilityClass.ERRORES.http_error,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.http_error).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.http_error.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);
			}

			// Also reached after either catch above, because proxyAddress is still empty there; an
			// exception therefore produces two log entries and two output writes.
			if (string.IsNullOrEmpty(proxyAddress))
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("\r\nEste equipo NO cuenta con un servidor proxy, corregir el parámetro en parámetros del usuario en la pestaña " +
												 "Internet"),
								   UtilityClass.ERRORES.http_error.ToString(),
								   (int)UtilityClass.ERRORES.http_error,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.http_error).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.http_error.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);
			}

			return proxyAddress;
		}

		/// <summary>
		/// Both catch blocks report the same error code. In either case the method returns null,
		/// which stops ObtenerProxy before CrearProxy is called.
		/// </summary>
		private Uri CrearUri()
		{
			Uri proxyUri = null;
			try
			{
				proxyUri = new Uri(this._proxyAddress);
			}
			catch (UriFormatException uriEx)
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("Direcció proxy inválida, {0} , {1}--{2}",
												 this._proxyAddress,
												 uriEx.Message,
												 uriEx.StackTrace),
								   UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero.ToString(),
								   (int)UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);
			}
			catch (Exception ex)
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("Direcció proxy inválida, {0} , {1}--{2}",
												 this._proxyAddress,
												 ex.Message,
												 ex.StackTrace),
								   UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero.ToString(),
								   (int)UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.no_se_puede_convierte_el_puerto_a_entero.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);
			}

			return proxyUri;
		}

		/// <summary>
		/// The true argument sets BypassOnLocal, so local addresses are reached directly rather
		/// than through the proxy.
		/// </summary>
		private WebProxy CrearProxy(Uri proxyUri, string user, string password)
		{
			WebProxy proxy = null;

			try
			{
				proxy = new WebProxy(proxyUri, true);

				// Credentials are set only when neither value is "_". For example, user "u1" with
				// password "_" gives a proxy with no credentials.
				if (user != "_" & password != "_")
					proxy.Credentials = new NetworkCredential(user, password);
			}
			catch (Exception ex)
			{
				UtilityClass utility = new UtilityClass(this._path);
				utility.GuardarLog(string.Format("Problema al asignar credenciales al proxy, {0} , {1}--{2}",
												 this._proxyAddress,
												 ex.Message,
												 ex.StackTrace),
								   UtilityClass.ERRORES.crear_acceso_desautorizado.ToString(),
								   (int)UtilityClass.ERRORES.crear_acceso_desautorizado,
								   true, this._isFullPath);

				if (this._respuesta == null)
					this._respuesta = new string[] { "false", "", "" };
				this._respuesta[0] = ((int)UtilityClass.ERRORES.crear_acceso_desautorizado).ToString();
				this._respuesta[1] = UtilityClass.ERRORES.crear_acceso_desautorizado.ToString();

				utility.GuardarSalida(this._respuesta, new System.Text.StringBuilder(), this._path, this._isFullPath);

				// Makes sure a proxy that failed part-way through setup is not handed back to the
				// caller.
				proxy = null;
			}

			return proxy;
		}
#endregion
	}
}
