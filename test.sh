#!/usr/bin/env bash
# Builds everything, starts the sites (start.sh), runs all tests, then stops the sites.
set -u
cd "$(dirname "$0")"
dotnet build PSWShare.sln || exit 1
./start.sh || { ./stop.sh; exit 1; }
MONO_IOMAP=all dotnet test tests/PSWShare.Tests.csproj --no-build
status=$?
./stop.sh
exit $status
