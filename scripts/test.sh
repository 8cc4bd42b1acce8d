#!/usr/bin/env bash
# Команда тестов: ставит недостающее, запускает MariaDB на 127.0.0.1:3306 (если не запущена),
# создает базу и пользователя из строки подключения App.config, загружает db/schema.sql,
# выполняет dotnet test и останавливает то, что запустила.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"

need=()
for pkg in mono-devel libgdiplus mariadb-server; do
    dpkg -s "$pkg" >/dev/null 2>&1 || need+=("$pkg")
done
if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi

started=()
datadir=""
cleanup() {
    for pid in "${started[@]}"; do
        kill "$pid" 2>/dev/null || true
        wait "$pid" 2>/dev/null || true
    done
    [ -z "$datadir" ] || rm -rf "$datadir"
}
trap cleanup EXIT

socket=""
if ! (exec 3<>/dev/tcp/127.0.0.1/3306) 2>/dev/null; then
    datadir=$(mktemp -d)
    socket="$datadir/mysqld.sock"
    mariadb-install-db --no-defaults --datadir="$datadir" --user="$(id -un)" \
        --auth-root-authentication-method=normal >/dev/null
    mariadbd --no-defaults --datadir="$datadir" --socket="$socket" --pid-file="$datadir/mysqld.pid" \
        --bind-address=127.0.0.1 --port=3306 --user="$(id -un)" --skip-log-bin >"$datadir/mariadb.log" 2>&1 &
    started+=($!)
    for _ in $(seq 60); do
        mariadb-admin --no-defaults --socket="$socket" -uroot ping >/dev/null 2>&1 && break
        sleep 1
    done
fi
sql() { mariadb --no-defaults -uroot ${socket:+--socket="$socket"} "$@"; }

cs=$(grep -o 'connectionString="[^"]*"' src/App.config)
setting() { echo "$cs" | grep -oP "(?<=$1=)[^;\"]*"; }
db=$(setting Database)
user=$(setting 'User Id')
password=$(setting Password)
sql <<SQL
CREATE DATABASE IF NOT EXISTS \`$db\` CHARACTER SET utf8;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'%' IDENTIFIED BY '$password';
GRANT ALL ON \`$db\`.* TO '$user'@'localhost';
GRANT ALL ON \`$db\`.* TO '$user'@'%';
SQL
sql "$db" < db/schema.sql

dotnet test Manager.sln
