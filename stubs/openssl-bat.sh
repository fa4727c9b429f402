#!/usr/bin/env bash
# Stand-in for the {cer}.bat that the sealing code writes and runs with openssl.exe on Windows
# (OperacionesCfdsClass.HacerBat / OperacionesDeripClass.HacerBat): runs the same openssl commands
# with the system's openssl on one company folder. The .p12/.pfx use SHA1-3DES so Mono can read them.
# Uso: openssl-bat.sh CARPETA_EMPRESA NOMBRE_CER NOMBRE_KEY CONTRASEÑA_KEY
set -euo pipefail
d="${1%/}" cer="$2" key="$3" pass="$4"
leg=(-certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1)
openssl pkcs8 -inform DER -in "$d/$key.key" -passin "pass:$pass" -out "$d/$key.key.pem"
openssl pkcs8 -inform DER -in "$d/$key.key" -passin "pass:$pass" -out "$d/$key.pem"
openssl x509 -inform DER -in "$d/$cer.cer" -out "$d/$cer.cer.pem"
openssl x509 -inform DER -in "$d/$cer.cer" -out "$d/$cer.pem"
openssl pkcs12 -export -inkey "$d/$key.key.pem" -in "$d/$cer.cer.pem" -out "$d/$cer.p12" -passout "pass:$pass" "${leg[@]}"
openssl pkcs12 -export -inkey "$d/$key.pem" -in "$d/$cer.pem" -out "$d/$cer.pfx" -passout "pass:$pass" "${leg[@]}"
openssl pkcs12 -in "$d/$cer.p12" -passin "pass:$pass" -out "$d/$cer.p12.pem" -nodes
openssl base64 -in "$d/$cer.pfx" -out "$d/$cer.pfx.pem"
rm -f "$d/$key.key.pem" "$d/$key.pem" "$d/$cer.p12.pem"
