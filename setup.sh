#!/usr/bin/env bash
# Instala lo que una máquina Debian nueva no trae para compilar y correr la suite (como root).
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-complete xvfb libgdiplus locales openssl ca-certificates-mono
# Mono toma la codificación y la cultura de LANG=es_MX.UTF-8 solo si el locale existe
sed -i 's/^# *es_MX.UTF-8/es_MX.UTF-8/' /etc/locale.gen
locale-gen
# GetWorldTime sin zona usa el id de Windows "Central Standard Time (Mexico)"; Mono busca los ids en /usr/share/zoneinfo
ln -sf America/Mexico_City "/usr/share/zoneinfo/Central Standard Time (Mexico)"
