#!/bin/sh
# Starts RecycleBinC (a Release build) as its users run it, on this host: Mono, the stand-ins of
# stubs/ (Explorer, Notepad and the PDF viewer first on PATH; Mono's registry seeded; the null sound
# device), the recycle bin folder /$RECYCLE.BIN, and an X display: the one in $DISPLAY, or a new Xvfb
# screen whose background shows the seeded wallpaper, with Debian's trayer as its system tray.
# Arguments are RecycleBinC's own options.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
export PATH="$stubs/path:$PATH"
export ALSA_CONFIG_PATH="$stubs/alsa.conf"
sh "$stubs/seed-registry.sh"
mkdir -p '/$RECYCLE.BIN'
dotnet build -c Release -nologo -v q -clp:ErrorsOnly "$stubs/../src/RecycleBinC/RecycleBinC.csproj"
exe="$stubs/../src/RecycleBinC/bin/Release/net48/RecycleBinC.exe"
# Mono's X11 driver paints the screen's background over when it starts, so the wallpaper is shown
# once the free icon window is there, and its file is touched as when a wallpaper changes.
run='wp="$HOME/.local/share/RecycleBinC/wallpaper.png"
( for i in 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20; do
	sleep 1; xwininfo -root -tree 2> /dev/null | grep -q "\"FreeIcon" && break
done; display -window root "$wp" 2> /dev/null; touch "$wp" ) &
exec mono "$0" "$@"'
if [ -n "$DISPLAY" ]; then
	exec sh -c "$run" "$exe" "$@"
fi
# The tray is there before the program, so that Mono docks the tray icon in it; it ends with the screen.
tray='trayer --edge bottom --align right --widthtype request --height 32 &
for i in 1 2 3 4 5 6 7 8 9 10; do
	xwininfo -root -tree 2> /dev/null | grep -q "\"panel\"" && break; sleep 1
done
'
exec xvfb-run -a -s "-screen 0 1280x1024x24" sh -c "$tray$run" "$exe" "$@"
