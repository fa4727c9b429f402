/*
 * Builds a query string of the form "?re=issuer&rr=receiver&tt=total&id=UUID" and encodes it as a
 * QR code saved as a PNG at the path given to the constructor. FormarCBDERIP and the FormarCB
 * overloads differ only in where they find the issuer, receiver and total. The sources are a
 * retention XML, a CFDI parsed as a document, a CFDI searched as text, or values passed in; CBData
 * builds the same string without encoding it. They pad the total's integer part to ten digits and
 * its decimals to six, then call CBCode. Errors inside their try blocks are logged through
 * UtilityClass at the log path and turned into false or null.
 */
namespace MinoTix
{
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;

  using ConsoleUtilityLibrary;
  using MessagingToolkit.QRCode.Codec;
  using System.Text;
  using System.Xml;

  /// <summary>
  /// Summary description for CodigoBarrasClass.
  /// </summary>
  public class CodigoBarrasClass
  {
    #region Variables Locales
    /// <summary>
    /// Passed to each UtilityClass created for error reporting.
    /// </summary>
    private string _pathSalidaLog = string.Empty;
    /// <summary>
    /// Target PNG file; FileMode.Create overwrites it on every encode, so each call replaces the
    /// previous image.
    /// </summary>
    private string _pathSalidaCb = string.Empty;
    #endregion

    #region Constructor
    public CodigoBarrasClass(string pathSalida, string pathCb)
    {
      _pathSalidaLog = pathSalida;
      _pathSalidaCb = pathCb;
    }
    #endregion

    #region Crear codigo de barras
    #region Metodos Publicos
    /// <summary>
    /// Takes the issuer RFC from the first retenciones:Emisor. The receiver comes from
    /// retenciones:Nacional or, if that gives nothing, from the NumRegIdTrib of
    /// retenciones:Extranjero. The total is montoTotOperacion on retenciones:Totales. Returns true
    /// only when CBCode saved the image.
    /// </summary>
    public bool FormarCBDERIP(StringBuilder xmlData, string UUID)
    {
      bool _respuesta = false;
      string _rfcRecep = string.Empty;
      string _rfcEmisor = string.Empty;
      string _totalStr = string.Empty;
      string[] _datosTotal = null;
      int _millsTotal = 0;
      StringBuilder _millsPart = null;
      StringBuilder _aparteDecimal = null;

      StringBuilder _datosCB = new StringBuilder();
      XmlDocument _xmlCompleto = new XmlDocument();
      XmlNodeList _eReceptor = null;
      XmlNodeList _eTot = null;
      XmlNodeList _eEmisor = null;
      XmlElement _eEForData = null;
      XmlElement _eRForData = null;
      XmlElement _eTotForData = null;
      XmlElement _eForData = null;

      try
      {
        _xmlCompleto.LoadXml(xmlData.ToString());
        // GetElementsByTagName matches the qualified name, so the input must use exactly the
        // prefix "retenciones".
        _eEmisor = _xmlCompleto.GetElementsByTagName("retenciones:Emisor");
        _eForData = (XmlElement)_eEmisor[0];
        _rfcEmisor = _eForData.GetAttribute("RFCEmisor");

        _eReceptor = _xmlCompleto.GetElementsByTagName("retenciones:Nacional");
        // The XmlNodeList indexer gives null for an empty list, so a document without a Nacional
        // element falls through to Extranjero instead of throwing.
        _eForData = (XmlElement)_eReceptor[0];
        if (_eForData != null)
          _rfcRecep = _eForData.GetAttribute("RFCRecep");

        if (string.IsNullOrEmpty(_rfcRecep))
        {
          _eReceptor = _xmlCompleto.GetElementsByTagName("retenciones:Extranjero");
          _eForData = (XmlElement)_eReceptor[0];
          _rfcRecep = _eForData.GetAttribute("NumRegIdTrib");
        }

        _eTot = _xmlCompleto.GetElementsByTagName("retenciones:Totales");
        _eTotForData = (XmlElement)_eTot[0];
        _totalStr = _eTotForData.GetAttribute("montoTotOperacion");
        // The total must contain a dot; without one, element 1 is missing, and the
        // IndexOutOfRangeException is logged by the general catch, so the method returns false.
        _datosTotal = _totalStr.Split('.');
        _millsTotal = _datosTotal[0].Length;
        _millsPart = new StringBuilder(_datosTotal[0]);
        _aparteDecimal = new StringBuilder(_datosTotal[1]);

        // Pads the integer part with leading zeros to ten digits, so "1234.5" gives "0000001234".
        // The "!= 10" term adds nothing beyond "< 10". Parts longer than ten digits are kept as
        // they are, and an empty part, as in ".5", stays empty.
        if (_millsTotal < 10 & _millsTotal > 0 & _millsTotal != 10)
        {
          int _digitos = 10 - _millsTotal;
          for (int i = 0; i < _digitos; i++)
            _millsPart.Insert(0, "0");
        }

        // Pads the decimals on the right to six digits, so "5" becomes "500000" and the full total
        // becomes "0000001234.500000"; longer decimals are not cut.
        if (_datosTotal[1].Length < 6)
        {
          int _digitos = 6 - _datosTotal[1].Length;
          for (int i = 0; i < _digitos; i++)
            _aparteDecimal.Append("0");
        }

        // Values are inserted as they are; nothing in the string is URL-encoded.
        _datosCB.AppendFormat("?re={0}&rr={1}&tt={2}.{3}&id={4}", _rfcEmisor, _rfcRecep, _millsPart.ToString(), _aparteDecimal.ToString(), UUID);

        if (CBCode(_datosCB))
          _respuesta = true;
      }
      catch (XmlException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }

      return _respuesta;
    }

