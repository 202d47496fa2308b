#!/usr/bin/env bash
# Builds everything and runs all tests under Mono and Xvfb; prints "N passed, N failed, N skipped".
set -u
cd "$(dirname "$0")/.."
dotnet build VirtualMailer.slnx -c Release -nologo -v q || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472"
tests=tests/VirtualMailer.Tests/bin/Release/net48
# The runner starts from the tests' folder, beside the program's files, as the program's exe does: under Mono
# Application.StartupPath is the started exe's folder, where TrackingDeployer finds "Additional Resources".
ln -sf "$runner"/xunit.console.exe "$runner"/xunit.console.exe.config "$runner"/xunit.runner.*.dll "$tests"/
export PATH="$PWD/stubs/msiexec:$PATH"
# LocalApplicationData (database, master key, logs) for the tests: a new folder, never the user's own.
export XDG_DATA_HOME="$(mktemp -d)"
rc=0
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$tests"/xunit.console.exe "$tests"/VirtualMailer.Tests.dll \
  -noshadow -xml tests/results.xml || rc=$?
rm -rf "$XDG_DATA_HOME"
sh build/xunit-summary.sh tests/results.xml
exit $rc
