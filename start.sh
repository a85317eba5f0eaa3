#!/usr/bin/env bash
# Builds and starts the program under Mono; a package (.fpm) path may be given. Without a display,
# it runs in a virtual one (xvfb-run).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/BellaZa.csproj -nologo -v q
touch stubs/SystemRoot/explorer.exe
run=""
[ -n "${DISPLAY:-}" ] || run="xvfb-run -a"
SystemRoot=$PWD/stubs/SystemRoot MONO_IOMAP=all $run mono src/bin/Debug/net48/BellaZa.exe "$@"
