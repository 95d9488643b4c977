#!/usr/bin/env bash
# Starts the panel: builds it, creates src/App_Data/IXLELIN.db from stubs/schema.sql and
# src/App_Data/schema.sql when it is missing, and serves src/ with mono-fastcgi-server4 behind
# nginx-light on 127.0.0.1:$PORT (default 8080) until stopped (Ctrl-C).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
here="$PWD"

dotnet build src -nologo -v q
db=src/App_Data/IXLELIN.db
[ -f "$db" ] || cat stubs/schema.sql src/App_Data/schema.sql | sqlite3 "$db"

run=$(mktemp -d)
cat > "$run/nginx.conf" <<EOF
worker_processes 1;
error_log stderr;
pid $run/nginx.pid;
events {}
http {
	access_log off;
	client_body_temp_path $run/body;
	fastcgi_temp_path $run/fastcgi;
	proxy_temp_path $run/proxy;
	uwsgi_temp_path $run/uwsgi;
	scgi_temp_path $run/scgi;
	server {
		listen 127.0.0.1:$PORT;
		root $here/src;
		index UID02603C.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
EOF
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:"$FCGI_PORT" &
fcgi=$!
trap 'kill $fcgi 2>/dev/null; rm -rf "$run"' EXIT
echo "UID02603C: http://127.0.0.1:$PORT/UID02603C.aspx?LOGON_ID=ADMIN"
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;'
