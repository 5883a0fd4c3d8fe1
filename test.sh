#!/usr/bin/env bash
# Builds everything, starts the web service stand-in, runs all the tests, stops the service.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RalteBex.sln
export UPLOADS_FILE=$(mktemp /tmp/uploads.XXXXXX.jsonl)
log=$(mktemp /tmp/webservice.XXXXXX.log)
# Its own process group, so that stopping it stops the server that dotnet run starts, and nothing else.
setsid stubs/WebService/start.sh --no-build > "$log" 2>&1 &
server=$!
trap 'kill -- -$server 2>/dev/null || true; rm -f "$UPLOADS_FILE" "$log"' EXIT
for i in $(seq 1 60); do
    curl -s -o /dev/null --cacert stubs/WebService/cert.pem https://images.example/Docs/water.png && break
    if [ "$i" = 60 ]; then cat "$log"; echo "the web service did not come up" >&2; exit 1; fi
    sleep 1
done
export SSL_CERT_FILE=$PWD/stubs/WebService/bundle.pem
dotnet test RalteBex.sln --no-build
