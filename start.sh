#!/usr/bin/env bash
# Starts the Samples site on http://127.0.0.1:${PORT:-8080}/: Mono's fastcgi-mono-server4 behind nginx, both on loopback.
# Runs until it is stopped (Ctrl+C), then ends both servers.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
port=${PORT:-8080}
[ -d src/node_modules/sortablejs ] || npm install --prefix src --no-audit --no-fund
[ -f src/bin/Samples.dll ] || dotnet build src
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
cat > "$run/nginx.conf" <<CONF
user $(id -un);
pid $run/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        root $root/src;
        index default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$root/src" --socket=unix:"$run/fastcgi.sock" &
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;' &
echo "Samples site: http://127.0.0.1:$port/"
wait -n
