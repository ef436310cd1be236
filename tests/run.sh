#!/usr/bin/env bash
# Builds the program and the tests with the stand-ins (stubs/), then runs every test under Xvfb.
# The user-documents app folder goes to a fresh HOME, so no run touches the real one.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/PriteNo.Tests -p:StandIns=true -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export HOME="$(mktemp -d)" MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
xvfb-run -a mono "$runner" tests/PriteNo.Tests/bin/Debug/net48/PriteNo.Tests.dll -noshadow "$@"
