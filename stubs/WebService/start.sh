#!/usr/bin/env bash
# Starts the web service stand-in (the back office's SOAP service and image server) on port 443 of
# this machine, under the names that the app's client uses. Makes a self-signed certificate if
# missing, maps both names to 127.0.0.1 in /etc/hosts, and writes bundle.pem (the system's
# certificates plus this one): run the phone and the tests with SSL_CERT_FILE=stubs/WebService/bundle.pem.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
names="api.delivery-service.example images.example"
if [ ! -f "$here/cert.pem" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=api.delivery-service.example" \
        -addext "subjectAltName=DNS:api.delivery-service.example,DNS:images.example" \
        -keyout "$here/key.pem" -out "$here/cert.pem" 2>/dev/null
fi
for name in $names; do
    grep -qE "[[:space:]]$name([[:space:]]|\$)" /etc/hosts || echo "127.0.0.1 $name" >> /etc/hosts
done
cat /etc/ssl/certs/ca-certificates.crt "$here/cert.pem" > "$here/bundle.pem"
cd "$here"
exec dotnet run --no-launch-profile --project "$here" "$@"
