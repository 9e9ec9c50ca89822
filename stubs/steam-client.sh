#!/bin/bash
# Stand-in for the Steam client starting the launcher: it sets what the client hands to the game
# (SteamAppId, the game language, the Steam Cloud folder) and what the Windows host has (LOCALAPPDATA,
# ComSpec, its CJK fonts through stubs/fonts.conf), then starts the launcher from its folder. Each
# setting can be given from outside.
here=$(cd "$(dirname "$0")" && pwd)
launcher_dir=${LAUNCHER_DIR:-$here/../src/bin/Debug/net48}
export SteamAppId=${SteamAppId-340170}
export STEAM_LANGUAGE=${STEAM_LANGUAGE:-english}
export STEAM_CLOUD_DIR=${STEAM_CLOUD_DIR:-$HOME/.steam-standin/cloud}
export LOCALAPPDATA=${LOCALAPPDATA:-$HOME/.steam-standin/localappdata}
export ComSpec=${ComSpec:-$here/cmd.exe}
export FONTCONFIG_FILE=${FONTCONFIG_FILE:-$here/fonts.conf}
mkdir -p "$STEAM_CLOUD_DIR" "$LOCALAPPDATA"
# Windows names a process after its exe, and the launcher's one-copy check looks for that name:
# a copy of the Mono runtime named after the launcher gives its process the same name here.
[ -x "$launcher_dir/SteamLauncher" ] || cp "$(readlink -f "$(command -v mono)")" "$launcher_dir/SteamLauncher"
cd "$launcher_dir" && exec ./SteamLauncher SteamLauncher.exe "$@"
