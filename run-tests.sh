#!/usr/bin/env bash
# Builds every part and runs all the tests under Mono; ends with "N passed, F failed".
# Needs an X display (DISPLAY), as Windows Forms does.
set -u
cd "$(dirname "$0")"
dotnet build tests/EvriVia.Tests.csproj -c Release -nologo -v q || exit 1
cd tests/bin/Release/net48 || exit 1
log=$(mktemp)
# Mono may crash finalizing forms at exit, after the summary, so the summary decides the result.
MONO_IOMAP=all mono xunit.console.exe EvriVia.Tests.dll -noshadow -parallel none -appdomains denied 2>&1 | tee "$log"
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' "$log" | tail -n 1)
rm -f "$log"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$(( total - failed )) passed, $(( failed + errors )) failed"
[ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
