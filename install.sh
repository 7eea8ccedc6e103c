#!/usr/bin/env bash
# Installs the Debian packages the site needs: Mono, its FastCGI server, nginx and libgdiplus.
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-fastcgi-server4 nginx-light libgdiplus
