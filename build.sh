#!/usr/bin/env bash
# Installs what is missing, builds every part and the stand-ins into out/, and runs the tests.
#   bash build.sh           install + build + test
#   bash build.sh build     build only
# The test run's last line is "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"

install() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v xvfb-run >/dev/null || need+=(xvfb xauth)
  command -v matchbox-window-manager >/dev/null || need+=(matchbox-window-manager)
  command -v gcc >/dev/null || need+=(gcc)
  command -v make >/dev/null || need+=(make)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
  fi
}

build() {
  make -s -C stubs
  dotnet build SlpRt.slnx -nologo -v q
  # Mono names a process by its executable: a copy of the runtime named SlpRtComm runs SlpRtComm.exe
  # as the process "SlpRtComm", so that a second start finds the first (see README)
  cp "$(readlink -f "$(command -v mono)")" out/SlpRtComm
}

run_tests() {
  local runner
  runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
  rm -f out/TestResults.xml
  set +e
  SLPRTAPI_CONFIG="$PWD/tests/printers.conf" xvfb-run -a -s "-screen 0 1280x1024x24" \
    bash -c 'matchbox-window-manager -use_titlebar no & wm=$!; mono "$0" out/Tests.exe -noshadow -parallel none -xml out/TestResults.xml; rc=$?; kill $wm; exit $rc' "$runner"
  local rc=$?
  set -e
  if [ ! -f out/TestResults.xml ]; then echo "0 passed, 1 failed"; return 1; fi
  local passed failed
  passed=$(grep -o 'passed="[0-9]*"' out/TestResults.xml | head -1 | tr -dc 0-9)
  failed=$(grep -o 'failed="[0-9]*"' out/TestResults.xml | head -1 | tr -dc 0-9)
  echo "${passed} passed, ${failed} failed"
  return $rc
}

case "${1:-all}" in
  build) build ;;
  test) run_tests ;;
  *) install; build; run_tests ;;
esac
