/*
 * Cancels one issued document through TimbradoLanlerelClass after reading a certificate and a
 * private key from disk. The constructor takes positional command-line arguments and derives the
 * working paths. In test mode it also records every argument through UtilityClass, with passwords
 * masked. Cancelar reads both files as Base64, chooses the retention or the regular cancellation
 * call, and hands the three-element result to GuardarSalida. Cancelar reads the fields set by the
 * constructor and uses the WebProxy passed in.
 */
namespace MinoTix
{
  using System;
  using System.Net;

  using ConsoleUtilityLibrary;
  using DaldeLor;

  /// <summary>
  /// Summary description for CancelarLanlerelClass.
  /// </summary>
  public class CancelarLanlerelClass
  {
    #region Variables locales
    /// <summary>
    /// Fields are filled once by the constructor and only read by Cancelar.
    /// </summary>
    string _rfc = string.Empty;
    string _cuentaPac = string.Empty;
    string _passCuentaPac = string.Empty;
    string _uuid = string.Empty;
    string _cer = string.Empty;
    string _key = string.Empty;
    string _passKey = string.Empty;
    string _empresa = string.Empty;
    string _isProxy = string.Empty;
    string _proxyAddress = string.Empty;
    string _usuarioProxy = string.Empty;
    string _passwordProxy = string.Empty;
    string _datoRetencion = string.Empty;
    string _datoPruebas = string.Empty;
    string _appStart = string.Empty;
    bool _esPruebas = false;
    bool _esRetencion = false;
    UtilityClass _utility = null;
    WebProxy _proxy = null;
    string _pathSalida = string.Empty;
    string _pathCer = string.Empty;
    string _pathKey = string.Empty;
    string _version = string.Empty;
    #endregion

    #region Constructor
    /// <summary>
    /// Reads args[1] through args[15], so args needs at least 16 entries; args[0] is not read, and
    /// a shorter array throws IndexOutOfRangeException here.
    /// </summary>
    public CancelarLanlerelClass(String[] args, WebProxy proxy)
    {
      // Environment.CurrentDirectory is read at construction time, so every path below is relative
      // to the directory the process is in at that moment, with a backslash appended.
      _appStart = Environment.CurrentDirectory + "\\";
      _cuentaPac = args[1];
      _passCuentaPac = args[2];
      _uuid = args[3];
      _rfc = args[4];
      _cer = args[5];
      _key = args[6];
      _passKey = args[7];
      _empresa = args[8];
      _datoRetencion = args[9];
      _datoPruebas = args[10];
      _isProxy = args[11];
      _proxyAddress = args[12];
      _usuarioProxy = args[13];
      _passwordProxy = args[14];
      _version = args[15];
      _proxy = proxy;

      // The output path is the start directory joined to the UUID; for example, start "C:\run\"
      // and UUID "abc" give "C:\run\abc", and UtilityClass receives the same path.
      _pathSalida = string.Format("{0}{1}", _appStart, _uuid);
      _utility = new UtilityClass(_pathSalida);
      // Only the exact text "1" turns either flag on; "0", "true" or an empty string leave it
      // false.
      _esRetencion = _datoRetencion == "1" ? true : false;
      _esPruebas = _datoPruebas == "1" ? true : false;
      // Certificate and key sit in a folder named after the company argument, and the extensions
      // are added here; for example, company "E1" and cer "c1" give "C:\run\E1\c1.cer".
      _pathCer = string.Format("{0}{1}\\{2}.cer", _appStart, _empresa, _cer);
      _pathKey = string.Format("{0}{1}\\{2}.key", _appStart, _empresa, _key);

      // Passwords are written as asterisks, and the other arguments are recorded as given.
      if (_esPruebas)
      {
        _utility.GuardarLog(_appStart, "Startup: ");
        _utility.GuardarLog(_cuentaPac, "Cta PAC: ");
        _utility.GuardarLog("********", "Pass PAC: ");
        _utility.GuardarLog(_uuid, "UUID: ");
        _utility.GuardarLog(_rfc, "RFC: ");
        _utility.GuardarLog(_cer, "CER: ");
        _utility.GuardarLog(_key, "KEY: ");
        _utility.GuardarLog("********", "Pass KEY: ");
        _utility.GuardarLog(_empresa, "Empresa: ");
        _utility.GuardarLog(_datoRetencion, "Retencion: ");
        _utility.GuardarLog(_datoPruebas, "Pruebas: ");
        _utility.GuardarLog(_isProxy, "Es proxy: ");
        _utility.GuardarLog(_proxyAddress, "Dirección proxy: ");
        _utility.GuardarLog(_usuarioProxy, "Usuario del proxy: ");
        _utility.GuardarLog("********", "Password del usuario proxy: ");
        _utility.GuardarLog(_version, "Version: ");
      }
    }
    #endregion

