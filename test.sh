#!/bin/sh
# Builds everything and runs the tests under Mono; ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")"
for p in player/Player.csproj tests/Tests.csproj; do
  dotnet build "$p" -nologo -v q
done
out=tests/bin/Debug
rm -f "$out/results.xml"
set +e
mono "$out/runner/xunit.console.exe" "$out/Tests.dll" -noshadow -xml "$out/results.xml" "$@" 2>"$out/engine-log.txt"
set -e
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    passed, failed = int(a.get('passed')), int(a.get('failed')) + int(a.get('errors'))
except Exception:
    passed, failed = 0, 1
print(f'{passed} passed, {failed} failed')
sys.exit(1 if failed or not passed else 0)
PY
