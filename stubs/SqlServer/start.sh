#!/usr/bin/env bash
# Starts PELVELIN's SQL Server stand-in: MariaDB (if it isn't running), a fresh database PELVELIN
# loaded from db/*.sql (in name order), then the stand-in (Program.cs) in the background on
# 127.0.0.1:<port>, and waits until the port answers.
#   usage: stubs/SqlServer/start.sh [port]       (port: 1st argument, else $SQLSTANDIN_PORT, else 1433)
#   env:   DB_DIR         folder of the .sql files to load (default: <repo>/db)
#          SQLSTANDIN_LOG the stand-in's log (default: /tmp/sqlserver-standin.log)
#          SQLSTANDIN_DB  the MariaDB database (default: PELVELIN)
#          SQLSTANDIN_MARIADB  MariaDB connection string for the stand-in (default: unix socket, root, $SQLSTANDIN_DB)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
port=${1:-${SQLSTANDIN_PORT:-1433}}
db_dir=${DB_DIR:-$root/db}
log=${SQLSTANDIN_LOG:-/tmp/sqlserver-standin.log}
pidfile=/tmp/sqlserver-standin-$port.pid
db=${SQLSTANDIN_DB:-PELVELIN}
export SQLSTANDIN_MARIADB=${SQLSTANDIN_MARIADB:-"Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=$db"}

# 1. MariaDB
if ! mariadb-admin ping >/dev/null 2>&1; then
  echo "starting MariaDB"
  service mariadb start >/dev/null 2>&1 || /etc/init.d/mariadb start >/dev/null 2>&1 || {
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    nohup mysqld_safe >/dev/null 2>&1 </dev/null &
  }
  for _ in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
  mariadb-admin ping >/dev/null 2>&1 || { echo "MariaDB did not start" >&2; exit 1; }
fi

# 2. the database
mariadb -e "DROP DATABASE IF EXISTS \`$db\`; CREATE DATABASE \`$db\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;"
mapfile -t files < <(find "$db_dir" -maxdepth 1 -name '*.sql' 2>/dev/null | LC_ALL=C sort)
for f in "${files[@]}"; do
  mariadb --default-character-set=utf8mb4 "$db" < "$f" || { echo "loading $f failed" >&2; exit 1; }
done
echo "database $db loaded from ${#files[@]} file(s) in $db_dir"

# 3. build the stand-in
if ! out=$(dotnet build "$here/SqlServerStandIn.csproj" -c Release -v q -nologo 2>&1); then
  echo "$out" >&2; echo "building the stand-in failed" >&2; exit 1
fi

# 4. stop a previous instance on this port, start this one
if [ -f "$pidfile" ]; then
  old=$(cat "$pidfile")
  if kill -0 "$old" 2>/dev/null && grep -q SqlServerStandIn "/proc/$old/cmdline" 2>/dev/null; then
    kill "$old"
    for _ in $(seq 50); do kill -0 "$old" 2>/dev/null || break; sleep 0.1; done
  fi
  rm -f "$pidfile"
fi
if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  echo "port $port is already taken by another process" >&2; exit 1
fi
nohup dotnet "$here/bin/Release/net10.0/SqlServerStandIn.dll" "$port" >"$log" 2>&1 </dev/null &
pid=$!
echo "$pid" >"$pidfile"

# 5. wait until the port answers
for _ in $(seq 120); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
    echo "SQL Server stand-in on 127.0.0.1:$port (pid $pid, log $log)"
    exit 0
  fi
  kill -0 "$pid" 2>/dev/null || break
  sleep 0.5
done
echo "the stand-in did not answer on port $port; its log:" >&2
cat "$log" >&2
exit 1
