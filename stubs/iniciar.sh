#!/usr/bin/env bash
# Inicia en segundo plano los stand-ins que usan SendEmail/ReciveEmail (correo/correo.py: SMTP 2525 y
# POP3 1110), GetWorldTime (hora/daytime.py: daytime en 127.0.0.1:13, requiere root) y PortsIO
# (bascula/bascula.py: báscula serial en /BASCULA/TTY0, requiere root para crear la carpeta).
# Si uno ya corre no lo vuelve a iniciar. Bitácoras y pids en la carpeta temporal del sistema (minotix-stubs).
set -euo pipefail
cd "$(dirname "$0")"
run="$(dirname "$(mktemp -u)")/minotix-stubs"
mkdir -p "$run"

iniciar() { # nombre script [archivo que deja el anterior]
    if [ -f "$run/$1.pid" ] && kill -0 "$(cat "$run/$1.pid")" 2>/dev/null; then return; fi
    rm -f "${3:-}"
    nohup python3 "$2" >"$run/$1.log" 2>&1 </dev/null &
    echo $! >"$run/$1.pid"
}
listo() { # nombre prueba
    for _ in $(seq 300); do
        if (eval "$2") 2>/dev/null; then return; fi
        sleep 0.1
    done
    echo "$1 no arrancó:" >&2; cat "$run/$1.log" >&2; exit 1
}

iniciar correo correo/correo.py
iniciar hora hora/daytime.py
iniciar bascula bascula/bascula.py "${BASCULA_PUERTO:-/BASCULA/TTY0}"
listo correo "exec 3<>/dev/tcp/127.0.0.1/${CORREO_POP3_PUERTO:-1110}"
listo hora "exec 3<>/dev/tcp/127.0.0.1/${HORA_PUERTO:-13}"
listo bascula "[ -e '${BASCULA_PUERTO:-/BASCULA/TTY0}' ]"
cat "$run"/*.log
