#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:$PORT/ (default 8080): the SQL Server stand-in on
# 127.0.0.1:1433 (database file $DB, made from db/*.sql when new), fastcgi-mono-server4
# serving src/ and nginx in front of it; mail goes by the SMTP stand-in on 127.0.0.1:2525 into
# /tmp/simpleBlog-mail. Ctrl-C or SIGTERM stops them all.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
DB=${DB:-run/blog.db}
[ -f src/bin/simpleBlog.dll ] && [ -f stubs/SqlServer/bin/SqlServer.dll ] || dotnet build simpleBlog.slnx
mkdir -p run/nginx /tmp/simpleBlog-mail
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
dotnet stubs/SqlServer/bin/SqlServer.dll "$DB" 1433 db/schema.sql db/sample-data.sql &
python3 -W ignore stubs/Smtp/pickup.py 2525 /tmp/simpleBlog-mail &
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:$FCGI_PORT &
sed -e "s#@ROOT@#$PWD/src#" -e "s#@PORT@#$PORT#" -e "s#@FCGI_PORT@#$FCGI_PORT#" nginx.conf > run/nginx/nginx.conf
nginx -p "$PWD/run/nginx" -c nginx.conf -g 'daemon off;' &
wait
