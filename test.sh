#!/usr/bin/env bash
# Builds all parts, starts the web application on a test port (start.sh), runs every test, stops it.
set -e
cd "$(dirname "$0")"
export PORT=${TEST_PORT:-8090}
mkdir -p run
./start.sh > run/test-start.log 2>&1 &
trap 'kill $(cat run/$PORT/nginx.pid 2>/dev/null) 2>/dev/null; wait' EXIT
URL=http://127.0.0.1:$PORT/FrmRptInputData_tsbRptInputDataM/
for i in $(seq 120); do
    curl -sf -o /dev/null "${URL}Default.aspx?MenuID=RPID01" && break
    sleep 2
done
RPID_URL=$URL dotnet test tests/RptInputData.Tests
