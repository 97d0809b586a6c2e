#!/usr/bin/env bash
# Builds the application, starts the web application on a test port (start.sh), runs every test, stops it.
# The database is put back as it was before the tests wrote into it.
set -e
cd "$(dirname "$0")"
export PORT=${TEST_PORT:-8090}
DB=RptInputData/Web/App_Data/RptInputData.db
mkdir -p run
rm -f run/saved.db
[ -f $DB ] && cp $DB run/saved.db
./start.sh > run/test-start.log 2>&1 &
trap 'kill $(cat run/$PORT/nginx.pid 2>/dev/null) 2>/dev/null; wait; if [ -f run/saved.db ]; then mv run/saved.db $DB; else rm -f $DB; fi' EXIT
URL=http://127.0.0.1:$PORT/FrmRptInputData_tsbRptInputDataM/
for i in $(seq 120); do
    curl -sf -o /dev/null "${URL}Default.aspx?MenuID=RPID01" && break
    sleep 2
done
RPID_URL=$URL dotnet test tests/RptInputData.Tests
