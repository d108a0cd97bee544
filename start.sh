#!/usr/bin/env bash
# Builds the program and serves it at http://127.0.0.1:${PORT:-8080}.
# APP_DIR names another copy of src/EAD_Project to serve (the tests use one); SKIP_BUILD=1 skips the build.
set -e
cd "$(dirname "$0")"
APP_DIR="${APP_DIR:-$PWD/src/EAD_Project}"
if [ "${SKIP_BUILD:-}" != "1" ]; then
    dotnet build src/EAD_Project/EAD_Project.csproj -nologo -v q
    dotnet build stubs/Host/Host.csproj -nologo -v q
fi
for sql in "$APP_DIR"/App_Data/*.sql; do
    if [ -f "$sql" ] && [ ! -f "${sql%.sql}.db" ]; then sqlite3 "${sql%.sql}.db" < "$sql"; fi
done
# The code saves some files relative to the working folder (EAD_Project\images\), so the host runs from src/.
cd "$APP_DIR/.."
MONO_IOMAP=all exec mono "$APP_DIR/bin/Host.exe" "$APP_DIR" "${PORT:-8080}"
