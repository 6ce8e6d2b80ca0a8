#!/usr/bin/env bash
# Starts the stand-in gateway (stubs/Gateway) with one account, then the program logged into it.
# Usage: ./start.sh [user] [password]   (default account: operator / radio)
set -euo pipefail
cd "$(dirname "$0")"
user="${1:-operator}"; pass="${2:-radio}"
dotnet build ObleRo.slnx -nologo -v q
export MONO_IOMAP=all
mono stubs/Gateway/bin/Debug/net48/StandInGateway.exe -u "$user" -p "$pass" </dev/null >gateway.log 2>&1 &
gateway=$!
trap 'kill $gateway 2>/dev/null' EXIT
sleep 2
run=(mono bin/Debug/net48/ObleRoSolo.exe -a 127.0.0.1 -u "$user" -p "$pass")
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a -s "-screen 0 1280x800x24" "${run[@]}"); fi
"${run[@]}"
