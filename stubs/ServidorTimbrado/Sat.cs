// Stand-in for the SAT's CFDI status service (ConsultaCFDIService): answers Consulta with the Acuse of a
// document the stamping stand-ins keep — found by the UUID of the printed expression and matched on
// emitter, receiver and total — "Vigente" or "Cancelado"; any other expression is not found.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ServidorTimbrado
{
    public class Sat
    {
        const string NsTempuri = "http://tempuri.org/";
        const string NsAcuse = "http://schemas.datacontract.org/2004/07/Sat.Cfdi.Negocio.ConsultaCfdi.Servicio";

        private readonly Almacen _almacen;

        public Sat(Almacen almacen)
        {
            _almacen = almacen;
        }

        public void Registrar(Servidor servidor)
        {
            servidor.Registrar("/ConsultaCFDIService.svc", "Consulta", p => Respuestas.Wcf("Consulta", NsTempuri, Consulta(p.Valor("expresionImpresa"))));
        }

        /// <summary>
        /// Acuse de la expresión impresa ?re=emisor&amp;rr=receptor&amp;tt=total&amp;id=UUID.
        /// </summary>
        Contrato Consulta(string expresion)
        {
            Dictionary<string, string> valores = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string par in (expresion ?? string.Empty).TrimStart('?').Split('&'))
            {
                int igual = par.IndexOf('=');
                if (igual > 0) valores[par.Substring(0, igual).Trim()] = par.Substring(igual + 1).Trim();
            }
            string re, rr, tt, id;
            valores.TryGetValue("re", out re);
            valores.TryGetValue("rr", out rr);
            valores.TryGetValue("tt", out tt);
            valores.TryGetValue("id", out id);

            Documento doc = _almacen.PorUuid(id);
            decimal totalExpresion, totalDocumento;
            bool coincide = doc != null
                && string.Equals(doc.Emisor, re, StringComparison.OrdinalIgnoreCase)
                && string.Equals(doc.Receptor, rr, StringComparison.OrdinalIgnoreCase)
                && decimal.TryParse(tt, NumberStyles.Number, CultureInfo.InvariantCulture, out totalExpresion)
                && decimal.TryParse(doc.Total, NumberStyles.Number, CultureInfo.InvariantCulture, out totalDocumento)
                && totalExpresion == totalDocumento;

            Contrato acuse = new Contrato("Acuse", NsAcuse);
            if (coincide)
                return acuse.Con("CodigoEstatus", "S - Comprobante obtenido satisfactoriamente.").Con("Estado", doc.Cancelado ? "Cancelado" : "Vigente");
            return acuse.Con("CodigoEstatus", "N - 602: Comprobante no encontrado.").Con("Estado", "No Encontrado");
        }
    }
}
