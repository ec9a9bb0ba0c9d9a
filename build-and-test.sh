#!/usr/bin/env bash
# Builds the solution and runs every test assembly with the xunit console runner under Mono,
# inside Xvfb for the Windows Forms parts. Ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build SmartStep.slnx -nologo -v q || { echo "build failed"; exit 1; }
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
total=0; failed=0; status=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  log=$(mktemp)
  xvfb-run -a mono "$runner" "$dll" -noshadow -parallel none 2>&1 | tee "$log"
  [ "${PIPESTATUS[0]}" -eq 0 ] || status=1
  line=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$log" | tail -n 1)
  [ -n "$line" ] || status=1
  t=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$line"); e=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<< "$line")
  f=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<< "$line")
  total=$((total + ${t:-0})); failed=$((failed + ${f:-0} + ${e:-0}))
  rm -f "$log"
done
[ "$total" -gt 0 ] || status=1
echo "$((total - failed)) passed, $failed failed"
[ "$failed" -eq 0 ] || status=1
exit $status
