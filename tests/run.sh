#!/bin/bash
# Runs the built Launcher.exe under Mono as the README's start does, in a temporary folder.
root=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
passed=0 failed=0
check() { if [ "$1" = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $2"; fi; }
launch() { (cd / && PATH="$root/stubs:$PATH" MONO_IOMAP=all mono "$1/app/Launcher.exe"); }
setup() { mkdir -p "$1/app" && cp "$root/bin/Debug/net48/Launcher.exe" "$1/app/" && cp "$2" "$1/app/certifio-manager.cmd"; }

# Run twice: the log holds the folder, the script's output and its error, each once.
t=$tmp/job; setup "$t" "$root/stubs/certifio-manager.cmd"
launch "$t"; launch "$t"
log=$t/log/certifio-manager/launcher_log.txt
[ "$(head -n 1 "$log")" = "$t/app" ] && [ "$(sed -n 2p "$log")" = "certifio-manager runs in $t/app" ] &&
  [ "$(grep -v '^$' "$log" | tail -n +3)" = "certifio-manager: a line on standard error" ]
check $? "two runs: the log holds the folder, then the output, then the error, each once"

# A file stands where the log folder goes; the script still runs.
t=$tmp/noLog; printf '#!/bin/sh\ntouch "%s/mark"\n' "$t" > "$tmp/mark.cmd"; chmod +x "$tmp/mark.cmd"
setup "$t" "$tmp/mark.cmd"; echo kept > "$t/log"
launch "$t" && [ -f "$t/mark" ] && [ "$(cat "$t/log")" = kept ]
check $? "no log folder: the script runs, the launcher exits 0, the file at log is unchanged"

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
