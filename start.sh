#!/usr/bin/env bash
# Starts PSW Share Web UI here, after `dotnet build PSWShare.sln`:
# the proxy service stand-in (port 1503) over a fresh copy of the sample share, Xvfb, fastcgi-mono-server4
# hosting the applications, and nginx on port 80 in front of it. stop.sh stops them by their saved pids.
set -eu
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/run
"$ROOT/stop.sh" 2>/dev/null || true
mkdir -p "$RUN/logs" "$RUN/lib"

# Windows sign-in stand-in: LogonUser/CloseHandle checking stubs/SignIn/users
gcc -shared -fPIC -O2 -DUSERS_FILE="\"$ROOT/stubs/SignIn/users\"" -o "$RUN/lib/libadvapi32.so" "$ROOT/stubs/SignIn/signin.c"
ln -sf libadvapi32.so "$RUN/lib/libkernel32.so"

# the profile database of each client, made once from the schema and seed
for site in BrireZo DorlaRix; do
    mkdir -p "$ROOT/$site/DATA"
    [ -f "$ROOT/$site/DATA/PSWSPROFILEDB.MDB" ] || sqlite3 "$ROOT/$site/DATA/PSWSPROFILEDB.MDB" < "$ROOT/PSWSUserProfile/PSWSProfileDB.sql"
done

# the share the proxy stand-in serves
rm -rf "$RUN/share"
cp -r "$ROOT/stubs/share" "$RUN/share"
mono "$ROOT/stubs/ProxyService/bin/Debug/net48/ProxyService.exe" "$RUN/share" > "$RUN/logs/proxy.log" 2>&1 &
echo $! > "$RUN/proxy.pid"

# WebForm3 streams C:\Swift3D.pdf, which Mono resolves to C:/Swift3D.pdf under the server's working directory
mkdir -p "$RUN/C:"
cp "$ROOT/stubs/Swift3D.pdf" "$RUN/C:/Swift3D.pdf"

# the thumbnail controls measure text with System.Windows.Forms, which needs an X display
Xvfb :99 -screen 0 1024x768x24 -nolisten tcp > "$RUN/logs/xvfb.log" 2>&1 &
echo $! > "$RUN/xvfb.pid"

APPS="/PSWShareWebService:$ROOT/PSWShareWebService,/PSWSMFP:$ROOT/BrireZo,/:$ROOT/DorlaRix"
(cd "$RUN" && MONO_IOMAP=all DISPLAY=:99 LD_LIBRARY_PATH="$RUN/lib" exec fastcgi-mono-server4 --applications="$APPS" --socket=tcp:127.0.0.1:9000 \
    > "$RUN/logs/fastcgi.log" 2>&1) &
echo $! > "$RUN/fastcgi.pid"

nginx -p "$RUN/" -c "$ROOT/hosting/nginx.conf"

# wait until the sites answer (the first request compiles them)
for i in $(seq 1 60); do
    if curl -sf -o /dev/null http://localhost/PSWShareWebService/PSWShareWebService.asmx &&
       curl -sf -o /dev/null http://localhost/PSWSMFP/LoginMFP.aspx &&
       curl -s -o /dev/null http://localhost/Login.aspx; then
        echo "PSW Share Web UI is up: http://localhost/Login.aspx, http://localhost/PSWSMFP/LoginMFP.aspx, http://localhost/PSWShareWebService/PSWShareWebService.asmx"
        exit 0
    fi
    sleep 2
done
echo "the sites did not answer; see $RUN/logs" >&2
exit 1
