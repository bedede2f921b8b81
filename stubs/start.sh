#!/usr/bin/env bash
# Starts the app on the device stand-in (stubs/Device), with the catalog stand-in (stubs/CatalogServer)
# serving CATALOG_FILE (stubs/CatalogServer/Mobile.json by default) on 127.0.0.1:CATALOG_PORT (5080).
# Gestures are read from standard input, one a line; see stubs/Device/Program.cs.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/Device -v q -nologo >&2
dotnet build stubs/CatalogServer -v q -nologo >&2
port=${CATALOG_PORT:-5080}
dotnet stubs/CatalogServer/bin/Debug/net10.0/CatalogServer.dll "$port" ${CATALOG_FILE:+"$CATALOG_FILE"} >&2 &
server=$!
trap 'kill $server' EXIT
for i in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
CHOOSEMYPHONE_CATALOG_URL="http://127.0.0.1:$port/" dotnet stubs/Device/bin/Debug/net10.0/Device.dll
