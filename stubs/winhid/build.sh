#!/usr/bin/env bash
# Builds the Windows HID stand-in (winhid.c) under the names Mono looks for, into stubs/winhid/lib.
set -e
cd "$(dirname "$0")"
mkdir -p lib
gcc -shared -fPIC -O2 -o lib/libhid.so winhid.c
for name in setupapi user32 kernel32; do cp lib/libhid.so lib/lib$name.so; done
