#!/usr/bin/env bash
# Команда запуска: MariaDB и заглушка серверов (scripts/services.sh) с папкой данных .data,
# затем Manager.exe - только в Windows, где работает WPF; в другой системе службы работают до Ctrl+C.
set -euo pipefail
cd "$(dirname "$0")/.."
data="$PWD/.data"
source scripts/services.sh
trap stop_services EXIT
start_services
if [ -n "$windows" ]; then
    src/bin/Debug/net48/Manager.exe
else
    echo "WPF работает только в Windows: службы запущены, Ctrl+C - остановить."
    wait
fi
