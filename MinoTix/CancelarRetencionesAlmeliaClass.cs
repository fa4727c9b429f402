/*
 * Cancels a batch of retention documents whose UUIDs are listed in a file, sending all of them in
 * one call. The constructor stores positional arguments and, unless the test flag is "0", records
 * them through UtilityClass with passwords masked. CancelarDerips reads the UUID list and asks
 * OperacionesDeripClass for a PFX string built from the company's certificate and key. It then
 * sends the list with that string through TimbradoDERIP2015Class and reports the answer. While it
 * runs, the process-wide WebRequest.DefaultWebProxy is replaced by the proxy given to the
 * constructor.
 */
namespace MinoTix
{
  using System;
  using System.Collections.Generic;
  using System.Net;

  using ConsoleUtilityLibrary;
  using EvdaTra;

  /// <summary>
  /// Summary description for CancelarRetencionesAlmeliaClass.
  /// </summary>
  public class CancelarRetencionesAlmeliaClass
  {
    #region Variables Locales
    /// <summary>
    /// _pathUuids is both the input list and the path handed to UtilityClass,
    /// OperacionesDeripClass, TimbradoDERIP2015Class and GuardarSalida.
    /// </summary>
    string _pathUuids = string.Empty;
    string _rfc = string.Empty;
    string _cuentaPac = string.Empty;
    string _passCuentaPac = string.Empty;
    string _UUID = string.Empty;
    string _cer = string.Empty;
    string _key = string.Empty;
    string _passKey = string.Empty;
    string _empresa = string.Empty;
    string _isProxy = string.Empty;
    string _proxyAddress = string.Empty;
    string _usuarioProxy = string.Empty;
    string _passwordProxy = string.Empty;
    string _datoPruebas = string.Empty;
    string _appStart = string.Empty;
    /// <summary>
    /// Holds the last web-service answer and is cleared at the start of each batch.
    /// </summary>
    String[] _respuesta = null;

    UtilityClass _utility = null;
    WebProxy _proxy = null;
    #endregion

    #region Constructor
    /// <summary>
    /// The argument layout differs from CancelarLanlerelClass: args[3] is a file listing the UUIDs,
    /// and there is no retention flag or version. args needs at least 14 entries.
    /// </summary>
    public CancelarRetencionesAlmeliaClass(String[] args, WebProxy proxy, string appStart)
    {
      _appStart = appStart;
      _cuentaPac = args[1];
      _passCuentaPac = args[2];
      _pathUuids = args[3];
      _rfc = args[4];
      _cer = args[5];
      _key = args[6];
      _passKey = args[7];
      _empresa = args[8];
      _datoPruebas = args[9];
      _isProxy = args[10];
      _proxyAddress = args[11];
      _usuarioProxy = args[12];
      _passwordProxy = args[13];
      _proxy = proxy;

      _utility = new UtilityClass(_pathUuids);

      // Any value other than the exact text "0", including an empty string, turns this logging on,
      // unlike the "1" test in CancelarLanlerelClass.
      if (_datoPruebas != "0")
      {
        _utility.GuardarLog(_appStart, "Startup: ");
        _utility.GuardarLog(_pathUuids, "Path uiids: ");
        _utility.GuardarLog(_rfc, "RFC: ");
        _utility.GuardarLog(_cuentaPac, "Cta PAC: ");
        _utility.GuardarLog("********", "Pass PAC: ");
        _utility.GuardarLog(_cer, "CER: ");
        _utility.GuardarLog(_key, "KEY: ");
        _utility.GuardarLog("********", "Pass KEY: ");
        _utility.GuardarLog(_isProxy.ToString(), "Es proxy: ");
        _utility.GuardarLog(_usuarioProxy.ToString(), "Usuario del proxy: ");
        _utility.GuardarLog("********", "Password del usuario proxy: ");
        _utility.GuardarLog(_datoPruebas, "Pruebas: ");
        _utility.GuardarLog(_proxyAddress, "Dirección proxy: ");
      }
    }
    #endregion

    #region Cancelar Derips
    public void CancelarDerips()
    {
      // The current default proxy is saved so it can be put back at the end. Until then, every
      // WebRequest in the process that relies on the default uses _proxy.
      IWebProxy _proxyOriginal = WebRequest.DefaultWebProxy;

      // With a null proxy the default is left as it was.
      if(_proxy != null)
        WebRequest.DefaultWebProxy = _proxy;

      List<string> _uuidsCancelar = new List<string>();
      _uuidsCancelar = _utility.ReadDataFileToList(_pathUuids, false);
      // An empty list skips all work and writes no output; only the proxy is restored.
      if (_uuidsCancelar.Count > 0)
      {
        string _p12 = string.Empty;
        _respuesta = null;

        // The start path gets its trailing backslash here, since the constructor stores appStart
        // as given.
        OperacionesDeripClass _operacionesDerip = new OperacionesDeripClass(string.Format(@"{0}\", _appStart), _pathUuids, _cer, _key, _passKey, _empresa);
        _p12 = _operacionesDerip.ObtenerCadenaPfx();

        // An empty PFX string ends the batch without a log entry from this method and without
        // output.
        if (!string.IsNullOrEmpty(_p12))
        {
          TimbradoDERIP2015Class _timbrado = new TimbradoDERIP2015Class(_pathUuids, _cuentaPac, _passCuentaPac);
          _respuesta = _timbrado.CancelarRetenciones(_rfc, _uuidsCancelar, _p12, _passKey);

          if (_respuesta!= null)
          {
            // The non-short-circuit | checks all three. The log code comes from element 0, which
            // must be numeric; when element 0 is empty, element 1 holds the message and the code is
            // ErrorAlCancelar. Element 3 is checked only when the first three are empty.
            if (!string.IsNullOrEmpty(_respuesta[0]) | !string.IsNullOrEmpty(_respuesta[1]) | !string.IsNullOrEmpty(_respuesta[2]))
            {
              if (!string.IsNullOrEmpty(_respuesta[0]))
              {
                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.ErrorAlCancelar.ToString(), Convert.ToInt32(_respuesta[0]), true, true);
              }
              else if (string.IsNullOrEmpty(_respuesta[0]) & !string.IsNullOrEmpty(_respuesta[1]))
              {
                _utility.GuardarLog(_respuesta[1] + "--" + _respuesta[2], UtilityClass.ERRORES.ErrorAlCancelar.ToString(), (int)UtilityClass.ERRORES.ErrorAlCancelar, true, true);
              }
            }
            else if (string.IsNullOrEmpty(_respuesta[3]))
              _utility.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.ErrorAlCancelar.ToString(), (int)UtilityClass.ERRORES.ErrorAlCancelar, true, true);


            // Output is written for every non-null answer, whether it reports an error or not.
            _utility.GuardarSalida(_respuesta, new System.Text.StringBuilder(), _pathUuids, true);
          }
          else
            _utility.GuardarLog("El WS no responde un error concreto.", UtilityClass.ERRORES.ErrorAlCancelar.ToString(), (int)UtilityClass.ERRORES.ErrorAlCancelar, true, true);
        }
      }

      // Reached on every path that returns normally, including the empty-list and empty-PFX cases.
      WebRequest.DefaultWebProxy = _proxyOriginal;
    }
    #endregion
  }
}
