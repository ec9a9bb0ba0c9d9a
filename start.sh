#!/usr/bin/env bash
# Builds and starts the program under Mono; without a display it runs inside Xvfb.
set -eu
cd "$(dirname "$0")"
dotnet build SmartStepApp/SmartStepApp.csproj -nologo -v q
cd SmartStepApp/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then exec mono SmartStepApp.exe; else exec xvfb-run -a mono SmartStepApp.exe; fi
