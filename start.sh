#!/usr/bin/env bash
# Starts the ERP stand-in (stubs/erp) on 127.0.0.1:8099 with a fresh database and this machine's
# terminal registered, then EvviRio against it (settings file momcfg.txt beside EvviRio.exe).
set -e
cd "$(dirname "$0")"
dotnet build src -v q -nologo
exe=src/bin/Debug/net48
id=$(python3 -c "import ctypes; l=ctypes.CDLL('$exe/libcoredll.so'); b=ctypes.create_string_buffer(20); n=ctypes.c_uint32(); l.GetDeviceUniqueID(b'EvviRio',7,1,b,ctypes.byref(n)); print(b.raw.hex().upper())")
python3 stubs/erp/server.py --port 8099 --db /tmp/evvirio-erp.db --user evvirio --password stub-haslo --terminal "$id" &
trap 'kill $!' EXIT
sleep 1
MONO_IOMAP=all LANG=en_US.UTF-8 mono $exe/EvviRio.exe
