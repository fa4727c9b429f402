// Stand-in for OpenPop.NET's POP3 client (OpenPop.Pop3) and its exceptions: only the members the
// program calls; the POP3 session is run by MailKit.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using MailKit;
using MailKit.Security;
using OpenPop.Mime;
using OpenPop.Mime.Header;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    public class Pop3Client : IDisposable
    {
        private readonly MailKit.Net.Pop3.Pop3Client _cliente = new MailKit.Net.Pop3.Pop3Client();

        public bool Connected
        {
            get { return _cliente.IsConnected; }
        }

        public void Connect(string hostname, int port, bool useSsl)
        {
            try
            {
                // Calling Connect while already connected gives MailKit's
                // InvalidOperationException, which neither catch maps, whereas OpenPop throws its
                // InvalidUseException in that case.
                _cliente.Connect(hostname, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            }
            catch (SocketException ex)
            {
                throw new PopServerNotFoundException(ex.Message, ex);
            }
            catch (MailKit.Net.Pop3.Pop3ProtocolException ex)
            {
                throw new PopServerNotAvailableException(ex.Message, ex);
            }
        }

        public void Authenticate(string username, string password)
        {
            // The server's refusal, whatever its reason, comes back from MailKit as an authentication failure.
            Ejecutar(() => { _cliente.Authenticate(username, password); return 0; });
        }

        public int GetMessageCount()
        {
            return Ejecutar(() => _cliente.Count);
        }

        /// <summary>messageNumber starts at 1.</summary>
        public Message GetMessage(int messageNumber)
        {
            return Ejecutar(() => new Message(_cliente.GetMessage(messageNumber - 1)));
        }

        /// <summary>messageNumber starts at 1.</summary>
        public MessageHeader GetMessageHeaders(int messageNumber)
        {
            return Ejecutar(() => new MessageHeader(_cliente.GetMessageHeaders(messageNumber - 1)));
        }

        public List<string> GetMessageUids()
        {
            return Ejecutar(() => new List<string>(_cliente.GetMessageUids()));
        }

        public void Dispose()
        {
            if (_cliente.IsConnected)
                _cliente.Disconnect(true);
            _cliente.Dispose();
        }

        private static T Ejecutar<T>(Func<T> accion)
        {
            try
            {
                return accion();
            }
            catch (AuthenticationException ex)
            {
                throw new InvalidLoginException(ex.Message, ex);
            }
            catch (ServiceNotConnectedException ex)
            {
                throw new InvalidUseException(ex.Message, ex);
            }
            catch (ServiceNotAuthenticatedException ex)
            {
                throw new InvalidUseException(ex.Message, ex);
            }
            catch (MailKit.Net.Pop3.Pop3CommandException ex)
            {
                throw new PopServerException(ex.Message, ex);
            }
            catch (MailKit.Net.Pop3.Pop3ProtocolException ex)
            {
                throw new PopClientException(ex.Message, ex);
            }
        }
    }
}

namespace OpenPop.Pop3.Exceptions
{
    public class PopClientException : Exception
    {
        public PopClientException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidLoginException : PopClientException
    {
        public InvalidLoginException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Declared for the program's handlers; MailKit reports a login delay as an authentication failure.</summary>
    public class LoginDelayException : PopClientException
    {
        public LoginDelayException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidUseException : PopClientException
    {
        public InvalidUseException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class PopServerException : PopClientException
    {
        public PopServerException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Declared for the program's handlers; MailKit reports a locked mailbox as an authentication failure.</summary>
    public class PopServerLockedException : PopClientException
    {
        public PopServerLockedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class PopServerNotAvailableException : PopClientException
    {
        public PopServerNotAvailableException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class PopServerNotFoundException : PopClientException
    {
        public PopServerNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
