#!/usr/bin/env bash
# Builds every part and runs the tests under Mono and Xvfb (see README.md).
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Solnolia.sln -nologo -clp:ErrorsOnly -v q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
log=$(mktemp)
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/Solnolia.Tests.dll -noshadow -parallel none | tee "$log"
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E '^=== TEST EXECUTION SUMMARY ===' -A5 "$log" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
total=$(echo "$summary" | sed -E 's/Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$errors" -eq 0 ]
