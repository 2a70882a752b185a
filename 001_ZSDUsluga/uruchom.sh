#!/usr/bin/env bash
# Builds the service and starts it under mono-service against this machine's stand-ins: the database
# (stubs/baza, loaded anew) and the central server (stubs/serwer on 127.0.0.1:8780, admits client 1,
# version 3.2.1). The service reads Konfiguracja.xml beside ZSDUsluga.exe; its log: /tmp/zsd/ZSDUsluga.log.
# Stop: kill $(cat /tmp/zsd/usluga.lock)
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build 001_ZSDUsluga -v q -nologo
bash stubs/baza/start.sh
mkdir -p /tmp/zsd/KatalogWymiany
pkill -f "stubs/serwer/serwer.py 8780" || true
nohup python3 stubs/serwer/serwer.py 8780 1 3.2.1 >/tmp/zsd/serwer.log 2>&1 &
cd 001_ZSDUsluga/bin/Debug/net48
MONO_IOMAP=all mono-service -d:"$PWD" -l:/tmp/zsd/usluga.lock ZSDUsluga.exe
echo "ZSDUsluga started (pid in /tmp/zsd/usluga.lock, log /tmp/zsd/ZSDUsluga.log)"
