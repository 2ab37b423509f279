#!/bin/bash
# Starts the shop on http://127.0.0.1:$PORT (8080 by default) in the foreground: builds the site if needed, makes its
# database from App_Data/schema.sql when absent, and serves it through fastcgi-mono-server4 behind nginx.
# SITE names the site's root (src/ by default). Both servers stop when this script ends.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$(realpath "${SITE:-src}")
[ -f "$SITE/bin/TalleRex.dll" ] || dotnet build src/TalleRex.csproj
[ -f "$SITE/App_Data/TalleRex.db" ] || sqlite3 "$SITE/App_Data/TalleRex.db" < "$SITE/App_Data/schema.sql"
RUN=$(mktemp -d)
trap 'kill $MONO $NGINX 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' TERM INT
cat > "$RUN/nginx.conf" <<CONF
daemon off;
user root;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass unix:$RUN/fastcgi.sock;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
fastcgi-mono-server4 --applications=/:"$SITE" --socket=unix --filename="$RUN/fastcgi.sock" &
MONO=$!
nginx -c "$RUN/nginx.conf" &
NGINX=$!
wait -n
