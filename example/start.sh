#!/usr/bin/env bash
# The start: builds the game, starts the server stand-in on 127.0.0.1 in the background, then runs the
# example (the engine's part) in the foreground; the server stops when the example ends.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -v q -nologo
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo
mkdir -p .run
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --data .run/server-data "$@" > .run/server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll
