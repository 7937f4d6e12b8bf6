#!/usr/bin/env bash
# Sestaví projekt a spustí web (nginx na http://127.0.0.1:8080 + fastcgi-mono-server4) a náhradní XML-RPC server;
# běží v popředí, po ukončení (Ctrl+C) zastaví vše, co spustil.
# XMLRPC_FILES a XMLRPC_CSV určují složku a CSV, ze kterých náhradní XML-RPC server odpovídá.
set -eu
cd "$(dirname "$0")"
[ -n "${SKIP_BUILD:-}" ] || dotnet build -v q -nologo
mkdir -p .run
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
python3 stubs/xmlrpcserver/xmlrpcserver.py 8082 "${XMLRPC_FILES:-stubs/xmlrpcserver}" "${XMLRPC_CSV:-stubs/xmlrpcserver/zamestnanci.csv}" &
fastcgi-mono-server4 /applications=/:"$PWD/src/BakalarkaWebService" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -e stderr -c nginx.conf &
echo "Web: http://127.0.0.1:8080/Default.aspx, služba: http://127.0.0.1:8080/BakalarkaWebServices.asmx"
wait