    /// <summary>
    /// Same steps for a CFDI parsed as XML, with the total taken from the first cfdi:Comprobante.
    /// Each attribute is read in lowercase first and, when empty, capitalized, so both the
    /// "rfc"/"total" and "Rfc"/"Total" spellings are accepted.
    /// </summary>
    public bool FormarCB(StringBuilder xmlData, string UUID)
    {
      bool _respuesta = false;
      string _rfcRecep = string.Empty;
      string _rfcEmisor = string.Empty;
      string _totalStr = string.Empty;
      int _millsTotal = 0;
      StringBuilder _millsPart = null;
      StringBuilder _aparteDecimal = null;

      StringBuilder _datosCB = new StringBuilder();
      XmlDocument _xmlCompleto = new XmlDocument();
      XmlNodeList _eReceptor = null;
      XmlNodeList _eEmisor = null;
      XmlNodeList _eTot = null;
      XmlElement _eEForData = null;
      XmlElement _eRForData = null;
      XmlElement _eTotForData = null;

      try
      {
        _xmlCompleto.LoadXml(xmlData.ToString());
        _eEmisor = _xmlCompleto.GetElementsByTagName("cfdi:Emisor");
        _eReceptor = _xmlCompleto.GetElementsByTagName("cfdi:Receptor");
        _eTot = _xmlCompleto.GetElementsByTagName("cfdi:Comprobante");
        // A missing Emisor, Receptor or Comprobante element gives null here, and the next
        // GetAttribute throws NullReferenceException, which the general catch logs.
        _eEForData = (XmlElement)_eEmisor[0];
        _eRForData = (XmlElement)_eReceptor[0];
        _eTotForData = (XmlElement)_eTot[0];
        _rfcEmisor = _eEForData.GetAttribute("rfc");

        if (string.IsNullOrEmpty(_rfcEmisor))
          _rfcEmisor = _eEForData.GetAttribute("Rfc");

        _rfcRecep = _eRForData.GetAttribute("rfc");

        if (string.IsNullOrEmpty(_rfcRecep))
          _rfcRecep = _eRForData.GetAttribute("Rfc");

        _totalStr = _eTotForData.GetAttribute("total");

        if (string.IsNullOrEmpty(_totalStr))
          _totalStr = _eTotForData.GetAttribute("Total");

        // Unlike the other overloads, this one accepts a total with no dot: "250" gives the
        // integer "0000000250" and the decimals "0" padded to "000000".
        if (_totalStr.Contains("."))
        {
          _millsTotal = _totalStr.Split('.')[0].Length;
          _millsPart = new StringBuilder(_totalStr.Split('.')[0]);
          _aparteDecimal = new StringBuilder(_totalStr.Split('.')[1]);
        }
        else
        {
          _millsTotal = _totalStr.Length;
          _millsPart = new StringBuilder(_totalStr);
          _aparteDecimal = new StringBuilder("0");
        }

        if (_millsTotal < 10 & _millsTotal > 0 & _millsTotal != 10)
        {
          int _digitos = 10 - _millsTotal;
          for (int i = 0; i < _digitos; i++)
            _millsPart.Insert(0, "0");
        }

        if (_aparteDecimal.Length < 6)
        {
          int _digitos = 6 - _aparteDecimal.Length;
          for (int i = 0; i < _digitos; i++)
            _aparteDecimal.Append("0");
        }

        _datosCB.AppendFormat("?re={0}&rr={1}&tt={2}.{3}&id={4}", _rfcEmisor, _rfcRecep, _millsPart.ToString(), _aparteDecimal.ToString(), UUID);

        if (CBCode(_datosCB))
          _respuesta = true;
      }
      catch (XmlException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }

      return _respuesta;
    }

