// Stand-in for OpenPop.NET's message types (OpenPop.Mime, OpenPop.Mime.Header, OpenPop.Mime.Decode):
// only the members the program calls; the message is parsed by MimeKit.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    public class Message
    {
        private readonly MimeMessage _mensaje;

        /// <summary>
        /// Unlike OpenPop's Message, which has a public constructor taking the raw message bytes,
        /// this one can only be built inside the assembly from a message MimeKit has already
        /// parsed.
        /// </summary>
        internal Message(MimeMessage mensaje)
        {
            _mensaje = mensaje;
            Headers = new MessageHeader(mensaje.Headers);
        }

        public MessageHeader Headers { get; private set; }

        /// <summary>The first text/plain part, or null when there is none.</summary>
        public MessagePart FindFirstPlainTextVersion()
        {
            TextPart parte = _mensaje.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsPlain);
            return parte == null ? null : new MessagePart(Decode.Contenido.Decodificar(parte), parte.ContentType.CharsetEncoding ?? Encoding.ASCII);
        }
    }

    public class MessagePart
    {
        internal MessagePart(byte[] body, Encoding bodyEncoding)
        {
            Body = body;
            BodyEncoding = bodyEncoding;
        }

        /// <summary>The part's content with its transfer encoding undone, in the part's own charset.</summary>
        public byte[] Body { get; private set; }

        /// <summary>The part's charset; US-ASCII (MIME's default) when it names none.</summary>
        public Encoding BodyEncoding { get; private set; }
    }
}

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        internal MessageHeader(HeaderList cabeceras)
        {
            InternetAddressList de = Direcciones(cabeceras[HeaderId.From]);
            From = de == null || de.Count == 0 ? null : new RfcMailAddress(de[0]);
            InternetAddressList para = Direcciones(cabeceras[HeaderId.To]);
            To = para == null ? new List<RfcMailAddress>() : para.Mailboxes.Select(m => new RfcMailAddress(m)).ToList();
            Subject = cabeceras[HeaderId.Subject];
        }

        public RfcMailAddress From { get; private set; }

        public List<RfcMailAddress> To { get; private set; }

        public string Subject { get; private set; }

        private static InternetAddressList Direcciones(string valor)
        {
            InternetAddressList lista;
            return valor != null && InternetAddressList.TryParse(valor, out lista) ? lista : null;
        }
    }

    public class RfcMailAddress
    {
        private readonly string _raw;
        private readonly MailAddress _mailAddress;

        internal RfcMailAddress(InternetAddress direccion)
        {
            _raw = direccion.ToString();
            MailboxAddress buzon = direccion as MailboxAddress;
            if (buzon != null)
            {
                Address = buzon.Address;
                try { _mailAddress = new MailAddress(buzon.Address, buzon.Name); }
                catch (System.FormatException) { }
            }
        }

        public string Address { get; private set; }

        public bool HasValidMailAddress
        {
            get { return _mailAddress != null; }
        }

        public override string ToString()
        {
            return HasValidMailAddress ? _mailAddress.ToString() : _raw;
        }
    }
}

namespace OpenPop.Mime.Decode
{
    internal static class Contenido
    {
        /// <summary>Undoes the part's transfer encoding (base64, quoted-printable).</summary>
        internal static byte[] Decodificar(MimePart parte)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                parte.Content.DecodeTo(ms);
                return ms.ToArray();
            }
        }
    }
}
