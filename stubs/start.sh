#!/usr/bin/env bash
# Starts PriteNo here with the stand-ins: builds it with -p:StandIns=true, puts the sample devices
# (stubs/devices, copied once to ~/PriteNo-devices so the copies keep their state) behind COM3 and
# COM4, points the INI's programmer folders at stubs/ and its update server at 127.0.0.1:8000, and
# runs the program under Xvfb when there is no display.
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$stubs/../src/PriteNo" -p:StandIns=true -nologo -v q
mkdir -p "$HOME/PriteNo-devices" "$HOME/PriteNo"
cp -n "$stubs"/devices/*.txt "$HOME/PriteNo-devices/"
export PRITENO_DEVICES="$HOME/PriteNo-devices/AG.txt:$HOME/PriteNo-devices/FT.txt"
ini="$HOME/PriteNo/PriteNo.ini"
grep -q '^\[Programmer\]' "$ini" 2>/dev/null || printf '[Programmer]\nSTLinkFolder=%s/\nIPEFolder=%s/\n[Update]\nBaseUrl=http://127.0.0.1:8000/\n' "$stubs" "$stubs" >> "$ini"
export MONO_IOMAP=all PATH="$stubs:$PATH"
exe="$stubs/../src/PriteNo/bin/Debug/net48/PriteNo.exe"
if [ -n "$DISPLAY" ]; then mono "$exe"; else xvfb-run -a mono "$exe"; fi
