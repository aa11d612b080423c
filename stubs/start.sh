#!/bin/sh
# Starts RecycleBinC (a Release build) as its users run it, on this host: Mono, the stand-ins of
# stubs/ (Explorer, Notepad and the PDF viewer first on PATH; Mono's registry seeded), the recycle
# bin folder /$RECYCLE.BIN, and an X display: the one in $DISPLAY, or a new Xvfb screen whose
# background shows the seeded wallpaper. Arguments are RecycleBinC's own options.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
export PATH="$stubs/path:$PATH"
sh "$stubs/seed-registry.sh"
mkdir -p '/$RECYCLE.BIN'
dotnet build -c Release -nologo -v q "$stubs/../src/RecycleBinC/RecycleBinC.csproj" > /dev/null
exe="$stubs/../src/RecycleBinC/bin/Release/net48/RecycleBinC.exe"
run='display -window root "$HOME/.local/share/RecycleBinC/wallpaper.png" 2> /dev/null || true; exec mono "$0" "$@"'
if [ -n "$DISPLAY" ]; then
	exec sh -c "$run" "$exe" "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" sh -c "$run" "$exe" "$@"
