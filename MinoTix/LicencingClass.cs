/*
 * Builds a licence string from a company name and a limit date, puts it on the Windows clipboard
 * and reports the outcome in message boxes. The constructor only stores its inputs, and
 * MakeLicence does all the work. An empty company, a date that does not parse, or a failing
 * clipboard step each show an error box instead of throwing.
 */
using System;
using System.Text;

namespace MinoTix
{
    public class LicencingClass
    {
        private StringBuilder _sbFecha = null;
        private ConsoleUtilityLibrary.UtilityClass _utility = null;
        private DateTime _fecha = DateTime.Now;
        private string _empresa = string.Empty;

        public LicencingClass(string empresa, string fecha)
        {
            _sbFecha = new StringBuilder(fecha);
            _utility = new ConsoleUtilityLibrary.UtilityClass();
            _empresa = empresa;
        }

        /// <summary>
        /// Nothing is returned; every outcome, success or failure, is shown to the user in a
        /// message box.
        /// </summary>
        public void MakeLicence()
        {
            if (!string.IsNullOrEmpty(_empresa))
            {

                // The date is parsed only to validate it and to show it in long form, using the
                // current culture. The licence text embeds the date exactly as typed, so two
                // spellings of the same day give different licences.
                try { _fecha = DateTime.Parse(_sbFecha.ToString()); }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("La fecha introducida no tiene un formato correcto \r\n {0}", ex.Message),
                        "ERROR HACIENDO LICENCIA", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }

                try
                {
                    StringBuilder lBasica = new StringBuilder(string.Format("{0}|{1}", _empresa, _sbFecha.ToString()));
                    // The Hex routine receives the output of the Base64 routine, both called with
                    // true as first argument, so reading a licence back means undoing them in
                    // reverse order.
                    lBasica = _utility.CodingDecodingTexHex(true, _utility.CodingDecodingTexBase64(true, lBasica));
                    System.Windows.Forms.Clipboard.Clear();
                    System.Windows.Forms.Clipboard.SetText(lBasica.ToString());
                    // The box shows the text read back from the clipboard rather than lBasica, so
                    // a failing read also ends in the clipboard-in-use handler.
                    System.Windows.Forms.MessageBox.Show(string.Format("La licencia para {0} con fecha limite {1} es:\r\n {2} \r\n ya esta en tu portapapeles."
                        , _empresa, _fecha.ToLongDateString(), System.Windows.Forms.Clipboard.GetText()), "LICENCIA MOZARTWEB", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Information,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Portapapeles en uso \r\n {0}", ex.Message),
                        "ERROR HACIENDO LICENCIA", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            else
                System.Windows.Forms.MessageBox.Show("El valor de EMPRESA esta vacio, debes seleccionar una empresa para la licencia",
                    "SIN EMPRESA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
}
