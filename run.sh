#!/usr/bin/env bash
# Builds the site and serves it at http://127.0.0.1:${PORT:-8080}/: fastcgi-mono-server4 behind
# nginx, both stopped when this script ends.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-8080}
root=$PWD/src/flpybird
dotnet build src/flpybird/flpybird.csproj -nologo -v q
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
cat >"$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
events {}
http {
    access_log off;
    client_body_temp_path $run;
    fastcgi_temp_path $run;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$port;
        root $root;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass unix:$run/mono.sock;
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$root" --socket=unix:"$run/mono.sock" &
nginx -c "$run/nginx.conf" -e "$run/error.log" &
echo "Site: http://127.0.0.1:$port/"
wait -n
