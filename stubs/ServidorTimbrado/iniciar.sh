#!/usr/bin/env bash
# Inicia el servidor local que sustituye los servicios web de los proveedores de timbrado.
# Hace (si faltan) los certificados de prueba con openssl en certs/: una CA local y el certificado https
# de "localhost" firmado por ella (la CA entra al almacén de confianza de Mono de la máquina con
# cert-sync, así el cliente lo acepta sin errores), y el certificado/llave con que se firma el SelloSAT
# (número de certificado de 20 dígitos en el número de serie, como los del SAT). Compila, arranca el
# servidor en segundo plano con mono (deteniendo antes el que ya corra) y espera a que los puertos respondan.
# Correr como root. Bitácora y pid en la carpeta temporal del sistema (minotix-stubs).
set -euo pipefail
cd "$(dirname "$0")"
run="$(dirname "$(mktemp -u)")/minotix-stubs"
pass=servidor
mkdir -p certs "$run"
clave() { openssl genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:2048 -quiet -out "$1"; }
pkcs12() { openssl pkcs12 -export -passout "pass:$pass" -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 "$@"; }

if [ ! -f certs/localhost.pfx ]; then
    clave certs/ca.key
    openssl req -x509 -key certs/ca.key -sha256 -days 3650 -out certs/ca.pem -subj "/CN=Servidor de timbrado local CA $(date +%Y%m%d%H%M%S)" \
        -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign"
    clave certs/localhost.key
    openssl req -new -key certs/localhost.key -out certs/localhost.csr -subj "/CN=localhost"
    printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\nbasicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n' > certs/localhost.ext
    openssl x509 -req -sha256 -days 3650 -in certs/localhost.csr -CA certs/ca.pem -CAkey certs/ca.key \
        -CAcreateserial -extfile certs/localhost.ext -out certs/localhost.pem 2>/dev/null
    pkcs12 -in certs/localhost.pem -inkey certs/localhost.key -certfile certs/ca.pem -out certs/localhost.pfx
fi
# cert-sync agrega al almacén lo que falte del paquete (el del sistema más la CA local) y, si no falta nada,
# quita lo que no venga en él. Cada CA lleva en su nombre la fecha en que se hizo (una CA anterior con el
# mismo nombre rompería la cadena), y un servidor que ya corra se reinicia con los certificados de aquí.
cat /etc/ssl/certs/ca-certificates.crt certs/ca.pem > "$run/ca-confianza.crt" 2>/dev/null || cp certs/ca.pem "$run/ca-confianza.crt"
cert-sync --quiet "$run/ca-confianza.crt"

if [ ! -f certs/sat.pfx ]; then
    nocert="00001000000700000001"
    clave certs/sat.key
    openssl req -x509 -key certs/sat.key -sha256 -days 3650 -out certs/sat.pem \
        -set_serial "0x$(printf '%s' "$nocert" | od -An -tx1 | tr -d ' \n')" \
        -subj "/CN=SELLO DE TIMBRADO DE PRUEBA/O=SERVIDOR DE TIMBRADO LOCAL"
    pkcs12 -in certs/sat.pem -inkey certs/sat.key -out certs/sat.pfx
fi

responde() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
if [ -f "$run/servidor-timbrado.pid" ] && kill "$(cat "$run/servidor-timbrado.pid")" 2>/dev/null; then
    for _ in $(seq 20); do { responde 8443 || responde 8080; } || break; sleep 0.5; done
fi

dotnet build ServidorTimbrado.csproj -nologo -v q
nohup mono bin/Debug/net48/ServidorTimbrado.exe > "$run/servidor-timbrado.log" 2>&1 < /dev/null &
echo $! > "$run/servidor-timbrado.pid"
for _ in $(seq 60); do
    if responde 8443 && responde 8080; then
        echo "Servidor de timbrado listo (https 8443, http 8080)"
        exit 0
    fi
    kill -0 "$(cat "$run/servidor-timbrado.pid")" 2>/dev/null || break
    sleep 0.5
done
echo "El servidor de timbrado no arrancó:" >&2
cat "$run/servidor-timbrado.log" >&2
exit 1
