#!/usr/bin/env bash
# Builds, creates the stand-in database when it is missing (schema and sample), and serves the
# web application with fastcgi-mono-server4 behind nginx on 127.0.0.1:${PORT:-8080}.
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
WEB=$ROOT/RptInputData/Web
PORT=${PORT:-8080}
RUN=$ROOT/run/$PORT
dotnet build -nologo -v q "$WEB/RptInputData.Web.csproj"
mkdir -p "$WEB/App_Data" "$RUN"
DB=$WEB/App_Data/RptInputData.db
if [ ! -f "$DB" ]; then
    sqlite3 "$DB" < "$ROOT/RptInputData/schema.sql"
    sqlite3 "$DB" < "$ROOT/stubs/sample.sql"
fi
sed -e "s#@PORT@#$PORT#g; s#@FCGI@#$((PORT + 1))#g; s#@WEB@#$WEB#g; s#@ROOT@#$ROOT#g; s#@RUN@#$RUN#g; s#@USER@#$(id -un)#g" "$ROOT/stubs/nginx.conf" > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$((PORT + 1)) > "$RUN/fastcgi.log" 2>&1 &
FCGI=$!
trap 'kill $FCGI 2>/dev/null' EXIT
echo "http://127.0.0.1:$PORT/FrmRptInputData_tsbRptInputDataM/Default.aspx?MenuID=RPID01"
nginx -c "$RUN/nginx.conf" -p "$RUN"
