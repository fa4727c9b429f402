#!/usr/bin/env python3
# Stand-in del servidor de correo (SMTP y POP3) que usan SendEmail y ReciveEmail.
# SMTP: EHLO/HELO, AUTH LOGIN/PLAIN, MAIL, RCPT, DATA, RSET, NOOP, QUIT, sin TLS.
# Cada mensaje aceptado se guarda en un buzón por destinatario (una carpeta por dirección).
# POP3: USER/PASS, CAPA, STAT, LIST, UIDL, TOP, RETR, DELE, NOOP, RSET, QUIT sobre ese buzón.
# Variables: CORREO_DIR (buzones), CORREO_HOST, CORREO_SMTP_PUERTO (2525), CORREO_POP3_PUERTO (1110),
# CORREO_CUENTAS ("usuario:clave;..."): cuentas que pueden autenticarse en SMTP y leer su buzón por POP3.
import base64, os, socketserver, tempfile, threading, time

DIR = os.environ.get("CORREO_DIR") or os.path.join(tempfile.gettempdir(), "minotix-correo")
HOST = os.environ.get("CORREO_HOST", "127.0.0.1")
CUENTAS = dict(c.split(":", 1) for c in os.environ.get(
    "CORREO_CUENTAS", "ventas@ejemplo.com:Ventas123;cliente@ejemplo.com:Cliente123").split(";") if ":" in c)


def buzon(direccion):
    d = os.path.join(DIR, direccion.strip().strip("<>").lower())
    os.makedirs(d, exist_ok=True)
    return d


class Sesion(socketserver.StreamRequestHandler):
    def linea(self):
        l = self.rfile.readline()
        if not l:
            raise EOFError
        return l.decode("utf-8", "replace").rstrip("\r\n")

    def di(self, texto):
        self.wfile.write((texto + "\r\n").encode("utf-8"))


class Smtp(Sesion):
    def handle(self):
        self.di("220 localhost ESMTP stand-in")
        usuario, remitente, destinos = None, None, []
        try:
            while True:
                l = self.linea()
                cmd, _, arg = l.partition(" ")
                cmd = cmd.upper()
                if cmd == "EHLO":
                    self.di("250-localhost\r\n250-AUTH PLAIN LOGIN\r\n250-8BITMIME\r\n250 SIZE 52428800")
                elif cmd == "HELO":
                    self.di("250 localhost")
                elif cmd == "AUTH":
                    mec, _, ini = arg.partition(" ")
                    if mec.upper() == "PLAIN":
                        if not ini:
                            self.di("334 ")
                            ini = self.linea()
                        partes = base64.b64decode(ini).decode("utf-8").split("\0")
                        u, c = partes[1], partes[2]
                    elif mec.upper() == "LOGIN":
                        self.di("334 VXNlcm5hbWU6")
                        u = base64.b64decode(self.linea()).decode("utf-8")
                        self.di("334 UGFzc3dvcmQ6")
                        c = base64.b64decode(self.linea()).decode("utf-8")
                    else:
                        self.di("504 5.5.4 Mecanismo no soportado")
                        continue
                    if CUENTAS.get(u) == c:
                        usuario = u
                        self.di("235 2.7.0 Autenticado")
                    else:
                        self.di("535 5.7.8 Usuario o clave incorrectos")
                elif cmd == "MAIL":
                    if usuario is None:
                        self.di("530 5.7.0 Se requiere autenticacion")
                    else:
                        remitente, destinos = arg.split(":", 1)[1].split()[0], []
                        self.di("250 2.1.0 Ok")
                elif cmd == "RCPT":
                    if remitente is None:
                        self.di("503 5.5.1 Falta MAIL")
                    else:
                        destinos.append(arg.split(":", 1)[1].split()[0])
                        self.di("250 2.1.5 Ok")
                elif cmd == "DATA":
                    if not destinos:
                        self.di("503 5.5.1 Falta RCPT")
                        continue
                    self.di("354 Termine con <CRLF>.<CRLF>")
                    renglones = []
                    while True:
                        r = self.rfile.readline()
                        if not r:
                            raise EOFError
                        r = r.rstrip(b"\r\n")
                        if r == b".":
                            break
                        renglones.append(r[1:] if r.startswith(b".") else r)
                    datos = b"\r\n".join(renglones) + b"\r\n"
                    nombre = "%d.%s.eml" % (time.time_ns(), threading.get_ident())
                    for d in destinos:
                        with open(os.path.join(buzon(d), nombre), "wb") as f:
                            f.write(("Return-Path: %s\r\n" % remitente).encode() + datos)
                    remitente, destinos = None, []
                    self.di("250 2.0.0 Ok: en cola")
                elif cmd == "RSET":
                    remitente, destinos = None, []
                    self.di("250 2.0.0 Ok")
                elif cmd == "NOOP":
                    self.di("250 2.0.0 Ok")
                elif cmd == "QUIT":
                    self.di("221 2.0.0 Adios")
                    return
                else:
                    self.di("502 5.5.2 Comando no reconocido")
        except (EOFError, ConnectionError):
            pass


