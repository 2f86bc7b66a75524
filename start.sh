#!/usr/bin/env bash
# Starts the stand-ins the program needs (the vendor's web services on localhost:8887, the registry's font
# data), then the program under Mono; under xvfb-run with openbox when there is no display. Build first: bash .ci/test
set -eu
cd "$(dirname "$0")"
export USERPROFILE="${USERPROFILE:-$HOME}"
export MONO_IOMAP=all
export FONTCONFIG_FILE="$PWD/stubs/gdi32/fonts.conf"
case "${LANG:-C}" in C|POSIX) export LANG=C.UTF-8 ;; esac
export RAPI_DEVICE_DIR="${RAPI_DEVICE_DIR:-$USERPROFILE/pda-device}"
export JB_SERVER_DIR="${JB_SERVER_DIR:-$PWD/server-data}"
mono stubs/WinFontRegistry/bin/Debug/net48/WinFontRegistry.exe
mono stubs/VendorWebServices/bin/Debug/net48/VendorWebServices.exe &
server=$!
trap 'kill $server 2>/dev/null' EXIT
exe=002_calriveljbdict/bin/Debug/net48/calriveljbdict.exe
if [ -n "${DISPLAY:-}" ]; then
	mono "$exe"
else
	# a window manager, so that forms get activated (the first-start download, split mode's indexing)
	xvfb-run -a -s "-screen 0 1280x1024x24" sh -c 'openbox & exec mono "$0"' "$exe"
fi
