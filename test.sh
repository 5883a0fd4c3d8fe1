#!/usr/bin/env bash
# Builds everything and runs all the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RalteBex.sln
dotnet test RalteBex.sln --no-build
