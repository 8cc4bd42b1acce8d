# Общая часть команд тестов и запуска (подключается через source, папка данных - в $data):
# ставит недостающее, запускает MariaDB на 127.0.0.1:3306 (если сервер еще не запущен) с данными
# в $data/mariadb, создает базу и пользователя из строки подключения App.config, загружает
# db/schema.sql, собирает решение и запускает заглушку серверов stubs/Servers с данными в
# $data/servers. stop_services останавливает то, что запущено здесь.

started=()

case "$(uname -s)" in
    MINGW*|MSYS*|CYGWIN*) windows=1 ;;
    *) windows="" ;;
esac

stop_services() {
    for pid in "${started[@]}"; do
        kill "$pid" 2>/dev/null || true
        wait "$pid" 2>/dev/null || true
    done
}

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

wait_port() {
    for _ in $(seq 60); do
        port_open "$1" && return 0
        sleep 1
    done
    echo "127.0.0.1:$1 не отвечает" >&2
    return 1
}

start_services() {
    if command -v dpkg >/dev/null; then
        local need=()
        for pkg in mono-devel libgdiplus mariadb-server; do
            dpkg -s "$pkg" >/dev/null 2>&1 || need+=("$pkg")
        done
        if [ ${#need[@]} -gt 0 ]; then
            apt-get update
            DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
        fi
    fi

    local socket=""
    if ! port_open 3306; then
        local dir="$data/mariadb"
        socket="$dir/mysqld.sock"
        if [ ! -d "$dir/mysql" ]; then
            mkdir -p "$dir"
            mariadb-install-db --no-defaults --datadir="$dir" --user="$(id -un)" \
                --auth-root-authentication-method=normal >/dev/null
        fi
        mariadbd --no-defaults --datadir="$dir" --socket="$socket" --pid-file="$dir/mysqld.pid" \
            --bind-address=127.0.0.1 --port=3306 --user="$(id -un)" --skip-log-bin >"$dir/mariadb.log" 2>&1 &
        started+=($!)
        wait_port 3306
    fi

    local cs db user password
    cs=$(grep -o 'connectionString="[^"]*"' src/App.config)
    setting() { echo "$cs" | grep -oP "(?<=$1=)[^;\"]*"; }
    db=$(setting Database)
    user=$(setting 'User Id')
    password=$(setting Password)
    sql() { mariadb --no-defaults -uroot ${socket:+--socket="$socket"} "$@"; }
    sql <<SQL
CREATE DATABASE IF NOT EXISTS \`$db\` CHARACTER SET utf8;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'%' IDENTIFIED BY '$password';
GRANT ALL ON \`$db\`.* TO '$user'@'localhost';
GRANT ALL ON \`$db\`.* TO '$user'@'%';
SQL
    sql "$db" < db/schema.sql

    dotnet build Manager.sln

    local servers="$data/servers"
    if [ ! -f "$servers/update/master/version" ]; then
        mkdir -p "$servers/update/master"
        grep -oP 'key="AppVersion" value="\K[^"]*' src/App.config > "$servers/update/master/version"
    fi
    local exe=stubs/Servers/bin/Debug/net48/Servers.exe
    if [ -n "$windows" ]; then "$exe" "$servers" & else mono "$exe" "$servers" & fi
    started+=($!)
    wait_port "$(grep -oP 'key="PhotoServer" value="http://127.0.0.1:\K\d+' src/App.config)"
}