class Pop3(Sesion):
    def multi(self, datos):
        for r in datos.split(b"\r\n"):
            self.wfile.write((b"." + r if r.startswith(b".") else r) + b"\r\n")
        self.wfile.write(b".\r\n")

    def handle(self):
        self.di("+OK POP3 stand-in listo")
        usuario, msgs, borrar = None, None, set()
        try:
            while True:
                l = self.linea()
                cmd, _, arg = l.partition(" ")
                cmd, args = cmd.upper(), arg.split()
                if cmd == "CAPA":
                    self.di("+OK Capacidades\r\nUSER\r\nTOP\r\nUIDL\r\n.")
                elif cmd == "QUIT":
                    for n in borrar:
                        os.remove(msgs[n - 1][1])
                    self.di("+OK Adios")
                    return
                elif msgs is None:
                    if cmd == "USER" and args:
                        usuario = arg
                        self.di("+OK")
                    elif cmd == "PASS" and usuario is not None:
                        if CUENTAS.get(usuario) == arg:
                            d = buzon(usuario)
                            msgs = [(n[:-4], os.path.join(d, n)) for n in sorted(os.listdir(d)) if n.endswith(".eml")]
                            self.di("+OK %d mensajes" % len(msgs))
                        else:
                            usuario = None
                            self.di("-ERR [AUTH] Usuario o clave incorrectos")
                    else:
                        self.di("-ERR Primero USER y PASS")
                else:
                    vivos = [n for n in range(1, len(msgs) + 1) if n not in borrar]
                    tam = lambda n: os.path.getsize(msgs[n - 1][1])
                    if args and (not args[0].isdigit() or int(args[0]) not in vivos) and cmd in ("LIST", "UIDL", "TOP", "RETR", "DELE"):
                        self.di("-ERR No existe el mensaje")
                    elif cmd == "STAT":
                        self.di("+OK %d %d" % (len(vivos), sum(tam(n) for n in vivos)))
                    elif cmd in ("LIST", "UIDL"):
                        valor = (lambda n: tam(n)) if cmd == "LIST" else (lambda n: msgs[n - 1][0])
                        if args:
                            self.di("+OK %s %s" % (args[0], valor(int(args[0]))))
                        else:
                            self.di("+OK")
                            for n in vivos:
                                self.di("%d %s" % (n, valor(n)))
                            self.di(".")
                    elif cmd in ("RETR", "TOP") and args:
                        with open(msgs[int(args[0]) - 1][1], "rb") as f:
                            datos = f.read().rstrip(b"\r\n")
                        if cmd == "TOP":
                            if len(args) < 2 or not args[1].isdigit():
                                self.di("-ERR Falta el numero de renglones")
                                continue
                            cab, sep, cuerpo = datos.partition(b"\r\n\r\n")
                            datos = cab + sep + b"\r\n".join(cuerpo.split(b"\r\n")[:int(args[1])])
                        self.di("+OK")
                        self.multi(datos)
                    elif cmd == "DELE" and args:
                        borrar.add(int(args[0]))
                        self.di("+OK Marcado para borrar")
                    elif cmd == "RSET":
                        borrar.clear()
                        self.di("+OK")
                    elif cmd == "NOOP":
                        self.di("+OK")
                    else:
                        self.di("-ERR Comando no reconocido")
        except (EOFError, ConnectionError):
            pass


class Servidor(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    smtp = Servidor((HOST, int(os.environ.get("CORREO_SMTP_PUERTO", "2525"))), Smtp)
    pop3 = Servidor((HOST, int(os.environ.get("CORREO_POP3_PUERTO", "1110"))), Pop3)
    threading.Thread(target=smtp.serve_forever, daemon=True).start()
    print("SMTP %s:%d, POP3 %s:%d, buzones en %s" % (smtp.server_address + pop3.server_address + (DIR,)), flush=True)
    pop3.serve_forever()
