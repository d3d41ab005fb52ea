#!/usr/bin/env bash
# Starts the app on the phone stand-in (stubs/Device), with the email log server's replacement
# (stubs/mmlog) on 127.0.0.1:8642 for the login page; then type commands, one a line (see README.md).
cd "$(dirname "$0")"
python3 stubs/mmlog/mmlog.py 8642 &
server=$!
trap 'kill $server' EXIT
build=$(dotnet build stubs/Device 2>&1) || { echo "$build" >&2; exit 1; }
MMLOG_URL=http://127.0.0.1:8642/app/mmLog.php dotnet stubs/Device/bin/Debug/net10.0/Device.dll
