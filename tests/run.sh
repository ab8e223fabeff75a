#!/bin/bash
# Installs what a new machine lacks, starts the display and the PDF printer, builds UsbApp and runs its tests under Mono.
set -eo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v sqlite3 >/dev/null || ! command -v Xvfb >/dev/null || ! command -v cupsd >/dev/null || ! command -v pdftotext >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-devel libmono-sqlite4.0-cil sqlite3 fonts-wqy-zenhei \
    xvfb xdotool cups cups-bsd printer-driver-cups-pdf poppler-utils locales >/dev/null
fi
locale -a | grep -qi zh_CN.gbk || localedef -i zh_CN -f GBK zh_CN.GBK
mkdir -p "$HOME/Desktop"  # where Mono's file dialogs open
export DISPLAY=${DISPLAY:-:99}
xdotool getdisplaygeometry >/dev/null 2>&1 || { rm -f "/tmp/.X${DISPLAY#:}-lock"; Xvfb "$DISPLAY" -screen 0 1040x1000x24 >/dev/null 2>&1 & sleep 2; }
pgrep -x cupsd >/dev/null || { cupsd; sleep 2; }
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
dotnet build tests/UsbApp.Tests -c Release -nologo -v q
cd tests/UsbApp.Tests/bin/Release/net48
log=$(mktemp)
LANG=zh_CN.GBK MONO_IOMAP=all timeout 1800 mono xunit.console.exe UsbApp.Tests.dll -parallel none -noappdomain > "$log" 2>&1 &
runner=$!
# The main window is never closed, so threads the program leaves running can keep the runner alive after its report.
while kill -0 $runner 2>/dev/null && ! grep -q "=== TEST EXECUTION SUMMARY ===" "$log"; do sleep 2; done
sleep 5; kill $runner 2>/dev/null || true
cat "$log"
summary=$(sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$log")
[ -n "$summary" ] || { echo "the test run ended without its report"; exit 1; }
read t e f k <<< "$summary"
echo "$((t - e - f - k)) passed, $((e + f)) failed, $k skipped"
[ $((e + f)) -eq 0 ]
