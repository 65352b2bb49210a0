#!/usr/bin/env bash
# Builds everything and runs all tests.
set -u
cd "$(dirname "$0")"
dotnet build PSWShare.sln || exit 1
MONO_IOMAP=all dotnet test tests/PSWShare.Tests.csproj --no-build
