#!/usr/bin/env bash
# Stops what start.sh started, by the process ids it saved under run/, and waits until they are gone.
RUN=$(cd "$(dirname "$0")" && pwd)/run
for name in nginx fastcgi xvfb proxy; do
    [ -f "$RUN/$name.pid" ] || continue
    pid=$(cat "$RUN/$name.pid")
    kill "$pid" 2>/dev/null
    for i in $(seq 1 50); do
        kill -0 "$pid" 2>/dev/null || break
        sleep 0.2
    done
    kill -9 "$pid" 2>/dev/null
    rm -f "$RUN/$name.pid"
done
exit 0
