#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb. Mono's WinForms does not bear windows shown from several
# application domains of one process, so each test class that shows windows runs in a test process of its own.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# Mono's file dialogs fall back to the Desktop when their last folder, a test's, is gone; without it they stop on a message
mkdir -p ~/Desktop
dotnet build Beldetor.PGEO.slnx -v q -nologo || exit 1
windows="BookletEditorTests GisTests InterrogationTests ProcessingTests ReferencePointsTests RotoTraslazioneTests StartTests WinFormsTests"
rest=""
for c in $windows; do rest="$rest&FullyQualifiedName!~Beldetor.Tests.$c."; done
log=$(mktemp)
rc=0
for f in "${rest#&}" $(for c in $windows; do echo "FullyQualifiedName~Beldetor.Tests.$c."; done); do
  timeout 1200 xvfb-run -a dotnet test tests/Beldetor.PGEO.Tests.csproj --no-build --filter "$f" 2>&1 | tee -a "$log" | grep -vE '^\s*$' | tail -n 15
  [ "${PIPESTATUS[0]}" -eq 0 ] || rc=1
done
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
grep -q "Test Run Aborted" "$log" && rc=1
echo "tests: $passed passed, $failed failed"
exit $rc
