#!/usr/bin/env bash
# Genera un CSD de prueba como los que emite el SAT: certificado X.509 en DER (.cer, nombrado por su
# número) y llave privada PKCS#8 cifrada en DER (.key). El número de serie del certificado son los
# códigos ASCII de los 20 dígitos de su número, así que el programa lee "30001000000500000001".
# Vigente desde hoy por cuatro años.
# Uso: generar_csd.sh [carpeta] [nombre_cer] [nombre_key] [contraseña] [rfc]
set -euo pipefail
nocert="30001000000500000001"
dir="${1:-$(dirname "$0")}"
cer="${2:-$nocert}"
key="${3:-CSD_PRUEBA}"
pass="${4:-12345678a}"
rfc="${5:-AAA010101AAA}"
serial="0x$(printf '%s' "$nocert" | od -An -tx1 | tr -d ' \n')"
mkdir -p "$dir"
tmp="$(mktemp -d)"
trap 'rm -rf "$tmp"' EXIT
openssl genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:2048 -quiet -out "$tmp/llave.pem"
openssl req -x509 -key "$tmp/llave.pem" -sha256 -days 1461 \
    -set_serial "$serial" -outform DER -out "$dir/$cer.cer" \
    -subj "/CN=EMPRESA DE PRUEBA/O=EMPRESA DE PRUEBA/x500UniqueIdentifier=$rfc/serialNumber=$rfc/OU=MATRIZ"
openssl pkcs8 -topk8 -v2 des3 -in "$tmp/llave.pem" -outform DER -out "$dir/$key.key" -passout "pass:$pass"
