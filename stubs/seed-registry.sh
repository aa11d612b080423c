#!/bin/sh
# Seeds Mono's registry, the stand-in for Windows' registry, with the values Windows holds and
# RecycleBinC reads (values that are there already stay):
#   HKLM\SYSTEM\MountedDevices: the system drive C: and its volume, with the same mount data;
#   HKCU\...\Explorer\BitBucket\Volume\{volume}: MaxCapacity (MB, 5 % of the disk), NukeOnDelete 0;
#   HKCU\Control Panel\Desktop\WallPaper and (read on Windows 7 to 8.1, which the version Mono
#   reports here looks like) HKCU\Software\Microsoft\Internet Explorer\Desktop\General\
#   WallpaperSource: a wallpaper picture (made here when missing).
# HKCU is below $HOME/.mono/registry, HKLM below $MONO_REGISTRY_PATH (Mono's own default otherwise).
set -e
hkcu="$HOME/.mono/registry/CurrentUser"
hklm="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine"
guid='{5f1e7c3a-9b2d-11e0-a1b2-806e6f6e6963}'
mount=$(printf 'DMIO:ID:\037\237\101\046\326\002\237\112\263\026\017\204\052\104\365\256' | base64)

# values <key folder> <value lines>: writes the key's values.xml once.
values() {
	[ -f "$1/values.xml" ] && return 0
	mkdir -p "$1"
	printf '<values>\n%s\n</values>\n' "$2" > "$1/values.xml"
}

values "$hklm/system/mounteddevices" "<value name=\"\\DosDevices\\C:\"
type=\"bytearray\">$mount</value>
<value name=\"\\??\\Volume$guid\"
type=\"bytearray\">$mount</value>"

capacity=$(( $(df -Pm / | awk 'NR == 2 { print $2 }') * 5 / 100 ))
values "$hkcu/software/microsoft/windows/currentversion/explorer/bitbucket/volume/$guid" "<value name=\"MaxCapacity\"
type=\"int\">$capacity</value>
<value name=\"NukeOnDelete\"
type=\"int\">0</value>"

wallpaper="$HOME/.local/share/RecycleBinC/wallpaper.png"
if [ ! -f "$wallpaper" ]; then
	mkdir -p "$(dirname "$wallpaper")"
	/usr/bin/convert -size 1280x1024 gradient:'#4a7fb0-#20405f' "$wallpaper"
fi
values "$hkcu/control panel/desktop" "<value name=\"WallPaper\"
type=\"string\">$wallpaper</value>"
values "$hkcu/software/microsoft/internet explorer/desktop/general" "<value name=\"WallpaperSource\"
type=\"string\">$wallpaper</value>"
