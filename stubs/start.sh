#!/usr/bin/env bash
# Starts the app on this machine: builds it, starts the contest stand-in on 127.0.0.1 and then
# the launcher pointed at it (A2W_API_BASE); the stand-in stops when the launcher ends.
# Usage: bash stubs/start.sh [port]   (A2W_SETTINGS_FILE may name the settings file of a try)
set -e
cd "$(dirname "$0")/.."
port=${1:-5080}
dotnet build App2Win2.slnx -nologo -v q >&2
dotnet stubs/ContestServer/bin/Debug/net10.0/ContestServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do
    kill -0 $server 2>/dev/null || exit 1
    sleep 0.2
done
A2W_API_BASE="http://127.0.0.1:$port/api/" dotnet stubs/Launcher/bin/Debug/net10.0/Launcher.dll