    /// <summary>
    /// Finds the values by searching the raw text instead of parsing it, so only lowercase rfc and
    /// total attributes in double quotes are recognised; the padding matches FormarCBDERIP.
    /// </summary>
    public bool FormarCB(string xmlData, string UUID)
    {
      bool _respuesta = false;
      string _rfcRecep = string.Empty;
      string _rfcEmisor = string.Empty;
      string _totalStr = string.Empty;
      string[] _totalSplit = null;
      int _millsTotal = 0;
      StringBuilder _millsPart = null;
      StringBuilder _aparteDecimal = null;

      StringBuilder _datosCB = new StringBuilder();
      int _indexEmisor, _indexReceptor, _indexRfcEmisor, _indexRfcReceptor, _indexTotalTemp, _indexFinRfcEmisor, _indexFinRfcReceptor, _indexTotal;
      try
      {
        _indexEmisor = xmlData.IndexOf("cfdi:Emisor");
        _indexReceptor = xmlData.IndexOf("cfdi:Receptor");
        // Each rfc search starts at its element's tag, so it takes the first rfc=" after that tag;
        // the +5 skips the five characters of rfc=" to reach the value's first character.
        _indexRfcEmisor = xmlData.IndexOf("rfc=\"", _indexEmisor) + 5;
        _indexRfcReceptor = xmlData.IndexOf("rfc=\"", _indexReceptor) + 5;
        // The leading space keeps a subtotal=" attribute from matching, since there "total"
        // follows a letter; the +8 skips the eight characters of ' total="'.
        _indexTotalTemp = xmlData.IndexOf(" total=\"") + 8;
        _indexFinRfcEmisor = xmlData.IndexOf("\"", _indexRfcEmisor);
        _indexFinRfcReceptor = xmlData.IndexOf("\"", _indexRfcReceptor);
        _indexTotal = xmlData.IndexOf("\"", _indexTotalTemp);
        // Each value runs from its start index up to the next double quote.
        _rfcEmisor = xmlData.Substring(_indexRfcEmisor, _indexFinRfcEmisor - _indexRfcEmisor);
        _rfcRecep = xmlData.Substring(_indexRfcReceptor, _indexFinRfcReceptor - _indexRfcReceptor);
        _totalStr = xmlData.Substring(_indexTotalTemp, _indexTotal - _indexTotalTemp);
        _totalSplit = _totalStr.Split('.');
        _millsTotal = _totalSplit[0].Length;
        _millsPart = new StringBuilder(_totalSplit[0]);
        // A total without a dot throws here; the general catch logs it and the method returns
        // false.
        _aparteDecimal = new StringBuilder(_totalSplit[1]);

        if (_millsTotal < 10 & _millsTotal > 0 & _millsTotal != 10)
        {
          int _digitos = 10 - _millsTotal;
          for (int i = 0; i < _digitos; i++)
            _millsPart.Insert(0, "0");
        }

        if (_totalSplit[1].Length < 6)
        {
          int _digitos = 6 - _totalSplit[1].Length;
          for (int i = 0; i < _digitos; i++)
            _aparteDecimal.Append("0");
        }

        _datosCB.AppendFormat("?re={0}&rr={1}&tt={2}.{3}&id={4}", _rfcEmisor, _rfcRecep, _millsPart.ToString(), _aparteDecimal.ToString(), UUID);

        if (CBCode(_datosCB))
          _respuesta = true;
      }
      catch (XmlException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }

      return _respuesta;
    }

