#!/usr/bin/env bash
# Builds everything (program, stand-ins, stand-in gateway, example, tests) and runs the tests under Mono + Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ObleRo.slnx -c Debug -nologo -v q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x800x24" mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow "$@"
