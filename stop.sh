#!/usr/bin/env bash
# Stops what start.sh started, by the process ids it saved under run/.
RUN=$(cd "$(dirname "$0")" && pwd)/run
for name in nginx fastcgi proxy; do
    if [ -f "$RUN/$name.pid" ]; then
        kill "$(cat "$RUN/$name.pid")" 2>/dev/null
        rm -f "$RUN/$name.pid"
    fi
done
exit 0
