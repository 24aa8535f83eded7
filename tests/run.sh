#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono (windows under Xvfb).
# Ends with the runner's totals as "N passed, N failed".
# Tests run one at a time: the market-server client and DataCore keep process-wide state.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build MarketManager.sln -nologo -v q -clp:ErrorsOnly || exit 1
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)"
out=tests/MarketManager.Tests/bin/Debug
xml="$(mktemp)"
run=(mono "$runner" "$out/MarketManager.Tests.dll" -noshadow -parallel none -xml "$xml")
if command -v xvfb-run >/dev/null && [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a "${run[@]}"); fi
"${run[@]}"
rc=$?
python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find("assembly")
    print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
except Exception as e:
    print("0 passed, 1 failed (no test results: %s)" % e)
    sys.exit(1)
PY
prc=$?
rm -f "$xml"
[ $rc -eq 0 ] && [ $prc -eq 0 ]
