#!/usr/bin/env python3
# Stand-in de los servidores de hora NIST que lee GetWorldTime: protocolo daytime (RFC 867, TCP),
# responde la hora UTC actual en el formato NIST "JJJJJ AA-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *"
# y cierra la conexión. Variables: HORA_HOST (127.0.0.1), HORA_PUERTO (13, el puerto fijo del código).
import datetime, os, socketserver


def horario_verano(hoy):
    # TT de NIST: 50 en horario de verano de EE. UU. (2o domingo de marzo a 1er domingo de noviembre), 00 fuera.
    marzo = datetime.date(hoy.year, 3, 8 + (6 - datetime.date(hoy.year, 3, 8).weekday()) % 7)
    noviembre = datetime.date(hoy.year, 11, 1 + (6 - datetime.date(hoy.year, 11, 1).weekday()) % 7)
    return 50 if marzo <= hoy < noviembre else 0


class Daytime(socketserver.StreamRequestHandler):
    def handle(self):
        ahora = datetime.datetime.now(datetime.timezone.utc)
        mjd = (ahora.date() - datetime.date(1858, 11, 17)).days
        texto = "\n%05d %s %02d 0 0 0.0 UTC(NIST) * \n" % (mjd, ahora.strftime("%y-%m-%d %H:%M:%S"), horario_verano(ahora.date()))
        self.wfile.write(texto.encode("ascii"))


class Servidor(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    servidor = Servidor((os.environ.get("HORA_HOST", "127.0.0.1"), int(os.environ.get("HORA_PUERTO", "13"))), Daytime)
    print("daytime %s:%d" % servidor.server_address, flush=True)
    servidor.serve_forever()
