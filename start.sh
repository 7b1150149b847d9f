#!/usr/bin/env bash
# Builds the screen, creates the database from db/schema.sql when it is missing, and serves src/ with
# fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (8080 by default). Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-$((PORT + 1))}"
dotnet build src/UID02159A.csproj -nologo -v quiet
mkdir -p src/App_Data
[ -f src/App_Data/UID02159A.db ] || sqlite3 src/App_Data/UID02159A.db < db/schema.sql
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/src;
        location = / { return 302 /UID02159A.ashx; }
        location = /UID02159A.ashx {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
        location / { return 404; }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:"$FCGI_PORT" &
fcgi=$!
nginx -c "$run/nginx.conf" -p "$run"
trap 'kill $fcgi 2>/dev/null; nginx -c "$run/nginx.conf" -p "$run" -s stop 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "UID02159A on http://127.0.0.1:$PORT/UID02159A.ashx"
echo "  administrator: http://127.0.0.1:$PORT/UID02159A.ashx?ZZLiveBlock=ADMIN-LIVE"
echo "  clerk:         http://127.0.0.1:$PORT/UID02159A.ashx?ZZLiveBlock=CLERK-LIVE"
echo "Ctrl-C stops it."
wait $fcgi
