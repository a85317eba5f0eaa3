#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds, and runs all tests under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
packages="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil libmono-system-web-services4.0-cil xvfb xauth libgdiplus"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
dotnet build tests/Tests.csproj -nologo -v q
out=tests/bin/Debug/net48
# the runner sits beside the tests, so the program's start-up folder is theirs
cp "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"xunit.runner.console/2.9.3/tools/net48/* $out/
touch stubs/SystemRoot/explorer.exe
home=$(mktemp -d)
status=0
HOME=$home SystemRoot=$PWD/stubs/SystemRoot MONO_IOMAP=all timeout 1800 xvfb-run -a mono $out/xunit.console.exe $out/Tests.dll | tee $home/result.txt || status=$?
awk -F'[:,] *' '/Total: / { print $2 - $6 - $8 " passed, " $6 + $4 " failed" }' $home/result.txt
exit $status
