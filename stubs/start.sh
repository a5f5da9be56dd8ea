#!/bin/bash
# Starts KRR-5FH Manager under Mono against the KRR-5FH receiver stand-in (krr_receiver.py).
# Usage: stubs/start.sh [state file]   (default: stubs/bin/state.txt)
set -e
source "$(dirname "$0")/env.sh"
ROOT="$(dirname "$STUBS")"
EXE="$ROOT/src/KRR5Maneger/bin/Debug/net48/KRR5Maneger.exe"
[ -f "$EXE" ] || dotnet build "$ROOT/KRR5Maneger.sln"
LD_PRELOAD= python3 "$STUBS/krr_receiver.py" "${1:-$STUBS/bin/state.txt}" &
RECEIVER=$!
trap 'kill $RECEIVER 2>/dev/null' EXIT
sleep 1
mono "$EXE"
