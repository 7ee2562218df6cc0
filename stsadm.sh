#!/usr/bin/env bash
# Runs SharePoint's command line (the stand-in in stubs/stsadm) on the hive: ./stsadm.sh -o <operation> [-key value ...]
source "$(dirname "${BASH_SOURCE[0]}")/stubs/hive.sh"
exec mono "$BIN/stsadm.exe" "$@"
