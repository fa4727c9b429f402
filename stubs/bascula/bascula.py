#!/usr/bin/env python3
# Stand-in de la báscula serial que lee PortsIO: abre un par pty y deja el lado del programa en
# BASCULA_PUERTO (/BASCULA/TTY0: PortsIO pasa el nombre del puerto a mayúsculas, así que la ruta entera
# debe estarlo). A cada comando de peso ("P", "W" o ENQ) responde "   12.50 kg" + CR LF con el peso de
# BASCULA_PESO (kg), o el escrito en el archivo BASCULA_PESO_ARCHIVO (/BASCULA/TTY0.peso) si existe.
# BASCULA_PAUSA (segundos, 0 por omisión): una báscula lenta, cuya respuesta llega en dos partes con esa pausa.
import os, time, tty

PUERTO = os.environ.get("BASCULA_PUERTO", "/BASCULA/TTY0")
ARCHIVO = os.environ.get("BASCULA_PESO_ARCHIVO", PUERTO + ".peso")
PAUSA = float(os.environ.get("BASCULA_PAUSA", "0"))


def peso():
    try:
        with open(ARCHIVO) as f:
            return float(f.read().strip())
    except (OSError, ValueError):
        return float(os.environ.get("BASCULA_PESO", "12.50"))


if __name__ == "__main__":
    maestro, esclavo = os.openpty()
    tty.setraw(esclavo)
    os.makedirs(os.path.dirname(PUERTO), exist_ok=True)
    if os.path.lexists(PUERTO):
        os.remove(PUERTO)
    os.symlink(os.ttyname(esclavo), PUERTO)
    print("bascula en %s -> %s" % (PUERTO, os.ttyname(esclavo)), flush=True)
    # Como en un puerto real, lo que llega con el puerto cerrado se pierde: el esclavo solo lo abre el programa.
    os.close(esclavo)
    while True:
        try:
            for c in os.read(maestro, 256):
                if c in b"PW\x05":
                    r = ("%8.2f kg\r\n" % peso()).encode("ascii")
                    if PAUSA:
                        os.write(maestro, r[:5])
                        time.sleep(PAUSA)
                        r = r[5:]
                    os.write(maestro, r)
        except OSError:  # EIO: nadie tiene abierto el puerto
            time.sleep(0.05)
