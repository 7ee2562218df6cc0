# Stand-in for a SharePoint installation (the "hive"): lays out the hive folder, points the registry value that
# SharePoint's setup writes at it, and sets Mono's environment. Sourced by the start scripts.
# Settings: SPA_HIVE, the hive folder (default .hive in the project root); SPA_PORT, the web host's port (default 8080).
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
export SPA_HIVE="$(mkdir -p "${SPA_HIVE:-$ROOT/.hive}" && cd "${SPA_HIVE:-$ROOT/.hive}" && pwd)"
export SPA_PORT="${SPA_PORT:-8080}"
BIN="$ROOT/build/bin"
[ -f "$BIN/stsadm.exe" ] || dotnet build "$ROOT/SPaDevToolkit.slnx" -v q -nologo >&2 || exit 1

# A new hive gets the toolkit's own commands; what is registered later stays.
if [ ! -d "$SPA_HIVE/CONFIG" ]; then
    mkdir -p "$SPA_HIVE/CONFIG" "$SPA_HIVE/GAC/lib"
    cp "$ROOT"/002_SPaDevToolkitStsAdmCommands/stsadmcommands.*.xml "$SPA_HIVE/CONFIG/"
    sed -e "s#@SITE@#http://127.0.0.1:$SPA_PORT#g" -e "s#@HOST@#$(hostname)#g" "$ROOT/stubs/farm.xml" > "$SPA_HIVE/farm.xml"
fi
# The parts' features, templates and SQL scripts are installed anew each time.
for template in "$ROOT"/0*/TEMPLATE "$ROOT"/0*/Template; do
    mkdir -p "$SPA_HIVE/$(basename "$template")"
    cp -r "$template/." "$SPA_HIVE/$(basename "$template")/"
done

export MONO_REGISTRY_PATH="$SPA_HIVE/registry"
KEY="$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/shared tools/web server extensions/12.0"
mkdir -p "$KEY"
printf '<values>\n<value name="Location" type="string">%s</value>\n</values>\n' "$SPA_HIVE" > "$KEY/values.xml"
export MONO_GAC_PREFIX="$SPA_HIVE/GAC"
export MONO_IOMAP=all
