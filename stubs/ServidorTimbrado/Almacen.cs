// Stand-in for the stamping providers' web services: the store shared by every provider's handlers —
// the configured accounts (user, password, credits) and each stamped document, kept by UUID and by
// reference with its emitter, receiver, total and cancellation state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServidorTimbrado
{
    public class Cuenta
    {
        public string Usuario;
        public string Password;
        public int Creditos;
    }

    public class Documento
    {
        public string Uuid;
        public string Referencia;
        public string Usuario;
        /// <summary>"3.3", "3.2" o "retencion"</summary>
        public string Tipo;
        public string Emisor;
        public string Receptor;
        public string Total;
        public string Xml;
        public string FechaTimbrado;
        public string VersionTimbre;
        public string SelloCFD;
        public string NoCertificadoSAT;
        public string SelloSAT;
        public bool Cancelado;
        public DateTime FechaCancelacion;
    }

    public class Almacen
    {
        private readonly object _candado = new object();
        private readonly Dictionary<string, Cuenta> _cuentas = new Dictionary<string, Cuenta>();
        private readonly Dictionary<string, Documento> _porUuid = new Dictionary<string, Documento>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Documento> _porReferencia = new Dictionary<string, Documento>();

        /// <summary>
        /// Cuentas en el formato de la configuración: usuario|password|creditos separadas por ';'.
        /// </summary>
        public Almacen(string cuentas)
        {
            foreach (string c in (cuentas ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] datos = c.Split('|');
                _cuentas[datos[0].Trim()] = new Cuenta { Usuario = datos[0].Trim(), Password = datos[1], Creditos = int.Parse(datos[2]) };
            }
        }

        /// <summary>
        /// La cuenta cuando usuario y password coinciden; null si no.
        /// </summary>
        public Cuenta Autenticar(string usuario, string password)
        {
            return Autenticar(usuario, password, p => p);
        }

        /// <summary>
        /// Para servicios que reciben el password ya transformado (p. ej. su MD5): la cuenta cuando el
        /// password recibido es transformar(password de la cuenta); null si no.
        /// </summary>
        public Cuenta Autenticar(string usuario, string password, Func<string, string> transformar)
        {
            Cuenta cuenta;
            lock (_candado)
                if (usuario != null && _cuentas.TryGetValue(usuario, out cuenta) && transformar(cuenta.Password) == password)
                    return cuenta;
            return null;
        }

        public int Creditos(Cuenta cuenta)
        {
            lock (_candado) return cuenta.Creditos;
        }

        public Documento PorUuid(string uuid)
        {
            Documento doc;
            lock (_candado) return uuid != null && _porUuid.TryGetValue(uuid.Trim(), out doc) ? doc : null;
        }

        public Documento PorReferencia(string usuario, string referencia)
        {
            Documento doc;
            lock (_candado) return _porReferencia.TryGetValue(usuario + "|" + referencia, out doc) ? doc : null;
        }

        /// <summary>
        /// true si el RFC aparece como emisor o receptor de algún documento guardado; un RFC vacío
        /// (el receptor extranjero de una retención no lo lleva) no es de ninguno.
        /// </summary>
        public bool ConoceRfc(string rfc)
        {
            lock (_candado)
                return !string.IsNullOrWhiteSpace(rfc) && _porUuid.Values.Any(d => string.Equals(d.Emisor, rfc, StringComparison.OrdinalIgnoreCase)
                                             || string.Equals(d.Receptor, rfc, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Descuenta un crédito y guarda el documento; false (sin guardar) cuando la cuenta ya no tiene
        /// créditos. Sin referencia el documento sólo se guarda por UUID.
        /// </summary>
        public bool Guardar(Cuenta cuenta, Documento doc)
        {
            lock (_candado)
            {
                if (cuenta.Creditos <= 0) return false;
                cuenta.Creditos--;
                doc.Usuario = cuenta.Usuario;
                _porUuid[doc.Uuid] = doc;
                if (!string.IsNullOrEmpty(doc.Referencia))
                    _porReferencia[cuenta.Usuario + "|" + doc.Referencia] = doc;
                return true;
            }
        }

        /// <summary>
        /// Cancela el UUID para el RFC emisor. Códigos de resultado de la cancelación: 201 cancelado,
        /// 202 ya estaba cancelado, 203 no corresponde al emisor, 205 no existe.
        /// </summary>
        public string Cancelar(string uuid, string rfcEmisor)
        {
            lock (_candado)
            {
                Documento doc;
                if (uuid == null || !_porUuid.TryGetValue(uuid.Trim(), out doc)) return "205";
                if (!string.Equals(doc.Emisor, rfcEmisor, StringComparison.OrdinalIgnoreCase)) return "203";
                if (doc.Cancelado) return "202";
                doc.Cancelado = true;
                doc.FechaCancelacion = DateTime.Now;
                return "201";
            }
        }
    }
}
