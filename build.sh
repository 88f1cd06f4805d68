#!/usr/bin/env bash
# Builds every project of Sydefen.sln; with "test" it then runs the NUnit tests under Mono.
#   ./build.sh        build
#   ./build.sh test   build, run the tests, print "N passed, N failed"
set -euo pipefail
cd "$(dirname "$0")"
# The projects share one output folder: a build that fails (e.g. two projects copying one file at once) is
# run once more, and only its second failure counts.
dotnet build Sydefen.sln -nologo -v:q -clp:ErrorsOnly || { echo "build failed; building once more"; dotnet build Sydefen.sln -nologo -v:q -clp:ErrorsOnly; }
# The Win32 stand-in (stubs/Win32): a native library with the user32/gdi32 entry points the WinForms parts call,
# mapped by Mono's <dllmap> (dllmap.config, copied beside each assembly that calls them).
${CC:-gcc} -shared -fPIC -O2 -o bin/libWin32.so stubs/Win32/win32.c -ldl
for assembly in OutlookBar SELDATRO.Editor Sydefen.Editors Sydefen.Utils CYTEZA.EtecDomHost; do
  cp stubs/Win32/dllmap.config "bin/$assembly.dll.config"
done
[ "${1:-}" = "test" ] || exit 0

runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/nunit.consolerunner/3.16.3/tools/nunit3-console.exe)
export MONO_IOMAP=all
# WinForms tests need an X display: start a virtual one when none is set (on a free display number, and
# wait until it is up).
if [ -z "${DISPLAY:-}" ] && command -v Xvfb >/dev/null; then
  displayfile=$(mktemp)
  Xvfb -displayfd 3 -screen 0 1280x1024x24 3>"$displayfile" >/dev/null 2>&1 &
  xvfb_pid=$!
  trap 'kill $xvfb_pid 2>/dev/null || true; rm -f "$displayfile"' EXIT
  for _ in $(seq 100); do [ -s "$displayfile" ] && break; sleep 0.1; done
  export DISPLAY=":$(head -1 "$displayfile")"
fi
mkdir -p bin/eventlog
export MONO_EVENTLOG_TYPE="local:$PWD/bin/eventlog"
status=0
timeout 900 mono "$runner" bin/*.Tests.dll --inprocess --noheader --result=bin/TestResult.xml >bin/TestOutput.txt 2>&1 || status=$?
grep -E '^\s*(Failed|Error) *:|^[0-9]+\) ' bin/TestOutput.txt || true
passed=$(grep -o 'passed="[0-9]*"' bin/TestResult.xml 2>/dev/null | head -1 | tr -dc 0-9 || true)
failed=$(grep -o 'failed="[0-9]*"' bin/TestResult.xml 2>/dev/null | head -1 | tr -dc 0-9 || true)
echo "${passed:-0} passed, ${failed:-0} failed"
if [ "$status" != 0 ] || [ "${failed:-1}" != 0 ]; then
  tail -40 bin/TestOutput.txt
  exit 1
fi
