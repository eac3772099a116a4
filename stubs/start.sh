#!/usr/bin/env bash
# Runs WiFiDMS here against the device stand-in: builds what is missing, starts the device simulator and the
# serial links (/dev/ttyUSB0 -> USB sensor, /dev/ttyUSB1 -> AIR stage), then the program with the serial preload.
# Everything it started stops when the program exits. Arguments go to the simulator (WiFi sensor serials).
set -u
cd "$(dirname "$0")/.."
[ -f bin/Debug/net48/libptyserial.so ] || dotnet build WiFiDMS.csproj || exit 1
[ -f stubs/DeviceSim/bin/Debug/net48/DeviceSim.exe ] || dotnet build stubs/DeviceSim/DeviceSim.csproj || exit 1
pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
mono stubs/DeviceSim/bin/Debug/net48/DeviceSim.exe "$@" & pids+=($!)
sleep 2
socat pty,link=/dev/ttyUSB0,raw,echo=0 tcp:127.0.0.1:7001 & pids+=($!)
socat pty,link=/dev/ttyUSB1,raw,echo=0 tcp:127.0.0.1:7002 & pids+=($!)
sleep 1
LD_PRELOAD="$PWD/bin/Debug/net48/libptyserial.so" mono bin/Debug/net48/WiFiDMS.exe
