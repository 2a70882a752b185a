#!/usr/bin/env bash
# Stand-in for the pharmacy's Oracle database server, which can't be had here: MariaDB in SQL mode
# ORACLE on 127.0.0.1:3306, schema zsd (schemat.sql), login zsd without a password (the connection
# string built by KonfiguracjaPolaczeniaOracle carries no password under Mono); init_connect puts
# each login in its schema, as an Oracle user lands in his.
# Starts its own server (data folder $ZSD_BAZA_KATALOG, default /tmp/zsd-baza) or sets up the one
# already running, loads schemat.sql anew (all data goes) and returns when the server answers.
set -euo pipefail
PATH=$PATH:/usr/sbin
TU=$(cd "$(dirname "$0")" && pwd)
KAT=${ZSD_BAZA_KATALOG:-/tmp/zsd-baza}
CNF=$KAT/my.cnf
mkdir -p "$KAT"
cat > "$CNF" <<EOF
[mysqld]
user=$(id -un)
datadir=$KAT/dane
socket=$KAT/mysqld.sock
pid-file=$KAT/mysqld.pid
log-error=$KAT/mysqld.err
port=3306
bind-address=127.0.0.1
skip-name-resolve
skip-log-bin
lower_case_table_names=1
sql_mode=ORACLE,STRICT_TRANS_TABLES
init_connect='USE zsd'
[client]
socket=$KAT/mysqld.sock
user=root
EOF

klient() { mariadb --defaults-file="$CNF" "$@"; }

if ! klient -e 'SELECT 1' >/dev/null 2>&1; then
  if (exec 3<>/dev/tcp/127.0.0.1/3306) 2>/dev/null; then
    # Another server holds the port: set that one up through root's default login.
    klient() { mariadb -uroot "$@"; }
  else
    if [ ! -d "$KAT/dane/mysql" ]; then
      mariadb-install-db --defaults-file="$CNF" --auth-root-authentication-method=normal \
        --skip-test-db >"$KAT/install.log" 2>&1
    fi
    setsid mariadbd --defaults-file="$CNF" </dev/null >/dev/null 2>&1 &
    for _ in $(seq 1 60); do
      klient -e 'SELECT 1' >/dev/null 2>&1 && break
      sleep 1
    done
  fi
fi
klient < "$TU/schemat.sql"
if [ "$(klient -N -e 'SELECT @@lower_case_table_names')" = 0 ]; then
  echo "stubs/baza: lower_case_table_names=0, queries on int_oph will miss INT_OPH" >&2
fi
echo "stubs/baza: ready on 127.0.0.1:3306 (user zsd, schema zsd)"
