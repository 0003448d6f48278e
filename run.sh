#!/usr/bin/env bash
# Builds wcfdi and starts the Ecodex stand-in (stubs/ecodex) on 127.0.0.1:8085, then
#   bash run.sh test      runs the tests (the default)
#   bash run.sh example   runs the example in the sample working folder (sample/bin, sample/xml)
# and stops the stand-in. Needs the Debian packages that .ci/run installs.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
python3 stubs/ecodex/server.py 8085 &
servidor=$!
trap 'kill $servidor' EXIT
case "${1:-test}" in
  test) dotnet test tests ;;
  example) dotnet build example && (cd sample && mono ../example/bin/Debug/net48/example.exe) ;;
  *) echo "use: bash run.sh [test|example]" >&2; exit 2 ;;
esac
