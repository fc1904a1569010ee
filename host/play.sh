#!/usr/bin/env bash
# Starts the stand-in server on 127.0.0.1, plays the game with its web requests pointed there, and
# ends the server when the game ends. Commands come from standard input (see README.md).
set -euo pipefail
cd "$(dirname "$0")/.."
PORT=8765  # the port LRSSettings.json names
dotnet build stubs/Server/Server.csproj -v q -nologo >&2
dotnet build host/Host.csproj -v q -nologo >&2
dotnet stubs/Server/bin/Debug/net10.0/StandInServer.dll "$PORT" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do
  (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
  sleep 0.2
done
GAME_WEB_BASE="http://127.0.0.1:$PORT" dotnet host/bin/Debug/net10.0/Host.dll
