#!/usr/bin/env bash
# Builds everything, starts the web service stand-in, runs all the tests, stops the service.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RalteBex.sln
export UPLOADS_FILE=$(mktemp /tmp/uploads.XXXXXX.jsonl)
stubs/WebService/start.sh --no-build > /tmp/webservice.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true; pkill -f "stubs/WebService/bin" 2>/dev/null || true' EXIT
for i in $(seq 1 60); do
    curl -s -o /dev/null --cacert stubs/WebService/cert.pem https://images.example/Docs/water.png && break
    sleep 1
done
export SSL_CERT_FILE=$PWD/stubs/WebService/bundle.pem
dotnet test RalteBex.sln --no-build
