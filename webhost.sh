#!/usr/bin/env bash
# Starts the web host (stubs/webhost, the stand-in for SharePoint's web server) on 127.0.0.1:$SPA_PORT over the hive. It lays
# out the web root: bin/ with the parts' and the stand-in's assemblies, web.config, and the parts' pages at the URLs
# the code uses.
source "$(dirname "${BASH_SOURCE[0]}")/stubs/hive.sh"
bash "$ROOT/stubs/postgres.sh" || exit 1
WEBROOT="$SPA_HIVE/wwwroot"
rm -rf "$WEBROOT"
mkdir -p "$WEBROOT/bin"
cp "$BIN"/*.dll "$WEBROOT/bin/"
cp "$ROOT/stubs/web.config" "$WEBROOT/"
place() {
    mkdir -p "$WEBROOT/$1"
    cp "${@:2}" "$WEBROOT/$1/"
}
place "Lists/Sample Trip Log/Forms" "$ROOT"/004_SpaDevSimpleFormSample/src/*.as?x
place "Lists/Sample Trip Log" "$ROOT/stubs/AllItems.aspx"
place "Lists/Trip Approval Tasks/Forms" "$ROOT"/009_SPaDevWorkflowSample/src/*.as?x
place "Lists/Trip Approval Tasks" "$ROOT/stubs/AllItems.aspx"
place "_admin/Northwind" "$ROOT"/008_SPaDevToolkitSamplesNorthwind/src/AdminUI/*.aspx
place "_layouts/Northwind" "$ROOT"/008_SPaDevToolkitSamplesNorthwind/src/Solution/LAYOUTS/Northwind/*.aspx
cp "$BIN/webhost.exe" "$WEBROOT/bin/"
exec mono "$WEBROOT/bin/webhost.exe" "$WEBROOT" "$SPA_PORT"