    /// <summary>
    /// Formats a total given as text, which must contain a dot, and encodes it together with the
    /// RFCs and UUID, which are passed through unchanged.
    /// </summary>
    public bool FormarCB(string rfcEmisor, string rfcReceptor, string total, string UUID)
    {
      bool _respuesta = false;
      string[] _totalSplit = null;
      int _millsTotal = 0;
      StringBuilder _millsPart = null;
      StringBuilder _aparteDecimal = null;

      StringBuilder _datosCB = new StringBuilder();
      XmlDocument _xmlCompleto = new XmlDocument();
      try
      {
        _totalSplit = total.Split('.');
        _millsTotal = _totalSplit[0].Length;
        _millsPart = new StringBuilder(_totalSplit[0]);
        _aparteDecimal = new StringBuilder(_totalSplit[1]);

        if (_millsTotal < 10 & _millsTotal > 0 & _millsTotal != 10)
        {
          int _digitos = 10 - _millsTotal;
          for (int i = 0; i < _digitos; i++)
            _millsPart.Insert(0, "0");
        }

        if (_totalSplit[1].Length < 6)
        {
          int _digitos = 6 - _totalSplit[1].Length;
          for (int i = 0; i < _digitos; i++)
            _aparteDecimal.Append("0");
        }

        _datosCB.AppendFormat("?re={0}&rr={1}&tt={2}.{3}&id={4}", rfcEmisor, rfcReceptor, _millsPart.ToString(), _aparteDecimal.ToString(), UUID);

        if (CBCode(_datosCB))
          _respuesta = true;
      }
      catch (XmlException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }

      return _respuesta;
    }

    /// <summary>
    /// Returns the query string without encoding it, or null after logging when the total cannot be
    /// split, for example when it has no dot.
    /// </summary>
    public StringBuilder CBData(string rfcEmisor, string rfcReceptor, string total, string UUID)
    {
      string[] _totalSplit = null;
      int _millsTotal = 0;
      StringBuilder _millsPart = null;
      StringBuilder _aparteDecimal = null;

      StringBuilder _datosCB = new StringBuilder();
      XmlDocument _xmlCompleto = new XmlDocument();
      try
      {
        _totalSplit = total.Split('.');
        _millsTotal = _totalSplit[0].Length;
        _millsPart = new StringBuilder(_totalSplit[0]);
        _aparteDecimal = new StringBuilder(_totalSplit[1]);

        if (_millsTotal < 10 & _millsTotal > 0 & _millsTotal != 10)
        {
          int _digitos = 10 - _millsTotal;
          for (int i = 0; i < _digitos; i++)
            _millsPart.Insert(0, "0");

          // El signo negativo se recorre al inicio de la parte entera.
          if (_millsPart.ToString().Contains("-"))
          {
            // For "-12.5", padding gives "0000000-12". This Replace turns every '-' into '0',
            // giving "0000000012", and the next one puts '-' back only at index 0, giving
            // "-000000012", still ten characters.
            _millsPart.Replace('-', '0');
            _millsPart.Replace('0', '-', 0, 1);
          }
        }

        if (_totalSplit[1].Length < 6)
        {
          int _digitos = 6 - _totalSplit[1].Length;
          for (int i = 0; i < _digitos; i++)
            _aparteDecimal.Append("0");
        }

        _datosCB.AppendFormat("?re={0}&rr={1}&tt={2}.{3}&id={4}", rfcEmisor, rfcReceptor, _millsPart.ToString(), _aparteDecimal.ToString(), UUID);
      }
      catch (XmlException _ex)
      {
        _datosCB = null;
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }
      catch (Exception _ex)
      {
        _datosCB = null;
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al codificar el codigó de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ErrorAlGenerarCb.ToString(), (int)UtilityClass.ERRORES.ErrorAlGenerarCb, true, true);
      }

      return _datosCB;
    }
    #endregion

    #region Metodos Privados
    /// <summary>
    /// Turns the text into its UTF-8 bytes and reads them as an image through BytesToImage; any
    /// exception gives null.
    /// </summary>
    private Image Base64ToImage(string ImagenBase64, string mensajeError)
    {
      try
      {
        Byte[] _imagenBytes;
        Image _imagenCB;
        UTF8Encoding _encoder = new UTF8Encoding();
        _imagenBytes = _encoder.GetBytes(ImagenBase64);
        _imagenCB = BytesToImage(_imagenBytes);
        mensajeError = "";
        return _imagenCB;
      }
      catch (Exception _ex)
      {
        mensajeError = _ex.Message;
        return null;
      }
    }

