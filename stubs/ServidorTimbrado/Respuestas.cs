// Stand-in for the stamping providers' web services: builders of reply bodies shared by the providers —
// WCF DataContractSerializer replies (document/literal wrapped) and ASMX string[] replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ServidorTimbrado
{
    /// <summary>
    /// Un objeto de contrato de datos: nombre y espacio de nombres del contrato y sus miembros. Valores de
    /// miembro: string, bool, int, Contrato o Contrato[] (null = miembro omitido).
    /// </summary>
    public class Contrato
    {
        public string Nombre;
        public string Ns;
        public SortedDictionary<string, object> Miembros = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public Contrato(string nombre, string ns)
        {
            Nombre = nombre;
            Ns = ns;
        }

        public Contrato Con(string miembro, object valor)
        {
            Miembros[miembro] = valor;
            return this;
        }
    }

    public static class Respuestas
    {
        /// <summary>
        /// Cuerpo de la respuesta WCF: &lt;OpResponse xmlns=nsServicio&gt;&lt;OpResult&gt;miembros...; los miembros
        /// van en orden alfabético, como los escribe DataContractSerializer cuando no fijan Order.
        /// </summary>
        public static string Wcf(string operacion, string nsServicio, Contrato resultado)
        {
            return Escribir(w =>
            {
                w.WriteStartElement(operacion + "Response", nsServicio);
                w.WriteStartElement(operacion + "Result", nsServicio);
                w.WriteAttributeString("xmlns", "i", null, "http://www.w3.org/2001/XMLSchema-instance");
                foreach (KeyValuePair<string, object> m in resultado.Miembros)
                    Miembro(w, resultado.Ns, m.Key, m.Value);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        /// <summary>
        /// Cuerpo de la respuesta ASMX de una operación que regresa string[]:
        /// &lt;OpResponse xmlns=ns&gt;&lt;OpResult&gt;&lt;string&gt;...&lt;/string&gt;...
        /// </summary>
        public static string Arreglo(string operacion, string ns, params string[] valores)
        {
            return Escribir(w =>
            {
                w.WriteStartElement(operacion + "Response", ns);
                w.WriteStartElement(operacion + "Result", ns);
                foreach (string v in valores)
                    w.WriteElementString("string", ns, v ?? string.Empty);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        private static void Miembro(XmlWriter w, string ns, string nombre, object valor)
        {
            if (valor == null) return;
            w.WriteStartElement(nombre, ns);
            if (valor is Contrato)
            {
                Contrato c = (Contrato)valor;
                foreach (KeyValuePair<string, object> m in c.Miembros)
                    Miembro(w, c.Ns, m.Key, m.Value);
            }
            else if (valor is Contrato[])
            {
                foreach (Contrato c in (Contrato[])valor)
                    Miembro(w, c.Ns, c.Nombre, c);
            }
            else if (valor is bool)
                w.WriteString((bool)valor ? "true" : "false");
            else
                w.WriteString(Convert.ToString(valor, System.Globalization.CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }

        private static string Escribir(Action<XmlWriter> escribir)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                escribir(w);
            return sb.ToString();
        }
    }
}
