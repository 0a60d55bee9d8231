#!/usr/bin/env bash
# Builds every project of the solution, then runs the tests under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Welnenix.slnx -v q -nologo
xvfb-run -a dotnet test Welnenix.slnx --no-build -nologo
