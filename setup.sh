#!/usr/bin/env bash
# Instala lo que una máquina Debian nueva no trae para compilar y correr la suite (como root).
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-complete xvfb libgdiplus
