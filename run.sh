#!/bin/bash
# bash run.sh start | stop | test
#   start: builds the module, lays out the site in build/site, creates the database (once) and serves
#          the site on http://127.0.0.1:8080/Default.aspx?mid=1 (Mono's FastCGI server behind nginx)
#   stop:  stops the site
#   test:  builds everything, starts afresh, runs the unit and browser tests, stops
set -e
cd "$(dirname "$0")"
ROOT=$PWD
SITE=$ROOT/build/site

build() {
    dotnet build src/DynaLinks.csproj -o "$SITE/bin" -nologo -v q
    mkdir -p "$SITE/DesktopModules/Melleno_DynaLinks" build/tmp
    cp -r stubs/site/. "$SITE/"
    cp -r src/Melleno_DynaLinks/Edit.ascx src/Melleno_DynaLinks/App_LocalResources src/Melleno_DynaLinks/images "$SITE/DesktopModules/Melleno_DynaLinks/"
}

database() {
    pg_ctlcluster "$(ls /etc/postgresql | sort -n | tail -1)" main start > /dev/null 2>&1 || true
    if [ "$1" = fresh ] || ! runuser -u postgres -- psql -lqt | cut -d'|' -f1 | grep -qw dynalinks; then
        runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -c "DROP DATABASE IF EXISTS dynalinks" -c "DROP ROLE IF EXISTS dynalinks" \
            -c "CREATE ROLE dynalinks LOGIN PASSWORD 'dynalinks'" -c "CREATE DATABASE dynalinks OWNER dynalinks"
        PGPASSWORD=dynalinks psql -h 127.0.0.1 -U dynalinks -d dynalinks -q -v ON_ERROR_STOP=1 \
            -f stubs/dnn.sql -f src/Melleno_DynaLinks/DynaLinks.sql
    fi
}

start() {
    build
    stop
    database "$1"
    nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 > build/mono.log 2>&1 &
    echo $! > build/mono.pid
    nginx -p "$ROOT/build/" -c "$ROOT/stubs/nginx.conf"
    for i in $(seq 120); do
        if curl -sf -o /dev/null "http://127.0.0.1:8080/Default.aspx?mid=1"; then
            echo "DynaLinks: http://127.0.0.1:8080/Default.aspx?mid=1"
            return
        fi
        sleep 1
    done
    echo "the site did not start; see build/mono.log" >&2
    return 1
}

stop() {
    [ -f build/nginx.pid ] && nginx -p "$ROOT/build/" -c "$ROOT/stubs/nginx.conf" -s stop 2>/dev/null || true
    [ -f build/mono.pid ] && kill "$(cat build/mono.pid)" 2>/dev/null || true
    rm -f build/mono.pid
    sleep 1
}

run_tests() {
    dotnet build tests/unit/DynaLinks.Tests.csproj -o build/tests -nologo -v q
    start fresh
    status=0
    mono "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" build/tests/DynaLinks.Tests.dll || status=1
    node --test tests/browser/ || status=1
    stop
    return $status
}

case "$1" in
    start) start ;;
    stop) stop ;;
    test) run_tests ;;
    *) echo "usage: bash run.sh start|stop|test" >&2; exit 2 ;;
esac