    /// <summary>
    /// Convert.FromBase64String throws FormatException for text that is not valid Base64, and
    /// nothing here catches it.
    /// </summary>
    private byte[] Base64ToBytes(string ImagenBase64)
    {
      Byte[] _imagenBytes;
      // 
      // Se convierte el Base64 a array bytes.
      // 
      _imagenBytes = Convert.FromBase64String(ImagenBase64);
      return _imagenBytes;
    }

    private Image BytesToImage(byte[] ImagenBytes)
    {
      // The stream is left open because an Image loaded with Image.FromStream needs its stream for
      // as long as the image is used.
      MemoryStream _ms = new MemoryStream(ImagenBytes);
      return Image.FromStream(_ms);
    }
    #endregion

    #region Crear Codigo Barras
    /// <summary>
    /// Uses a fixed scale of 3 and version 10, bypassing the length-based choice of the
    /// two-argument overload.
    /// </summary>
    public bool CBCode(StringBuilder dataCode)
    {
      return CBCode(dataCode, 3, 10);
    }

    public bool CBCode(StringBuilder dataCode, int scale)
    {
      // The version grows with the text length: up to 14 characters gives 1, 15 to 26 gives 2, 27
      // to 42 gives 3, 43 to 62 gives 4, and anything longer gives 10, so a 70-character string
      // uses version 10.
      int _version = 1;
      if (dataCode.Length > 14) _version = 2;
      if (dataCode.Length > 26) _version = 3;
      if (dataCode.Length > 42) _version = 4;
      if (dataCode.Length > 62) _version = 10;

      return CBCode(dataCode, scale, _version);
    }

    private bool CBCode(StringBuilder dataCode, int scale, int version)
    {
      bool _respuesta = false;
      // Byte mode and error-correction level M are fixed; only the scale and the version come from
      // the caller.
      QRCodeEncoder _qrCode = new QRCodeEncoder();
      _qrCode.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
      _qrCode.QRCodeScale = scale;
      _qrCode.QRCodeVersion = version;
      _qrCode.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;

      Image _imagen;

      try
      {
        // Any exception from Encode, not only from saving, reaches the catches below and is logged
        // under ProblemaConArchivo.
        _imagen = _qrCode.Encode(dataCode.ToString());
        using (FileStream _fs = new FileStream(_pathSalidaCb, FileMode.Create))
        {
          _imagen.Save(_fs, ImageFormat.Png);
          _fs.Flush();
          _fs.Close();
        }

        // Set only after the PNG has been written and the stream closed.
        _respuesta = true;
      }
      catch (DirectoryNotFoundException _ex)
      {
        // DirectoryNotFoundException and FileNotFoundException derive from IOException, so their
        // catches must stay ahead of its catch; every branch logs the same message and returns
        // false.
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al hacer/guardar codigo de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ProblemaConArchivo.ToString(), (int)UtilityClass.ERRORES.ProblemaConArchivo, true, true);
        return _respuesta;
      }
      catch (FileNotFoundException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al hacer/guardar codigo de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ProblemaConArchivo.ToString(), (int)UtilityClass.ERRORES.ProblemaConArchivo, true, true);
        return _respuesta;
      }
      catch (IOException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al hacer/guardar codigo de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ProblemaConArchivo.ToString(), (int)UtilityClass.ERRORES.ProblemaConArchivo, true, true);
        return _respuesta;
      }
      catch (NullReferenceException _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al hacer/guardar codigo de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ProblemaConArchivo.ToString(), (int)UtilityClass.ERRORES.ProblemaConArchivo, true, true);
        return _respuesta;
      }
      catch (Exception _ex)
      {
        UtilityClass _utility = new UtilityClass(_pathSalidaLog);
        _utility.GuardarLog(string.Format("Problema al hacer/guardar codigo de barras: {0}--{1}.", _ex.Message, _ex.StackTrace), UtilityClass.ERRORES.ProblemaConArchivo.ToString(), (int)UtilityClass.ERRORES.ProblemaConArchivo, true, true);
        return _respuesta;
      }

      return _respuesta;
    }
    #endregion
    #endregion
  }
}
