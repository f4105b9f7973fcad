#!/bin/bash
# Start: builds if needed, starts the game server stand-in on 127.0.0.1, then the example,
# which reads its commands (tap, type, touch, wait, screen, quit) from standard input.
# Ports: HTTP_PORT GAME_PORT ROOM_PORT (TCP, and UDP for the room), each at most 32767 (the client keeps a short).
set -e
cd "$(dirname "$0")"
HTTP_PORT=${HTTP_PORT:-18080}; GAME_PORT=${GAME_PORT:-19101}; ROOM_PORT=${ROOM_PORT:-19102}
if [ ! -f example/bin/Debug/net48/Example.exe ] || [ -n "$(find src stubs example Assets -newer example/bin/Debug/net48/Example.exe -type f -not -path '*/bin/*' -not -path '*/obj/*' | head -1)" ]; then
	dotnet build Program.sln -nologo -v:q -clp:NoSummary >&2
	touch example/bin/Debug/net48/Example.exe # newer than the game data assets that the build writes
fi
mono stubs/GameServer/bin/Debug/net48/GameServer.exe $HTTP_PORT $GAME_PORT $ROOM_PORT >&2 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
export RESOURCE_SITE=http://127.0.0.1:$HTTP_PORT/ios7 REPORT_SITE=http://127.0.0.1:$HTTP_PORT IPINFO_SITE=http://127.0.0.1:$HTTP_PORT
mono example/bin/Debug/net48/Example.exe
