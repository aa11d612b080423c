#!/bin/sh
# Builds RecycleBinC, its stand-ins and its tests, and runs the tests under Xvfb with the stand-ins
# (stubs/path first on PATH, Mono's registry seeded in a fresh HOME, the null sound device). Ends
# with "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
dotnet build -c Release -nologo -v q -clp:ErrorsOnly tests/RecycleBinC.Tests/RecycleBinC.Tests.csproj
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out="$PWD/tests/RecycleBinC.Tests/bin/Release/net48"
export HOME="$(mktemp -d)"
export MONO_REGISTRY_PATH="$HOME/.mono/registry"
export PATH="$PWD/stubs/path:$PATH"
export ALSA_CONFIG_PATH="$PWD/stubs/alsa.conf"
export WINSTUB_LOG="$HOME/winstub.log"
sh stubs/seed-registry.sh
mkdir -p '/$RECYCLE.BIN'
log="$HOME/xunit.log"
# The assembly path starts with "//": RecycleBinC reads the command line of its process, and stops
# at an argument that starts with "//".
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" sh -c 'display -window root "$HOME/.local/share/RecycleBinC/wallpaper.png" 2> /dev/null; mono "$0" "/$1/RecycleBinC.Tests.exe" -noshadow -parallel none $RBC_XUNIT_ARGS' "$runner" "$out" 2>&1 | tee "$log"
set -e
total=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -1)
[ -n "$total" ] || { echo "0 passed, 1 failed"; exit 1; }
set -- $total
failed=$(($2 + $3))
echo "$(($1 - $failed - $4)) passed, $failed failed"
[ "$failed" -eq 0 ]
