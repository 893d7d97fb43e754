#!/usr/bin/env bash
# Starts the gym server stand-in on 127.0.0.1:5080 and the app on the phone stand-in against it;
# the app then reads the user's commands from standard input (README).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/GymServer -nologo -v q
dotnet build stubs/Host -nologo -v q
dotnet run --no-build --project stubs/GymServer -- --urls http://127.0.0.1:5080 >/dev/null &
servidor=$!
trap 'kill $servidor' EXIT
until (echo >/dev/tcp/127.0.0.1/5080) 2>/dev/null; do sleep 0.5; done
dotnet run --no-build --project stubs/Host -- http://127.0.0.1:5080/
