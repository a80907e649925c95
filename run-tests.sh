#!/usr/bin/env bash
# Builds every part and runs all the tests under Mono; ends with "N passed, F failed".
# Needs an X display (DISPLAY), as Windows Forms does.
set -u
cd "$(dirname "$0")"
dotnet build tests/EvriVia.Tests.csproj -c Release -nologo -v q || exit 1
cd tests/bin/Release/net48 || exit 1
MONO_IOMAP=all mono xunit.console.exe EvriVia.Tests.dll -noshadow -parallel none 2>&1 | tee /tmp/evrivia-tests.log
rc=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' /tmp/evrivia-tests.log | tail -n 1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$(( total - failed )) passed, $(( failed + errors )) failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
