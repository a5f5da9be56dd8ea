#!/bin/bash
# Builds every project, then runs the tests under Xvfb with the receiver stand-in's
# LD_PRELOAD library and registry folder (env.sh); the tests start the stand-in themselves.
set -e
cd "$(dirname "$0")/.."
dotnet build KRR5Maneger.sln
source stubs/env.sh
xvfb-run -a dotnet test tests/Tests.csproj --no-build "$@"
