#!/usr/bin/env bash
# Команда тестов: запускает MariaDB и заглушку серверов (scripts/services.sh) с временной папкой
# данных, выполняет dotnet test и останавливает то, что запустила.
set -euo pipefail
cd "$(dirname "$0")/.."
data=$(mktemp -d)
source scripts/services.sh
trap 'stop_services; rm -rf "$data"' EXIT
start_services
dotnet test --no-build Manager.sln
