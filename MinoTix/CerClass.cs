/*
 * Reads a certificate file and writes its validity dates and subject fields, one per line, to an
 * output file through UtilityClass.GuardarSalida. ObtenerInfoCertificado returns true only when
 * the whole sequence succeeds. Any exception is logged instead, and a "false" result with the
 * ErrorEnCertificado code is written to the same file.
 */
namespace MinoTix
{
  using System;
  using System.Security.Cryptography.X509Certificates;
  using System.Text;

  using ConsoleUtilityLibrary;

  /// <summary>
  /// Summary description for CerClass.
  /// </summary>
  public class CerClass
  {
    #region Variables locales
    private string _pathApp = string.Empty;
    private string _nomCer = string.Empty;
    private string _nomEmpresa = string.Empty;
    /// <summary>
    /// Shared across calls: a failure sets only elements 0 and 1, so element 2 keeps what an
    /// earlier call left, and element 3 is never set.
    /// </summary>
    private string[] _respuesta = new string[4];
    private string _nomFileSalida = string.Empty;
    #endregion

    #region Constructor
    public CerClass(string pathApp, string empresa, string nomCer, string nomArchivoSalida)
    {
      _pathApp = pathApp;
      _nomCer = nomCer;
      _nomEmpresa = empresa;
      _nomFileSalida = nomArchivoSalida;
    }
    #endregion

    #region Obtener informacion del certificado certificado
    public bool ObtenerInfoCertificado()
    {
      StringBuilder _salida;
      _salida = new StringBuilder();
      bool _regresaInfo = false;
      X509Certificate _cert;
      string[] _info;

      try
      {
        // The path joins pathApp, the company folder and the name with backslashes and adds
        // ".cer"; for example, "C:\run", "E1" and "c1" give "C:\run\E1\c1.cer".
        _cert = new X509Certificate(string.Format(@"{0}\{1}\{2}.cer", _pathApp, _nomEmpresa, _nomCer));
        _salida.AppendLine(string.Format("validoDesde={0}", _cert.GetEffectiveDateString()));
        _salida.AppendLine(string.Format("validoHasta={0}", _cert.GetExpirationDateString()));
        // The subject is split at every comma, so "CN=A, O=B" becomes "CN=A" and "O=B" after
        // trimming; a comma inside a value splits that value too.
        _info = _cert.Subject.Split(',');
        foreach (string _datoInfo in _info)
        {
          _salida.AppendLine(_datoInfo.Trim());
        }

        _respuesta[0] = string.Empty;
        _respuesta[1] = string.Empty;
        _respuesta[2] = string.Empty;
        UtilityClass _utility = new UtilityClass();
        _utility.GuardarSalida(_respuesta, _salida, _nomFileSalida, false);
        _regresaInfo = true;
      }
      catch (NullReferenceException _ex)
      {
        UtilityClass _utility = new UtilityClass();
        _utility.GuardarLog(string.Format("Problema al leer certificado {0}, {1}--{2}", _nomCer, _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorEnCertificado.ToString(), (int)UtilityClass.ERRORES.ErrorEnCertificado, true, false);
        // _salida keeps whatever was appended before the exception, so the output may hold date
        // lines ahead of the failure result.
        _respuesta[0] = "false";
        _respuesta[1] = ((int)UtilityClass.ERRORES.ErrorEnCertificado).ToString();
        _utility.GuardarSalida(_respuesta, _salida, _nomFileSalida, false);
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass();
        _utility.GuardarLog(string.Format("Problema al leer certificado {0}, {1}--{2}", _nomCer, _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorEnCertificado.ToString(), (int)UtilityClass.ERRORES.ErrorEnCertificado, true, false);
        _respuesta[0] = "false";
        _respuesta[1] = ((int)UtilityClass.ERRORES.ErrorEnCertificado).ToString();
        _utility.GuardarSalida(_respuesta, _salida, _nomFileSalida, false);
      }

      return _regresaInfo;
    }
    #endregion
  }
}
