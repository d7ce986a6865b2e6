#!/usr/bin/env bash
# Builds every part and runs the tests under Mono and Xvfb (see README.md).
# The tests of each part run in a process of their own, as each program has its own GUI thread.
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export MONO_WINFORMS_XIM_STYLE=disabled # no X input method: its contexts, made by two GUI threads at once (014's splash screen), crash libX11
dotnet build Solnolia.sln -nologo -clp:ErrorsOnly -v q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
log=$(mktemp)
passed=0; failed=0; bad=0
for dir in tests/*/; do
  case "$dir" in tests/bin/|tests/obj/) continue ;; esac
  namespace=$(grep -ho '^namespace [A-Za-z0-9_.]*' "$dir"*.cs | head -1 | cut -d' ' -f2)
  set +e
  xvfb-run -a -s "-screen 0 1280x1024x24" timeout 1200 mono "$runner" tests/bin/Debug/Solnolia.Tests.dll -noshadow -parallel none -namespace "$namespace" > "$log" 2>&1
  rc=$?
  set -e
  cat "$log"
  summary=$(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$log" | tail -1 || true)
  if [ -z "$summary" ]; then echo "$dir: no test summary"; bad=1; continue; fi
  read -r total errors fails skipped <<< "$(echo "$summary" | grep -oE '[0-9]+' | tr '\n' ' ')"
  passed=$((passed + total - fails - skipped)); failed=$((failed + fails))
  if [ "$rc" -ne 0 ] || [ "$errors" -ne 0 ]; then bad=1; fi
done
rm -f "$log"
echo "$passed passed, $failed failed"
[ "$bad" -eq 0 ] && [ "$failed" -eq 0 ]
