#!/usr/bin/env bash
# Serves the site at http://127.0.0.1:$PORT/ (8080): fastcgi-mono-server4 on 127.0.0.1:$FCGI_PORT
# (9000), behind nginx in the foreground. SITE is the site root (src/).
cd "$(dirname "$0")"
PORT=${PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000} SITE=${SITE:-$PWD/src}
conf=$(mktemp)
sed "s/8080/$PORT/g; s/9000/$FCGI_PORT/g" nginx.conf > "$conf"
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FCGI_PORT" &
trap 'kill $!; rm -f "$conf"' EXIT
nginx -c "$conf" -g 'daemon off;'