    #region Cancelar reacoger respuesta
    /// <summary>
    /// Every path ends in one GuardarSalida call. A missing file yields a "false" result carrying
    /// the ErrorEnLlaveKey code, whichever of the two files is absent, while two readable files
    /// lead to the web-service call.
    /// </summary>
    public void Cancelar()
    {
      // _cerBase64 and _keyBase64 hold the Base64 contents of the files named by _cer and _key.
      string _cerBase64 = string.Empty;
      string _keyBase64 = string.Empty;
      string[] _respuesta = null;

      if(System.IO.File.Exists(_pathCer))
      {
        _cerBase64 = Convert.ToBase64String(System.IO.File.ReadAllBytes(_pathCer));

        // The key is checked only after the certificate exists, so a missing certificate is
        // reported alone even when the key is also missing.
        if(System.IO.File.Exists(_pathKey))
          _keyBase64 = Convert.ToBase64String(System.IO.File.ReadAllBytes(_pathKey));
        else
        {
          _utility.GuardarLog(string.Format("No existe el archivo {0}", _pathKey), UtilityClass.ERRORES.ErrorEnLlaveKey.ToString(), (int)UtilityClass.ERRORES.ErrorEnLlaveKey, true, true);
          _respuesta = new String[3];
          _respuesta[0] = "false";
          _respuesta[1] = ((int)UtilityClass.ERRORES.ErrorEnLlaveKey).ToString();
          _respuesta[2] = UtilityClass.ERRORES.ErrorEnLlaveKey.ToString();
        }
      }
      else
      {
        _utility.GuardarLog(string.Format("No existe el archivo {0}", _pathCer), UtilityClass.ERRORES.ErrorEnLlaveKey.ToString(), (int)UtilityClass.ERRORES.ErrorEnLlaveKey, true, true);
        _respuesta = new String[3];
        _respuesta[0] = "false";
        _respuesta[1] = ((int)UtilityClass.ERRORES.ErrorEnLlaveKey).ToString();
        _respuesta[2] = UtilityClass.ERRORES.ErrorEnLlaveKey.ToString();
      }

      // An existing but zero-length file gives an empty Base64 string, so no cancellation runs and
      // _respuesta reaches GuardarSalida still null.
      if (!string.IsNullOrEmpty(_cerBase64) & !string.IsNullOrEmpty(_keyBase64))
      {
        TimbradoLanlerelClass _timbrado = new TimbradoLanlerelClass(_cuentaPac, _passCuentaPac, _proxy);
        // _esRetencion picks CancelarDRIP, which takes no version argument; otherwise CancelarCFDI
        // also receives _version.
        if (_esRetencion)
          _respuesta = _timbrado.CancelarDRIP(_rfc, _uuid, _cerBase64, _keyBase64, _passKey, _esPruebas);
        else
          _respuesta = _timbrado.CancelarCFDI(_rfc, _uuid, _cerBase64, _keyBase64, _passKey, _esPruebas, _version);

        // The result needs at least three elements. On "false", element 1 must parse as the
        // numeric code and element 2 is the message. Otherwise element 0 is parsed as the code and
        // elements 1 and 2 are joined, so a non-numeric element 0 throws FormatException, which
        // nothing here catches.
        if (_respuesta[0].Equals("false"))
          _utility.GuardarLog(_respuesta[2], UtilityClass.ERRORES.ErrorAlCancelar.ToString(), Convert.ToInt32(_respuesta[1]), true, true);
        else
          _utility.GuardarLog(string.Format("{0}. {1}", _respuesta[1], _respuesta[2]), UtilityClass.ERRORES.ErrorAlCancelar.ToString(), Convert.ToInt32(_respuesta[0]), true, true);
      }

      _utility.GuardarSalida(_respuesta, new System.Text.StringBuilder(),  _pathSalida, true);
    }
    #endregion
  }
}
